/*
 * Fires a car-mounted gun at zombies in its trigger, one at a time, with a cooldown and an ammo
 * count held on the car. Trigger callbacks queue and dequeue Zombie components; Update takes the
 * front entry, plays recoil and flash tweens, calls Shot and spends a round. FireOver, run when
 * the recoil ends, hides the flash and allows the next shot.
 */
using System.Collections.Generic;
using UnityEngine;
using Holoville.HOTween;
using Holoville.HOTween.Plugins;

public class GunCtrl : MonoBehaviour {

	public tk2dSprite fireSprite;
	public tk2dSprite gunSprite;
	public float moveValue = -0.5f;
	public float moveTime = 0.1f;
	public float shotTime = 0.5f;
	public float nowTime = 0f;

	CarCtrl car;

	bool isfiring;

	public List<Zombie> zombies = new List<Zombie>();

	// Use this for initialization

	void Awake () {
		fireSprite.color = new Color(1f,1f,1f,0f);
	}

	void Start () {
		fireSprite.color = new Color(1f,1f,1f,0f);

		// The gun is moved to the car's parent, so it no longer follows the car's transform;
		// Update copies gunPosition every frame instead.
		car = transform.parent.gameObject.GetComponent<CarCtrl>();
		transform.parent = car.transform.parent;

		HOTween.To(gunSprite.transform, 0.01f, 
		           new TweenParms().Prop("localPosition", 
		                                 new PlugVector3X(moveValue),true)
		           .Loops(2, LoopType.YoyoInverse)
		           .OnComplete(FireOver));

		HOTween.To(fireSprite, 0.01f, 
		           new TweenParms()
		           .Prop("color", new Color(1f,1f,1f,1f)).Loops(2, LoopType.YoyoInverse));
	}
	
	// Update is called once per frame
	void Update () {
		transform.position = car.gunPosition.position;
		transform.rotation = car.gunPosition.rotation;

		nowTime -= Time.deltaTime;
		if ( nowTime > 0 ) {
			return;
		}
		if ( car.gunNumber <= 0 ) {
			return;
		}
		// At most one queue entry is handled per frame. A destroyed zombie tests false and is
		// dropped without spending a round or starting the cooldown.
		if ( !isfiring && zombies.Count > 0 ) {
			if ( zombies[0] ) {
				// A relative X move by moveValue, looped twice as a yoyo: it goes out and back in
				// 2 × moveTime, which is 0.2 s by default.
				HOTween.To(gunSprite.transform, moveTime, 
				           new TweenParms().Prop("localPosition", 
				                                 new PlugVector3X(moveValue),true)
				           .Loops(2, LoopType.YoyoInverse)
				           .OnComplete(FireOver));

				HOTween.To(fireSprite, moveTime / 2f, 
				           new TweenParms()
				           .Prop("color", new Color(1f,1f,1f,1f)).Loops(2, LoopType.YoyoInverse));
				isfiring = true;
				zombies[0].Shot();
				car.gunNumber--;
				// With shotTime at 0.5, this allows at most two shots per second.
				nowTime = shotTime;
				Main.GetSingle().PlaySoundEffect("shot", 1f, 1f, 0f, 0f);
				zombies.RemoveAt(0);
			}else{
				zombies.RemoveAt(0);
			}
		}
	}

	void OnTriggerEnter2D (Collider2D other) {
		if ( car ) {
			if ( car.gunNumber <= 0 ) {
				return;
			}
			if ( other.gameObject.layer == 9 && other.gameObject.GetComponent<Zombie>() && !zombies.Contains(other.gameObject.GetComponent<Zombie>()) ) {
				zombies.Add(other.gameObject.GetComponent<Zombie>());
			}
		}
	}

	void OnTriggerExit2D (Collider2D other) {
		if ( !car ) {
			return;
		}
		if ( car.gunNumber <= 0 ) {
			return;
		}
		if ( other.gameObject.layer == 9 && other.gameObject.GetComponent<Zombie>() && zombies.Contains(other.gameObject.GetComponent<Zombie>()) ) {
			zombies.Remove(other.gameObject.GetComponent<Zombie>());
		}
	}

	void FireOver () {
		fireSprite.color = new Color(1f,1f,1f,0f);
		isfiring = false;
	}
}
