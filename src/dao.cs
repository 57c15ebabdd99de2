using UnityEngine;
/// <summary>
/// script on the desert background
/// </summary>
public class dao : MonoBehaviour {
	
	//ferr2dpath
	public Ferr2D_Path t;
	
	/// <summary>
	/// Recenters the Ferr2D path once at start.
	/// </summary>
	void Start () {
		t.ReCenter();
	}
	
	
	void Update () {
	}
}
