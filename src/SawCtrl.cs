/*
 * AddBlood raises bloodalpha, capped at 1, and FixedUpdate fades it by 0.1 per second, so full
 * blood clears in 10 s.
 */
using UnityEngine;

public class SawCtrl : MonoBehaviour {

	public tk2dSprite[] blood;

	public RageSpline[] lineBlood;

	public float bloodalpha;

	// Use this for initialization
	void Start () {
		updateBlood();
	}

	void FixedUpdate () {
		if ( bloodalpha > 0f ) {
			bloodalpha-=Time.deltaTime*0.1f;
			if( bloodalpha<0f ){
				bloodalpha = 0f;
			}
			updateBlood();
		}
	}


	private void updateBlood(){
		for ( int i = 0 ; i < blood.Length ; i++ ) {
			blood[i].color = new Color(1f,1f,1f,bloodalpha);
		}
		for ( int i = 0 ; i < lineBlood.Length ; i++ ) {
			lineBlood[i].outlineColor1 = new Color(1f,1f,1f,bloodalpha);
			lineBlood[i].RefreshMesh();
		}
	}

	/// <summary>
	/// Does not redraw; the next FixedUpdate applies the new alpha.
	/// </summary>
	public void AddBlood(float value){
		bloodalpha+=value;
		if( bloodalpha>1f ){
			bloodalpha = 1f;
		}
	}
}
