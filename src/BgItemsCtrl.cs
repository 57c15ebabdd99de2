/*
 * Scatters the background sprites over randomly chosen anchor transforms and gives each a random
 * sprite name, size and facing. Reset first returns the anchors used last time to the pool, so it
 * can be called repeatedly.
 */
using UnityEngine;
using System.Collections.Generic;

public class BgItemsCtrl : MonoBehaviour {
	public tk2dSprite[] itemList;

	public float minSize;
	public float maxSize = 10;
	private float scaleRan = 1;
	public int itemRangeMin;
	public int itemRangeMax;

	private int ran;
	public List<Transform> positionList = new List<Transform>();
	public List<Transform> useList = new List<Transform>();
	void Start () {
		Reset ();
	}
	
	public void Reset () {
		positionList.AddRange (useList);
		useList.Clear ();
		for (int i = 0; i < itemList.Length; i++) {
			ran = Random.Range (0, positionList.Count);
			scaleRan = Random.Range (minSize, maxSize);
			itemList[i].transform.localPosition = positionList[ran].localPosition;
			itemList[i].SetSprite ("item" + Random.Range (itemRangeMin, itemRangeMax + 1));
			// Random.Range(0, 10) gives 0 to 9, so values 6 to 9 keep normal facing about four
			// times in ten; otherwise a negative x scale mirrors the sprite.
			if (Random.Range (0, 10) > 5) {
				itemList [i].scale = new Vector3 (scaleRan, scaleRan, scaleRan);
			} else {
				itemList [i].scale = new Vector3 (-scaleRan, scaleRan, scaleRan);
			}
			useList.Add (positionList [ran]);
			positionList.RemoveAt (ran);
		}
	}
}
