using UnityEngine;
/// <summary>
/// set up the main camera
/// </summary>
public class setCamera : MonoBehaviour {
	
	/// <summary>
	/// the tk2dcamera of the main camera
	/// </summary>
	public tk2dCamera ca;
	
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {

}
}
