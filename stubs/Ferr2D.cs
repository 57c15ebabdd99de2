// Stand-in for the Ferr2D terrain renderer: the path keeps its vertices; the terrain draws nothing.
using System.Collections.Generic;
using UnityEngine;

public class Ferr2D_Path : MonoBehaviour
{
	public List<Vector2> pathVerts = new List<Vector2>();

	public void Add(Vector2 point) { pathVerts.Add(point); }

	/// <summary>Moves the vertices' centre onto the object's origin, and the object so they stay put in the world.</summary>
	public void ReCenter()
	{
		if (pathVerts.Count == 0) return;
		float minX = pathVerts[0].x, maxX = minX, minY = pathVerts[0].y, maxY = minY;
		foreach (Vector2 v in pathVerts)
		{
			minX = Mathf.Min(minX, v.x); maxX = Mathf.Max(maxX, v.x);
			minY = Mathf.Min(minY, v.y); maxY = Mathf.Max(maxY, v.y);
		}
		Vector2 centre = new Vector2((minX + maxX) / 2, (minY + maxY) / 2);
		for (int i = 0; i < pathVerts.Count; i++) pathVerts[i] = pathVerts[i] - centre;
		transform.position = transform.TransformPoint(centre);
	}
}

public class Ferr2DT_PathTerrain : MonoBehaviour
{
	public void RecreatePath() { }
	public void RecreateCollider() { }
}
