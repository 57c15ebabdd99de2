using UnityEngine;
/// <summary>
/// enable remove all the ADs in game
/// </summary>
public class noads : MonoBehaviour {
	
	// Use this for initialization
	void Start () {
		// Removes the ad object when ads were bought away, or during story mode before level 1.
		if (PlayerPrefs.GetInt("adsremoved") == 1 || (Main.GetSingle().nowLevel<1 && Main.GetSingle().mode == Main.STORY))
			Destroy(gameObject);
	}
	
	// Update is called once per frame
	void Update () {
		
	}
}
