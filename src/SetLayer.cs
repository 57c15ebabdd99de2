using UnityEngine;
/// <summary>
/// set which part of the game UI in the display of the sortinglayer
/// </summary>
public class SetLayer : MonoBehaviour {

	/// <summary>
	/// Sorting layer name applied once at start; it must match a layer defined in the project.
	/// </summary>
	public string layer = "bg";
	// Use this for initialization
	void Start () {
		renderer.sortingLayerName = layer;
	}
}
