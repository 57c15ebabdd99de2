/*
 * Generates an endless road ahead of the car. The current Ferr2D path grows by alternating flat
 * and sloped segments, with items spawned on flat ones and monsters on slopes, chosen from the
 * distance tier in levellist. When the path is long enough, Update caps it with a flat run and a
 * tunnel and preloads the next road prefab with its background shifted away. Once the car passes
 * the old end, it swaps to that road and generates on it; state is "old" while extending and "new"
 * while waiting for the swap.
 */
using UnityEngine;
using Holoville.HOTween;

public class RunnerCtrl : MonoBehaviour {
	public EndlessItemList[] levellist;
	public GameObject[] monstor;
	public GameObject[] items;
	public GameObject[] roads;
	public GameObject[] roadsnew;
	public GameObject tunnel;
	private GameObject nextroad;
	/// <summary>
	/// Segment lengths and slope heights are drawn between these bounds; a slope that would cross
	/// upLimit or downLimit is flipped.
	/// </summary>
	public float minX = 50, maxX = 300, minY = 10, maxY = 50;
	public float upLimit = 100, downLimit = -100;

	public Ferr2D_Path path;
	public Ferr2DT_PathTerrain terrain;
	/// <summary>
	/// 0 means the next segment is flat, 1 sloped; each added segment flips it.
	/// </summary>
	public int linetype;
	public string state = "old";
	public float changeValue = 10;
	/// <summary>
	/// Chance per spawn slot of a boost or fuel pickup; it drops by subValue after each pickup, so
	/// pickups thin out over the run.
	/// </summary>
	public float awardprobability = 0.1f;
	public float subValue = 0.01f;
	public float carmaxfuel;
	public float carmaxboost;
	public bool isnew = true;
	public EasyFontTextMesh distxt;
	public EasyFontTextMesh distxt2;
	public tk2dSlicedSprite changeEffect;
	public GameObject boost;
	public GameObject fuel;

	void Start () {
		if(ES2.Exists("endless.txt?tag=maxdistance") == false)
		{
			ES2.Save(0,"endless.txt?tag=maxdistance");
		}
		ReNewRoad();

	}

	public int ReturnMoney()
	{
		int money = 0;
		int mdis = (int)(Main.GetSingle().gameRunctrl.car.transform.position.x - 185);
		if (ES2.Load<int>("endless.txt?tag=maxdistance") < mdis) {
			ES2.Save (mdis, "endless.txt?tag=maxdistance");
		}
		distxt2.Text = "BestDistance:" + ES2.Load<int>("endless.txt?tag=maxdistance") + "m" + "\nDistance:" + ((int)(Main.GetSingle ().gameRunctrl.car.transform.position.x -185))+"m";

		// Example: tiers of 100 at 1 and 200 at 2 per metre with mdis 250: the first 100 earn 100,
		// the remaining 150 earn 300, total 400. Distance past the last tier earns nothing.
		for (int i = 0; i <levellist.Length; i++) {
			if (mdis >= levellist[i].levelDis) {
				mdis -= levellist[i].levelDis;
				money += levellist [i].levelDis*levellist [i].leveldismoney;
			} else {
				money += mdis * levellist [i].leveldismoney;
				return money;
			}
		}
		return money;
	}
	
	void ReNewRoad()
	{
		for (int i = 0; i < changeValue; i++) {
			if (linetype == 0) {
				path.Add (new Vector2 (path.pathVerts [path.pathVerts.Count - 1].x + Random.Range (minX, maxX), path.pathVerts [path.pathVerts.Count - 1].y));
				linetype = 1;
			} else if (linetype == 1) {
				float y = Random.Range(minY,maxY);
				// Vertices are local to path.transform. Example: last y 90 with a rise of 20 would
				// reach 110 > upLimit 100, so it becomes a drop to 70.
				if (path.pathVerts [path.pathVerts.Count - 1].y+y < downLimit) {
					y = -y;
				}
				if ( path.pathVerts [path.pathVerts.Count - 1].y+y > upLimit) {
					y = -y;
				}
				path.Add (new Vector2 (path.pathVerts [path.pathVerts.Count - 1].x + Random.Range (minX, maxX), path.pathVerts [path.pathVerts.Count - 1].y+y));
				linetype = 0;
			}
			// Equal heights mean the new segment is flat and gets items; a slope gets monsters,
			// both in world coordinates.
			if (path.pathVerts [path.pathVerts.Count - 2].y == path.pathVerts [path.pathVerts.Count - 1].y) {
				FrashItem (new Vector2 (path.transform.position.x, path.transform.position.y) + path.pathVerts [path.pathVerts.Count - 2], new Vector2 (path.transform.position.x, path.transform.position.y) + path.pathVerts [path.pathVerts.Count - 1]);
			} else {
				FrashMonstor (new Vector2(path.transform.position.x,path.transform.position.y)+ path.pathVerts [path.pathVerts.Count - 2], new Vector2(path.transform.position.x,path.transform.position.y) + path.pathVerts [path.pathVerts.Count - 1]);
			}
		}
		// Items also fill a 400-unit stretch past the last vertex, then the mesh and collider are
		// rebuilt so the new vertices take effect.
		FrashItem (new Vector2(path.transform.position.x,path.transform.position.y)+ path.pathVerts [path.pathVerts.Count - 1], new Vector2(path.transform.position.x + 400,path.transform.position.y) + path.pathVerts [path.pathVerts.Count - 1]);
		terrain.RecreatePath();
		terrain.RecreateCollider();
	}

	void Update()
	{
		distxt.Text = "Distance:"+((int)(Main.GetSingle().gameRunctrl.car.transform.position.x-185))+"m";
		if (state  == "old") {
			if (path.transform.position.x + path.pathVerts [path.pathVerts.Count - 1].x - Main.GetSingle ().gameRunctrl.car.transform.position.x < 100) {

				if (linetype == 0) {
				// The swap only happens at a flat turn, so the 500-unit run continues the last
				// height.
				if (path.pathVerts.Count > changeValue) {
						state = "new";
						path.Add (new Vector2 (path.pathVerts [path.pathVerts.Count - 1].x + 500, path.pathVerts [path.pathVerts.Count - 1].y));
						terrain.RecreatePath();
						terrain.RecreateCollider();
						(Instantiate (tunnel, new Vector2 (path.transform.position.x, path.transform.position.y) + path.pathVerts [path.pathVerts.Count - 1], Quaternion.Euler (0, 0, 0)) as GameObject).transform.parent = path.transform;
						if (isnew == false) {
							nextroad = Instantiate (roadsnew [Random.Range (0, roadsnew.Length)], new Vector2 (path.transform.position.x, path.transform.position.y) + path.pathVerts [path.pathVerts.Count - 1], Quaternion.Euler (0, 0, 0)) as GameObject;
							isnew = true;
						} else {
							nextroad = Instantiate (roads [Random.Range (0, roads.Length)], new Vector2 (path.transform.position.x, path.transform.position.y) + path.pathVerts [path.pathVerts.Count - 1], Quaternion.Euler (0, 0, 0)) as GameObject;
							isnew = false;
						}
						// Shifts the next road's background 50000 down; the swap raises it back by
						// the same amount.
						nextroad.GetComponent<CameraColor>().bg.transform.position = new Vector3 (nextroad.GetComponent<CameraColor> ().bg.transform.position.x, nextroad.GetComponent<CameraColor> ().bg.transform.position.y - 50000, nextroad.GetComponent<CameraColor> ().bg.transform.position.z);
						nextroad.GetComponent<Ferr2DT_PathTerrain>().RecreatePath();
						nextroad.GetComponent<Ferr2DT_PathTerrain>().RecreateCollider();
						return;
					} else {
					path.Add (new Vector2 (path.pathVerts [path.pathVerts.Count - 1].x + Random.Range (minX, maxX), path.pathVerts [path.pathVerts.Count - 1].y));
										linetype = 1;
					}
				} else if (linetype == 1) {
					float y = Random.Range(minY,maxY);
				if (path.pathVerts [path.pathVerts.Count - 1].y+y < downLimit) {
						y = -y;
					}
				if ( path.pathVerts [path.pathVerts.Count - 1].y+y > upLimit) {
						y = -y;
					}
					path.Add (new Vector2 (path.pathVerts [path.pathVerts.Count - 1].x + Random.Range (minX, maxX), path.pathVerts [path.pathVerts.Count - 1].y+y));
										linetype = 0;
				}

				terrain.RecreatePath ();
				terrain.RecreateCollider ();
			}
		}



		if (state == "new") {
			// Swap once the car is 50 units past the old end: the old path is destroyed, and the
			// next road's path and terrain are adopted and extended by ReNewRoad.
			if (Main.GetSingle ().gameRunctrl.car.transform.position.x - (path.transform.position.x + path.pathVerts [path.pathVerts.Count - 1].x) > 50) {
				Main.GetSingle() .PlaySoundEffect2("changeroad");
				nextroad.GetComponent<CameraColor>().ChangeColor();
				Destroy (path.gameObject);
				path = nextroad.GetComponent<Ferr2D_Path>();
				terrain = nextroad.GetComponent<Ferr2DT_PathTerrain>();
				nextroad.GetComponent<CameraColor>().bg.transform.position = new Vector3 (nextroad.GetComponent<CameraColor> ().bg.transform.position.x, nextroad.GetComponent<CameraColor> ().bg.transform.position.y + 50000, nextroad.GetComponent<CameraColor> ().bg.transform.position.z);
				state = "old";
				ReNewRoad ();
				changeEffect.transform.localScale = new Vector3 (1, 1, 1);
				// Fading to transparent and then calling ChangeOver hides the overlay by zero
				// scale.
				HOTween.To (changeEffect, 0.5f, new TweenParms ().Prop ("color", new Color (0, 0, 0, 0)).Ease (EaseType.Linear).OnComplete (ChangeOver));
			}

			// From 10 units before the end, the overlay fades in to opaque once, since the fade
			// only starts while the overlay is scaled to zero.
			if (Main.GetSingle ().gameRunctrl.car.transform.position.x - (path.transform.position.x + path.pathVerts [path.pathVerts.Count - 1].x) > -10) {
				if (changeEffect.transform.localScale.x == 0) {
					changeEffect.transform.localScale = new Vector3 (1, 1, 1);
					HOTween.To (changeEffect, 0.5f, new TweenParms ().Prop ("color", new Color (0, 0, 0, 1)).Ease (EaseType.Linear));
				}
			}
		}
	}

	private void ChangeOver()
	{
		changeEffect.transform.localScale = new Vector3 (0, 0, 0);
	}

	void FrashItem(Vector2 p0,Vector2 p1)
	{
		Debug.Log (p0);
		Debug.Log (p1);
		bool isAward = false;
		int tier = 0;
		// The tier is the first level whose cumulative distance the car has not yet passed,
		// clamped to the last; an empty item list spawns nothing.
		int mdis = (int)(Main.GetSingle ().gameRunctrl.car.transform.position.x - 185);
		for (; tier < levellist.Length; tier++) {
			if (mdis < levellist [tier].levelDis) {
				break;
			}
			mdis -= levellist [tier].levelDis;
		}
		if (tier >= levellist.Length) {
			tier = levellist.Length - 1;
		}
		if (levellist [tier].levelitemList.Length == 0) {
			return;
		}
		// One spawn every 30 units: p0.x 0 and p1.x 100 place spawns at 0, 30 and 60. There is at
		// most one pickup per call, and Random.Range(0, 10) > 5 picks boost about four times in
		// ten.
		while (p0.x < p1.x - 30) {
			if (Random.Range (0f, 1f) < awardprobability&&isAward == false) {
				isAward = true;
				if (Random.Range(0,10) > 5) {
					Instantiate (boost, p0, Quaternion.Euler (0, 0, 0));
				} else {
					Instantiate (fuel, p0, Quaternion.Euler (0, 0, 0));
				}
				awardprobability -= subValue;
			} else {
				Instantiate (levellist [tier].levelitemList [Random.Range (0, levellist [tier].levelitemList.Length)], p0, Quaternion.Euler (0, 0, 0));
			}
			p0.x += 30;
		}


	}

	void FrashMonstor(Vector2 p0,Vector2 p1)
	{
		bool isAward = false;
		int tier = 0;
		int mdis = (int)(Main.GetSingle ().gameRunctrl.car.transform.position.x - 185);
		for (; tier < levellist.Length; tier++) {
			if (mdis < levellist [tier].levelDis) {
				break;
			}
			mdis -= levellist [tier].levelDis;
		}
		if (tier >= levellist.Length) {
			tier = levellist.Length - 1;
		}
		if (levellist [tier].monstorList.Length == 0) {
			return;
		}
		Vector2 direct = p1-p0;
		// Steps along the slope by 20 to 49 units (the integer range excludes 50), placing
		// monsters at p0 plus that offset along the slope direction.
		for (float i = 0; i < direct.magnitude; i+= (Random.Range(20,50))) {
			if (Random.Range (0f, 1f) < awardprobability&&isAward == false) {
				isAward = true;
				if (Random.Range(0,10) > 5) {
					Instantiate (boost, p0, Quaternion.Euler (0, 0, 0));
				} else {
					Instantiate (fuel, p0, Quaternion.Euler (0, 0, 0));
				}
				awardprobability -= subValue;
			} else {
				Instantiate (levellist [tier].monstorList [Random.Range (0, levellist [tier].monstorList.Length)], p0+direct.normalized*i, Quaternion.Euler (0, 0, 0));
			}
		}
	}
}
