/*
 * Serializable holder for an int distance, an int money value and two prefab arrays.
 */
using UnityEngine;

[System.Serializable]
public class EndlessItemList{
	
	public int levelDis;
	public int leveldismoney;
	public GameObject[] levelitemList;
	public GameObject[] monstorList;


}
