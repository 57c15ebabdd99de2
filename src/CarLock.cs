/*
 * Handles a buy button on a locked car. Init stores a price and the car and shows the price. A
 * press on the attached tk2dButton either buys the car or opens the need-cash popup. A purchase
 * takes the car's own money field from the Main singleton, marks the car unlocked and saves it to
 * story.txt. It then refreshes the selector's upgrade list, may arm a timed offer in PlayerPrefs,
 * spawns the offerone prefab and removes this lock object.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class CarLock : MonoBehaviour
{
	public EasyFontTextMesh cost;
	public int costmony;
	public CarData car;

	void Start()
	{
		this.GetComponent<tk2dButton>().ButtonPressedEvent += OnCost;
	}

	public void Init(int _money, CarData _cardata)
	{
		// costmony only drives the label; OnCost compares and deducts car.money instead.
		costmony = _money;
		car = _cardata;
		cost.Text = "$" + Main.ReturnMoneytxt(costmony) ;
	}


	/// <summary>
	/// Seconds since 1970 in UTC, truncated to int.
	/// </summary>
	private static int GetUnixTime()
	{
		// Ticks are 100-nanosecond units, so dividing the difference by TicksPerSecond
		// (10,000,000) gives whole seconds; for example, a difference of 25,000,000 ticks becomes
		// 2.
		long seconds = DateTime.UtcNow.Ticks - DateTime.Parse("01/01/1970 00:00:00").Ticks;
		// strip milliseconds
		seconds /= TimeSpan.TicksPerSecond;
		return (int)seconds;
	}

	void OnCost(tk2dButton evt)
	{
		// The check uses >=, so holding exactly the car's price is enough and leaves zero money.
		if (Main.GetSingle().money >= car.money)
		{
			Dictionary<string,string> dataDic = new Dictionary<string,string>();
			
			
			string t1 = Main.ReturnDateS(GetUnixTime()-PlayerPrefs.GetInt("saletime"));
			
			
			// Money is deducted and saved together with the unlocked car.
			Main.GetSingle().AddMoney(-car.money);
			Main.GetSingle().PlaySoundEffect("money",1,1,0,0);
			car.isUnlock = true;
			car.SaveData("story.txt");
			// Main.carselect must already hold the CarSelectCtrl, which that class assigns in its
			// Awake.
			Main.GetSingle().carselect.FreshList();

			// The offer keys are rewritten only when no object named aanbieding exists and
			// nowLevel is 0 to 7. The branches differ only in salecoins; for example, nowLevel 2
			// stores 12500. saletime is set to now plus 120 seconds.
			if(Main.GetSingle().nowLevel == 0 && GameObject.Find("aanbieding") == null)
			{
				PlayerPrefs.SetInt("saletime",GetUnixTime()+120);
				PlayerPrefs.SetString("salecostvan","4.99");
				PlayerPrefs.SetString("salecost","1.99");
				PlayerPrefs.SetInt("salecoins",5000);
				PlayerPrefs.SetString("offerid","offer");
			}
			else if(Main.GetSingle().nowLevel == 1 && GameObject.Find("aanbieding") == null)
			{
				PlayerPrefs.SetInt("saletime",GetUnixTime()+120);
				PlayerPrefs.SetString("salecostvan","4.99");
				PlayerPrefs.SetString("salecost","1.99");
				PlayerPrefs.SetInt("salecoins",7500);
				PlayerPrefs.SetString("offerid","offer");
			}else if(Main.GetSingle().nowLevel == 2 && GameObject.Find("aanbieding") == null)
			{
				PlayerPrefs.SetInt("saletime",GetUnixTime()+120);
				PlayerPrefs.SetString("salecostvan","4.99");
				PlayerPrefs.SetString("salecost","1.99");
				PlayerPrefs.SetInt("salecoins",12500);
				PlayerPrefs.SetString("offerid","offer");
			}else if(Main.GetSingle().nowLevel == 3 && GameObject.Find("aanbieding") == null)
			{
				PlayerPrefs.SetInt("saletime",GetUnixTime()+120);
				PlayerPrefs.SetString("salecostvan","4.99");
				PlayerPrefs.SetString("salecost","1.99");
				PlayerPrefs.SetInt("salecoins",50000);
				PlayerPrefs.SetString("offerid","offer");
			}else if(Main.GetSingle().nowLevel == 4 && GameObject.Find("aanbieding") == null)
			{
				PlayerPrefs.SetInt("saletime",GetUnixTime()+120);
				PlayerPrefs.SetString("salecostvan","4.99");
				PlayerPrefs.SetString("salecost","1.99");
				PlayerPrefs.SetInt("salecoins",750000);
				PlayerPrefs.SetString("offerid","offer");
			}else if(Main.GetSingle().nowLevel == 5 && GameObject.Find("aanbieding") == null)
			{
				PlayerPrefs.SetInt("saletime",GetUnixTime()+120);
				PlayerPrefs.SetString("salecostvan","4.99");
				PlayerPrefs.SetString("salecost","1.99");
				PlayerPrefs.SetInt("salecoins",5000000);
				PlayerPrefs.SetString("offerid","offer");
			}else if(Main.GetSingle().nowLevel == 6 && GameObject.Find("aanbieding") == null)
			{
				PlayerPrefs.SetInt("saletime",GetUnixTime()+120);
				PlayerPrefs.SetString("salecostvan","4.99");
				PlayerPrefs.SetString("salecost","1.99");
				PlayerPrefs.SetInt("salecoins",12500000);
				PlayerPrefs.SetString("offerid","offer");
			}else if(Main.GetSingle().nowLevel == 7 && GameObject.Find("aanbieding") == null)
			{
				PlayerPrefs.SetInt("saletime",GetUnixTime()+120);
				PlayerPrefs.SetString("salecostvan","4.99");
				PlayerPrefs.SetString("salecost","1.99");
				PlayerPrefs.SetInt("salecoins",50000000);
				PlayerPrefs.SetString("offerid","offer");
			}



			// offerone is spawned after every purchase, whether or not a branch above rewrote the
			// offer keys.
			Instantiate(Resources.Load("offerone"));

			// The lock object is destroyed last, after every use of car and this component in the
			// handler.
			Destroy(this.gameObject);
		}
		else
		{
			// In modes other than STORY, Show spawns nothing, so the press has no visible result.
			NeedMoreCash.Show();
		}
	}
	
	
}
