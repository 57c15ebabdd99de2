using UnityEngine;
/// <summary>
/// used in margin of game with block
/// </summary>
public class Tendon : MonoBehaviour {
	
	public Transform obj1;
	public Transform obl2;
	public Vector3 anchor1;
	public Vector3 anchor2;
	public float changeValue;
	
	private Transform tran;
	private Transform tparent;
	
	// Use this for initialization
	void Start () {
	tran = this.transform;
	tparent = tran.parent;
	}
	
	// Update is called once per frame
	void Update () {
		tran.parent = obj1;
		tran.localPosition = anchor1;
		tran.parent = tparent;
		tran.LookAt(obl2.position);
		// Turns so the sprite's length lies along the line to obl2.
		transform.Rotate(0,-90,0);
		// Length is changeValue times the 2D distance to obl2; e.g. distance 5 and changeValue 0.2
		// give x scale 1.
		tran.localScale = new Vector3(changeValue*Vector2.Distance(tran.position,obl2.position),4,1);
	}
}
