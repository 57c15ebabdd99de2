/*
 * Drives the wheel upgrade button and its three-slot dropdown board, which has no cancel buttons.
 * Fresh loads the selected car's data, sets this button's icon, price and level, then calls
 * FreashModule to redraw the slots. Slot taps buy or switch wheel levels and then refresh the car
 * list. Story and endless keep every bought level, while championship keeps only level 0 and the
 * chosen level and refunds the current one.
 */
using UnityEngine;
/// <summary>
/// game sprites config for wheel sprites
/// </summary>
public class WheelUpLevelSprite : UpLevelSpriteCtrl { 
		
	public ModuleBroad broad;
		
	/// <summary>
	/// Assigned only in Fresh; the tap handlers read it, so Fresh must run first.
	/// </summary>
	private CarData cardata;
			
	public CarSelectCtrl selectpage;
		
	void Start ()
	{
		GetComponent<tk2dButton>().ButtonDownEvent += OnDown;
		broad.transform.localPosition = new Vector3 (0, -10000, 0);
			
		// Each slot selects its own level index, and no cancel handler is wired.
		broad.list [0].GetComponent<tk2dButton> ().ButtonPressedEvent += OnTap0;
		broad.list [1].GetComponent<tk2dButton> ().ButtonPressedEvent += OnTap1;
		broad.list [2].GetComponent<tk2dButton> ().ButtonPressedEvent += OnTap2;
	}
	 
	/// <summary>
	/// Story and endless buy a locked level 0 when money is at least its price, else show the
	/// need-more-cash prompt; an unlocked level is just fitted.
	/// </summary>
	void OnTap0 (tk2dButton evt)
	{
		if(Main.GetSingle().mode == Main.STORY||Main.GetSingle().mode == Main.ENDLESS)
		{
			if(cardata.wheelLevelUnlock[0] == false)
			{
				if(Main.GetSingle().money>= cardata.wheelLevelMoney[0])
				{
					Main.GetSingle().money -=cardata.wheelLevelMoney[0];
					cardata.nowwheelLevel = 0;
					cardata.wheelLevelUnlock[0] = true;
					Main.GetSingle().PlaySoundEffect("money",1,1f,0f,0);
					Main.GetSingle().PlaySoundEffect("instal",1,1f,0f,0);
				}
				else
				{
					NeedMoreCash.Show();
				}
			}
			else
			{
				cardata.nowwheelLevel = 0;
				Main.GetSingle().PlaySoundEffect("instal",1,1f,0f,0);
			}
		}
		// Championship trades the fitted level in when its price plus money strictly exceeds the
		// new price. Unlocks reset to level 0 only, then the chosen level is added. Example:
		// fitted price 40, money 30, target 60 gives 70 > 60 and leaves 10. Choosing the fitted
		// level refunds and recharges the same price.
		if(Main.GetSingle().mode == Main.CHAMPIONSHIP)
				{
					if(cardata.wheelLevelMoney[cardata.nowwheelLevel] + Main.GetSingle().money > cardata.wheelLevelMoney[0])
					{
						cardata.wheelLevelUnlock[0] = true;
						cardata.wheelLevelUnlock[1] = false;
						cardata.wheelLevelUnlock[2] = false;
						Main.GetSingle().money +=cardata.wheelLevelMoney[cardata.nowwheelLevel];
						Main.GetSingle().money -= cardata.wheelLevelMoney[0];
						cardata.nowwheelLevel = 0;
						cardata.wheelLevelUnlock[0] = true;
						Main.GetSingle().PlaySoundEffect("money",1,1f,0f,0);
						Main.GetSingle().PlaySoundEffect("instal",1,1f,0f,0);
					}
				}
		selectpage.FreshList();
	}
		
	/// <summary>
	/// Same as OnTap0 for level 1; story and endless do not require level 0 to be unlocked first.
	/// </summary>
	void OnTap1 (tk2dButton evt)
	{
		if(Main.GetSingle().mode == Main.STORY||Main.GetSingle().mode == Main.ENDLESS)
		{
			if(cardata.wheelLevelUnlock[1] == false)
			{
				if(Main.GetSingle().money>= cardata.wheelLevelMoney[1])
				{
					Main.GetSingle().money -=cardata.wheelLevelMoney[1];
					cardata.nowwheelLevel = 1;
					cardata.wheelLevelUnlock[1] = true;
					Main.GetSingle().PlaySoundEffect("money",1,1f,0f,0);
					Main.GetSingle().PlaySoundEffect("instal",1,1f,0f,0);
				}
				else
				{
					NeedMoreCash.Show();
				}
			}
			else
			{
				cardata.nowwheelLevel = 1;
				Main.GetSingle().PlaySoundEffect("instal",1,1f,0f,0);
			}
		}
		if(Main.GetSingle().mode == Main.CHAMPIONSHIP)
				{
					if(cardata.wheelLevelMoney[cardata.nowwheelLevel] + Main.GetSingle().money > cardata.wheelLevelMoney[1])
					{
						cardata.wheelLevelUnlock[0] = true;
						cardata.wheelLevelUnlock[1] = false;
						cardata.wheelLevelUnlock[2] = false;
						Main.GetSingle().money +=cardata.wheelLevelMoney[cardata.nowwheelLevel];
						Main.GetSingle().money -= cardata.wheelLevelMoney[1];
						cardata.nowwheelLevel = 1;
						cardata.wheelLevelUnlock[1] = true;
						Main.GetSingle().PlaySoundEffect("money",1,1f,0f,0);
						Main.GetSingle().PlaySoundEffect("instal",1,1f,0f,0);
					}
				}
		selectpage.FreshList();
		}
		
		/// <summary>
		/// In story and endless, level 2 can be bought only once level 1 is unlocked; otherwise it
		/// returns early and skips the list refresh.
		/// </summary>
		void OnTap2 (tk2dButton evt)
		{
		if(Main.GetSingle().mode == Main.STORY||Main.GetSingle().mode == Main.ENDLESS)
		{
			if(cardata.wheelLevelUnlock[2] == false)
			{
				if(cardata.wheelLevelUnlock[1]==false)
				{
					return ;
				}
				if(Main.GetSingle().money>= cardata.wheelLevelMoney[2])
				{
					Main.GetSingle().money -=cardata.wheelLevelMoney[2];
					cardata.nowwheelLevel = 2;
					cardata.wheelLevelUnlock[2] = true;
					Main.GetSingle().PlaySoundEffect("money",1,1f,0f,0);
					Main.GetSingle().PlaySoundEffect("instal",1,1f,0f,0);
				}
				else
				{
					NeedMoreCash.Show();
				}
			}
			else
			{
				cardata.nowwheelLevel = 2;
				Main.GetSingle().PlaySoundEffect("instal",1,1f,0f,0);
			}
		}
		if(Main.GetSingle().mode == Main.CHAMPIONSHIP)
				{
					if(cardata.wheelLevelMoney[cardata.nowwheelLevel] + Main.GetSingle().money > cardata.wheelLevelMoney[2])
					{
						cardata.wheelLevelUnlock[0] = true;
						cardata.wheelLevelUnlock[1] = false;
						cardata.wheelLevelUnlock[2] = false;
						Main.GetSingle().money +=cardata.wheelLevelMoney[cardata.nowwheelLevel];
						Main.GetSingle().money -= cardata.wheelLevelMoney[2];
						cardata.nowwheelLevel = 2;
						cardata.wheelLevelUnlock[2] = true;
						Main.GetSingle().PlaySoundEffect("money",1,1f,0f,0);
						Main.GetSingle().PlaySoundEffect("instal",1,1f,0f,0);
						
					}
				}
		selectpage.FreshList();
		}
		/// <summary>
		/// Redraws the slots from this sprite's own image collection. A locked slot is outlined
		/// when it is slot 0 or the previous level is unlocked, and money strictly exceeds its
		/// price.
		/// </summary>
		private void FreashModule()
		{
			broad.list[0].SetImage(image.Collection,"wheel1",3f);
			broad.list[1].SetImage(image.Collection,"wheel2",3f);
			broad.list[2].SetImage(image.Collection,"wheel3",3f);
			for(int i=0;i<cardata.wheelLevelUnlock.Length;i++)
			{
				if(cardata.wheelLevelUnlock[i])
				{
					broad.list[i].SetNoActive(false);
					broad.list[i].infoText.Text = cardata.wheelLevelName[i];
					broad.list[i].uptran.localScale = new Vector3(0,0,0);
					broad.list[i].lockMoneyText.Text = string.Empty;
					broad.list[i].titleText.Text = "Tap to setup";
				}
				else
				{
					broad.list[i].SetLock();
					broad.list[i].lockMoneyText.Text = "$"+Main.ReturnMoneytxt(cardata.wheelLevelMoney[i]);
					broad.list[i].infoText.Text = cardata.wheelLevelName[i];
					broad.list[i].uptran.localScale = new Vector3(0,0,0);
					if((i==0 || cardata.wheelLevelUnlock[i-1])&& Main.GetSingle().money>cardata.wheelLevelMoney[i])
					{
						broad.list[i].SetOutLineLightColor();
						if(cardata.isUnlock)
						SetBgLight();
					}
				}
			}
			// nowwheelLevel indexes the board directly, so it must stay within 0 to 2.
			broad.list[cardata.nowwheelLevel].SetActive(true);
			broad.list[cardata.nowwheelLevel].titleText.Text = "Setup";
		}
		
		private void OnDown(tk2dButton evt)
		{
			broad.Show();
		}
		
		/// <summary>
		/// Icon and car wheel follow nowwheelLevel; a value outside 0 to 2 leaves them unchanged.
		/// The background is reset before FreashModule so that its highlights are kept.
		/// </summary>
		public override void Fresh()
		{
			cardata = Main.GetSingle().carselect.cars[Main.GetSingle().carselect.nowIndex].cardata;
			CarSelectSprite car = Main.GetSingle().carselect.cars[Main.GetSingle().carselect.nowIndex];
			switch(cardata.nowwheelLevel)
			{
			case 0:
				SetImage(car.wheels[0].Collection,"wheel1",3f);
				car.SetWheel("wheel1");
				break;
			case 1:
				SetImage(car.wheels[0].Collection,"wheel2",3f);
				car.SetWheel("wheel2");
				break;
			case 2:
				SetImage(car.wheels[0].Collection,"wheel3",3f);
				car.SetWheel("wheel3");
				break;
			}
			// Only levels 1 and 2 are checked, so level 0's price is never shown on this button.
			if(cardata.wheelLevelUnlock[1] == false)
			{
				SetMoneyText("$"+Main.ReturnMoneytxt(cardata.wheelLevelMoney[1]));
			}
			else if(cardata.wheelLevelUnlock[2]==false)
			{
				SetMoneyText("$"+Main.ReturnMoneytxt(cardata.wheelLevelMoney[2]));
			}
			else
			{
				SetMoneyText("Full");
			}
			SetLevel(cardata.nowwheelLevel);
			SetBgNomral();
			FreashModule();
		}
		
	}
