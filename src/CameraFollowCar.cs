using UnityEngine;

public class CameraFollowCar : MonoBehaviour {

	public Transform target;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
        // Copies x and y exactly and sits 10 units toward negative z, so the camera stays behind
        // the 2D scene on the car.
        transform.position = new Vector3(target.position.x, target.position.y, target.position.z - 10f);
	}
}
