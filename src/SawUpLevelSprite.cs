/*
 * Drives the saw-weapon upgrade button on the car select screen and its two-slot dropdown board.
 * Fresh loads the selected car's CarData into cardata, sets this button's icon, price text and
 * level, then FreashModule redraws the slots. Tapping the button shows the board. Slot taps buy or
 * equip a level and refresh the car list, and cancel taps unequip the saw and call Fresh. Story
 * and endless keep every purchase, while championship trades the current level's price back in.
 * cardata is assigned only in Fresh, so Fresh must run before any slot or cancel tap.
 */
using UnityEngine;
/// <summary>
/// the game sprite for the dropdown of cars over saw
/// </summary>
public class SawUpLevelSprite : UpLevelSpriteCtrl
	{ 
		//the ModuleBread
		public ModuleBroad broad;

		/// <summary>
		/// Sprite collection holding the level 1 saw image, looked up as the car name followed by
		/// "saw".
		/// </summary>
		public tk2dSpriteCollectionData data;

		/// <summary>
		/// Selected car's data, replaced on each Fresh; every handler reads and changes its fields
		/// directly.
		/// </summary>
		private CarData cardata;
		
		public CarSelectCtrl selectpage;

		void Start ()
		{
		//the event that occurs upon button click;
			GetComponent<tk2dButton>().ButtonDownEvent += OnDown;
		//set the configuration dropdown position
			broad.transform.localPosition = new Vector3 (0, -10000, 0);

			// Slot 0 buys or equips level 0 and slot 1 level 1; both cancel buttons unequip
			// whatever level is current, not necessarily their own slot's.
			broad.list [0].GetComponent<tk2dButton> ().ButtonPressedEvent += OnTap0;
			broad.list [1].GetComponent<tk2dButton> ().ButtonPressedEvent += OnTap1;
			broad.list [0].cancelButton.ButtonPressedEvent += OnCancel0;
			broad.list [1].cancelButton.ButtonPressedEvent += OnCancel1;
		}
		/// <summary>
		/// Unequips the saw. Story and endless keep the level unlocked; championship relocks the
		/// current level and refunds its full price, e.g. money 50 with a 30 price becomes 80.
		/// </summary>
		void OnCancel0 (tk2dButton evt)
		{
			if(Main.GetSingle().mode == Main.STORY||Main.GetSingle().mode == Main.ENDLESS)
			{
				cardata.weaponEquip =  false;
				Main.GetSingle().PlaySoundEffect("instal",1,1f,0f,0);
			}
			if(Main.GetSingle().mode == Main.CHAMPIONSHIP)
			{
				cardata.weaponEquip = false;
				cardata.weaponUnlock[cardata.nowweaponLevel] = false;
				Main.GetSingle().money += cardata.weaponLevelMoney[cardata.nowweaponLevel]; 
				Main.GetSingle().PlaySoundEffect("money",1,1f,0f,0);
			}
			 Fresh();
		}
		void OnCancel1 (tk2dButton evt)
		{
			if(Main.GetSingle().mode == Main.STORY||Main.GetSingle().mode == Main.ENDLESS)
			{
				cardata.weaponEquip =  false;
				Main.GetSingle().PlaySoundEffect("instal",1,1f,0f,0);
			}
			if(Main.GetSingle().mode == Main.CHAMPIONSHIP)
			{
				cardata.weaponEquip = false;
				cardata.weaponUnlock[cardata.nowweaponLevel] = false;
				Main.GetSingle().money += cardata.weaponLevelMoney[cardata.nowweaponLevel];
				Main.GetSingle().PlaySoundEffect("money",1,1f,0f,0);
			}
			Fresh();

		}
		/// <summary>
		/// Story and endless buy a locked level 0 when money is at least its price, otherwise the
		/// need-more-cash prompt appears; an unlocked one is just equipped.
		/// </summary>
		void OnTap0 (tk2dButton evt)
		{
			
			if(Main.GetSingle().mode == Main.STORY||Main.GetSingle().mode == Main.ENDLESS)
			{
				if(cardata.weaponUnlock[0] == false)
				{
					if(Main.GetSingle().money>= cardata.weaponLevelMoney[0])
					{
						Main.GetSingle().money -=cardata.weaponLevelMoney[0];
						cardata.nowweaponLevel = 0;
						cardata.weaponUnlock[0] = true;
						Main.GetSingle().PlaySoundEffect("money",1,1f,0f,0);
						Main.GetSingle().PlaySoundEffect("instal",1,1f,0f,0);
						cardata.weaponEquip = true;
					}
					else
					{
						NeedMoreCash.Show();
					}
				}
				else
				{
					cardata.nowweaponLevel = 0;
					Main.GetSingle().PlaySoundEffect("instal",1,1f,0f,0);
					cardata.weaponEquip = true;
				}
			}
			// Championship trades in. If equipped, the current level is relocked and refunded
			// before paying, allowed only when money plus that refund strictly exceeds the level 0
			// price: money 20, current price 50, level 0 price 60 gives 70 > 60 and leaves 10. If
			// unequipped, money alone must exceed the price.
			if(Main.GetSingle().mode == Main.CHAMPIONSHIP)
			{
				if(cardata.weaponEquip)
				{
					if(Main.GetSingle().money + cardata.weaponLevelMoney[cardata.nowweaponLevel] > cardata.weaponLevelMoney[0])
					{
						cardata.weaponEquip = true;
						cardata.weaponUnlock[cardata.nowweaponLevel] = false;
						Main.GetSingle().money +=cardata.weaponLevelMoney[cardata.nowweaponLevel];
						Main.GetSingle().money -= cardata.weaponLevelMoney[0];
						Main.GetSingle().PlaySoundEffect("money",1,1f,0f,0);
						Main.GetSingle().PlaySoundEffect("instal",1,1f,0f,0);
						cardata.weaponUnlock[0] = true;
						cardata.nowweaponLevel = 0;
					}
				}
				else
				{
					if(Main.GetSingle().money > cardata.weaponLevelMoney[0])
					{
						cardata.weaponEquip = true;
						cardata.weaponUnlock[cardata.nowweaponLevel] = false;
						cardata.weaponUnlock[0] = true;
						Main.GetSingle().money-=cardata.weaponLevelMoney[0];
						Main.GetSingle().PlaySoundEffect("money",1,1f,0f,0);
						Main.GetSingle().PlaySoundEffect("instal",1,1f,0f,0);
						cardata.nowweaponLevel = 0;
					}
				}
			}
			selectpage.FreshList();
		}
		/// <summary>
		/// Same rules as OnTap0 for level 1, except that in story and endless a locked level 1 can
		/// be bought only once level 0 is unlocked; otherwise the tap just refreshes the list.
		/// </summary>
		void OnTap1 (tk2dButton evt)
		{
			
			if(Main.GetSingle().mode == Main.STORY||Main.GetSingle().mode == Main.ENDLESS)
			{
				if(cardata.weaponUnlock[1] == false)
				{
					if(cardata.weaponUnlock[0] == true)
					{
						if(Main.GetSingle().money>= cardata.weaponLevelMoney[1])
						{
							Main.GetSingle().money -=cardata.weaponLevelMoney[1];
							cardata.nowweaponLevel = 1;
							cardata.weaponUnlock[1] = true;
							Main.GetSingle().PlaySoundEffect("money",1,1f,0f,0);
							Main.GetSingle().PlaySoundEffect("instal",1,1f,0f,0);
							cardata.weaponEquip = true;
						}
						else
						{
							NeedMoreCash.Show();
						}
					}
				}
				else
				{
					cardata.nowweaponLevel = 1;
					Main.GetSingle().PlaySoundEffect("instal",1,1f,0f,0);
					cardata.weaponEquip = true;
				}
			}
			if(Main.GetSingle().mode == Main.CHAMPIONSHIP)
			{

				if(cardata.weaponEquip)
				{
				if(Main.GetSingle().money + cardata.weaponLevelMoney[cardata.nowweaponLevel] > cardata.weaponLevelMoney[1])
					{
						cardata.weaponEquip = true;
						cardata.weaponUnlock[cardata.nowweaponLevel] = false;
						Main.GetSingle().money +=cardata.weaponLevelMoney[cardata.nowweaponLevel];
						Main.GetSingle().money -= cardata.weaponLevelMoney[1];
						Main.GetSingle().PlaySoundEffect("money",1,1f,0f,0);
						Main.GetSingle().PlaySoundEffect("instal",1,1f,0f,0);
						cardata.weaponUnlock[1] = true;
						cardata.nowweaponLevel = 1;
					}
				}
				else
				{
					if(Main.GetSingle().money > cardata.weaponLevelMoney[1])
					{
						cardata.weaponEquip = true;
						cardata.weaponUnlock[cardata.nowweaponLevel] = false;
						Main.GetSingle().money-=cardata.weaponLevelMoney[1];
						Main.GetSingle().PlaySoundEffect("money",1,1f,0f,0);
						Main.GetSingle().PlaySoundEffect("instal",1,1f,0f,0);
						cardata.weaponUnlock[1] = true;
						cardata.nowweaponLevel = 1;
					}
				}
			}
			selectpage.FreshList();
		}
		/// <summary>
		/// Redraws both slots. Unlocked slots show their name and a setup prompt. Locked slots show
		/// their price and get a lit outline when money is strictly above it, with slot 1 also
		/// needing level 0 unlocked; this button's background is lit too if the car is unlocked.
		/// Arrows and cancel buttons are hidden by zero scale.
		/// </summary>
		private void FreashModule()
		{
			
			broad.list[0].SetImage(Main.GetSingle().carselect.cars[Main.GetSingle().carselect.nowIndex].wheels[0].Collection,"saw1",4f);
			broad.list[1].SetImage(data,cardata.carName+"saw",4f);
			
			for(int i=0;i<cardata.weaponUnlock.Length;i++)
			{
				if(cardata.weaponUnlock[i])
				{
					broad.list[i].SetNoActive(false);
					broad.list[i].infoText.Text = cardata.weaponLevelName[i];
					broad.list[i].uptran.localScale = new Vector3(0,0,0);
					broad.list[i].lockMoneyText.Text = string.Empty;
					broad.list[i].titleText.Text = "Tap to Setup";
					broad.list[i].cancelButton.gameObject.transform.localScale = new Vector3(0,0,0);
				}
				else
				{
					broad.list[i].SetLock();
					broad.list[i].lockMoneyText.Text = "$"+Main.ReturnMoneytxt(cardata.weaponLevelMoney[i]);
					broad.list[i].infoText.Text = cardata.weaponLevelName[i];
					broad.list[i].uptran.localScale = new Vector3(0,0,0);
					broad.list[i].cancelButton.gameObject.transform.localScale = new Vector3(0,0,0);
					if(i>0)
					{
						if(cardata.weaponUnlock[i-1]&& Main.GetSingle().money>cardata.weaponLevelMoney[i])
						{
							broad.list[i].SetOutLineLightColor();
							if(cardata.isUnlock)
							SetBgLight();
						}
					}
					else
					{
						if(Main.GetSingle().money>cardata.weaponLevelMoney[i])
						{
							broad.list[i].SetOutLineLightColor();
							if(cardata.isUnlock)
							SetBgLight();
						}
					}
				}
			}
			
			if(cardata.weaponEquip)
			{
				// nowweaponLevel indexes the board directly, so it must be 0 or 1 whenever the saw
				// is equipped.
				broad.list[cardata.nowweaponLevel].SetActive(true);
				broad.list[cardata.nowweaponLevel].titleText.Text = "Instal";
				broad.list[cardata.nowweaponLevel].cancelButton.gameObject.transform.localScale = new Vector3(1,1,1);
			}
		}
		
		/// <summary>
		/// Brings back the board that Start parked far below the screen.
		/// </summary>
		private void OnDown(tk2dButton evt)
		{
			broad.Show();
		}
		
		/// <summary>
		/// Icon and car weapon follow nowweaponLevel. The price text shows the first locked level
		/// in order, or "Full". An unequipped saw shows level -1 with the level 0 icon and no
		/// weapon on the car.
		/// </summary>
		public override void Fresh()
		{
			cardata = Main.GetSingle().carselect.cars[Main.GetSingle().carselect.nowIndex].cardata;
			CarSelectSprite car = Main.GetSingle().carselect.cars[Main.GetSingle().carselect.nowIndex];
			switch(cardata.nowweaponLevel)
			{
			case 0:
				SetImage(car.wheels[0].Collection,"saw1",4f);
				car.SetWeapon(0);
				break;
			case 1:
				SetImage(data,cardata.carName+"saw",4f);
				car.SetWeapon(1);
				break;
			}
			if(cardata.weaponUnlock[0] == false)
			{
				SetMoneyText("$"+Main.ReturnMoneytxt(cardata.weaponLevelMoney[0]));
			}
			else if(cardata.weaponUnlock[1]==false)
			{
				SetMoneyText("$"+Main.ReturnMoneytxt(cardata.weaponLevelMoney[1]));
			}
			else
			{
				SetMoneyText("Full");
			}
			if(cardata.weaponEquip)
			{
				SetLevel(cardata.nowweaponLevel);
			}
			else
			{
				SetLevel(-1);
				SetImage(car.wheels[0].Collection,"saw1",4f);
				car.SetWeapon(-1);
			}
			// The background is reset before FreashModule, so any highlight it sets for an
			// affordable locked level is kept.
			SetBgNomral();
			FreashModule();
		}
		
		
	}
