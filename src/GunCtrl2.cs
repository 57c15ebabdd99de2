/*
 * Launches a rocket when any layer 9 object enters the trigger, then ignores further triggers for
 * delaytime seconds. Each launch spends one of the car's gunNumber rounds. A 0.1 s tween moves
 * loadTran to a fixed local point, and its completion calls Fire.
 */
using UnityEngine;
using Holoville.HOTween;
using Holoville.HOTween.Plugins;

public class GunCtrl2 : MonoBehaviour {

	public GameObject rocket;
	public Transform loadTran;
	public bool load;
	public float delaytime = 1f;
	Vector3 oldPosition;

	CarCtrl car;
	float nowtime;

	// Use this for initialization
	void Start () {
		car = transform.parent.gameObject.GetComponent<CarCtrl>();
		car = transform.parent.gameObject.GetComponent<CarCtrl>();
		transform.parent = car.transform.parent;

		oldPosition = loadTran.localPosition;
		HOTween.To(loadTran, 0.01f, 
		           new TweenParms().Prop("localPosition",new Vector3(11.84809f,5.187782f,0f))
		           .Ease(EaseType.Linear).Loops(2, LoopType.YoyoInverse));
	}

	void OnTriggerEnter2D (Collider2D other) {

		if ( load ) {
			return;
		}
		if ( car.gunNumber <= 0 ) {
			return;
		}
		if ( other.gameObject.layer == 9 ) {
			HOTween.To(loadTran, 0.1f, 
			           new TweenParms().Prop("localPosition",new Vector3(11.84809f,5.187782f,0f))
			           .Ease(EaseType.Linear).OnComplete(Fire));
			car.gunNumber--;
			load = true;
			nowtime = delaytime;
		}
	}



	// Update is called once per frame
	void Update () {
		if ( load ) {
			nowtime -= Time.deltaTime;
			if ( nowtime < 0 ) {
				load = false;
			}
		}
		transform.position = car.gunPosition.position;
		transform.rotation = car.gunPosition.rotation;
	}

	void Fire () {
		GameObject ro = (GameObject)Instantiate(rocket, loadTran.position, loadTran.rotation);
		// Rocket speed is the car's velocity plus (30, 5): a car moving at (10, 0) launches it at
		// (40, 5). loadTran then snaps back to the position saved in Start.
		ro.GetComponent<RocketCtrl>().setSpeed(new Vector2(car.rigidbody2D.velocity.x + 30f, car.rigidbody2D.velocity.y + 5f));
		loadTran.localPosition = oldPosition;
	}


}
