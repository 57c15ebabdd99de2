/*
 * Destroys this object once the car is more than 100 units past it in x.
 */
using UnityEngine;

public class EndLessItemDestroyCtrl : MonoBehaviour {


	
	
	void Start () {
	
	
	}	
	void Update () {
		
		if(Main.GetSingle().gameRunctrl.car.transform.position.x-transform.position.x>100){
			Destroy(gameObject);
		}
	}
}
