/*
 * Plays the hitroad sound on collisions whose relative Y velocity is below -30.
 */
using UnityEngine;

public class DecteWheelHitRoad : MonoBehaviour {
	
	void OnCollisionEnter2D (Collision2D coll) {
		if ( coll.relativeVelocity.y < -30f ) {
			Main.GetSingle().PlaySoundEffect("hitroad", 1f, 1f, 0f, 0f);
		}
	}
}
