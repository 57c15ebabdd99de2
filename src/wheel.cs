using UnityEngine;

public class wheel : MonoBehaviour {

	public Transform Target;
	Transform whl;
	public float maxDis;
	float nowdis;

	// Use this for initialization
	void Start () {
		whl = gameObject.transform;
	}
	
	// Update is called once per frame
	void Update () {
		// Copies only the local rotation from Target each frame; maxDis and nowdis are not read
		// here.
		whl.localRotation = Target.localRotation;
	}
}
