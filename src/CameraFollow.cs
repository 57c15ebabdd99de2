using UnityEngine;

/// <summary>
/// Race camera: follows the player once it is farther away than the margins.
/// </summary>
public class CameraFollow : MonoBehaviour {
	public Transform player;
	public float xMargin = 1;
	public float yMargin = 1;
	public tk2dCamera tkcamera;

	void FixedUpdate()
	{
		if (!player)
		{
			return;
		}
		Vector3 position = transform.position;
		float dx = player.position.x - position.x;
		float dy = player.position.y - position.y;
		// Moves just enough to bring the player back inside the margins.
		if (Mathf.Abs(dx) > xMargin)
		{
			position.x = player.position.x - (dx > 0 ? xMargin : -xMargin);
		}
		if (Mathf.Abs(dy) > yMargin)
		{
			position.y = player.position.y - (dy > 0 ? yMargin : -yMargin);
		}
		transform.position = position;
	}
}
