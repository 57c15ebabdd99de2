/*
 * Runs the gun purchase and upgrade slot for whichever car is selected. Fresh caches that car and
 * its cardata from Main's carselect, sets this sprite's price and level, shows or hides the car's
 * gun, then redraws the board row through FreashModule. Tapping the row (OnTap0) unlocks, upgrades
 * or re-equips the gun. Cancel unequips it, or in championship mode refunds it. The handlers read
 * the cached cardata and car, so Fresh has to run before any tap.
 */
using UnityEngine;

public class GunUpLevelSprite : UpLevelSpriteCtrl
{
	/// <summary>
	/// Only entry list[0] of this board is used: it is the gun's row, with its own tap and cancel
	/// buttons.
	/// </summary>
	public ModuleBroad broad;
	/// <summary>
	/// Set by Fresh and null until its first call.
	/// </summary>
	CarData cardata;
	CarSelectSprite car;
	
	public CarSelectCtrl selectpage;

	// Use this for initialization
	void Start ()
	{
		GetComponent<tk2dButton>().ButtonDownEvent += OnDown;
		
		// Parks the board far below the view until OnDown calls broad.Show.
		broad.transform.localPosition = new Vector3(0, -10000, 0) ;
		
		broad.list[0].GetComponent<tk2dButton>().ButtonPressedEvent += OnTap0;
		broad.list[0].cancelButton.ButtonPressedEvent += OnCancel0;
	}

	void OnCancel0(tk2dButton evt)
	{
		// Outside championship, cancel only unequips, keeping the unlock and level, so a later tap
		// re-equips for free through OnTap0's last branch.
		if (Main.GetSingle().mode == Main.STORY||Main.GetSingle().mode == Main.ENDLESS)
		{
			cardata.gunEquip = false;
			Main.GetSingle().PlaySoundEffect("instal",1,1,0,0);
		}
		if (Main.GetSingle().mode == Main.CHAMPIONSHIP)
        {
            if (cardata.gunUnlock) {
				// Championship cancel refunds every level bought so far, including index 0, the
				// purchase price, except for the tank, which never paid it. With nowgunLevel 2 it
				// returns gunLevelMoney[0] + [1] + [2].
				for(int i = cardata.carName == "tank" ? 1 : 0; i <= cardata.nowgunLevel; i++)
				{
					Main.GetSingle().money += cardata.gunLevelMoney[i];	
				}
				
				cardata.gunUnlock = false;
				cardata.gunEquip = false;
				
				// After the refund the tank keeps its gun unlocked and equipped; only its upgrade
				// levels are undone.
				if(cardata.carName == "tank") {
					cardata.gunUnlock = true;
					cardata.gunEquip = true;
				}
				
				// With the level at 0, the next purchase or upgrade is priced from the start of
				// gunLevelMoney again.
				cardata.nowgunLevel = 0;

				Main.GetSingle().PlaySoundEffect("money",1,1,0,0);
				Main.GetSingle().PlaySoundEffect("instal",1,1,0,0);

            }
        }
		
		Fresh();

	}

	/// <summary>
	/// Picks one of three states. Not unlocked: pay gunLevelMoney[0] to unlock and equip. Unlocked
	/// and equipped: pay the next level's price, e.g. at nowgunLevel 1 with 4 prices it pays [2]
	/// and moves to level 2, and at level 3 nothing happens. Unlocked but unequipped: equip for
	/// free.
	/// </summary>
	void OnTap0(tk2dButton evt)
	{

		if (!cardata.gunUnlock)
		{
			if (Main.GetSingle().money >= cardata.gunLevelMoney[0])
			{
				Main.GetSingle().money -= cardata.gunLevelMoney[0];
				cardata.gunEquip = true;
				cardata.gunUnlock = true;

				Main.GetSingle().PlaySoundEffect("money",1,1,0,0);
				Main.GetSingle().PlaySoundEffect("instal",1,1,0,0);

			}
			else
			{
				NeedMoreCash.Show();
			}
		}
		else if (cardata.gunEquip)
		{
			if(cardata.nowgunLevel < cardata.gunLevelMoney.Length - 1)
			{
				if(Main.GetSingle().money >= cardata.gunLevelMoney[cardata.nowgunLevel+1])
				{
					Main.GetSingle().money -= cardata.gunLevelMoney[cardata.nowgunLevel + 1];
					cardata.nowgunLevel ++ ;

					Main.GetSingle().PlaySoundEffect("money",1,1,0,0);
					Main.GetSingle().PlaySoundEffect("instal",1,1,0,0);

				}
				else
				{
					NeedMoreCash.Show();
				}
			}
		}
		else
		{
			cardata.gunEquip = true;

			Main.GetSingle().PlaySoundEffect("instal",1,1,0,0);

		}
		// OnTap0 does not call Fresh itself; the redraw of this slot depends on the list refresh.
		selectpage.FreshList();
	}

	

	void FreashModule()
	{

		broad.list[0].SetImage(car.wheels[0].Collection, "gun", 4f);

		if (cardata.gunUnlock)
		{
			broad.list[0].SetNoActive(false);
			broad.list[0].infoText.Text = cardata.gunName;
			broad.list[0].uptran.localScale = new Vector3(0, 0, 0);
			broad.list[0].lockMoneyText.Text = string.Empty;
			broad.list[0].titleText.Text = "Tap to setup";
			broad.list[0].cancelButton.gameObject.transform.localScale = new Vector3(0, 0, 0);

		}
		else
		{

			broad.list[0].SetLock();
			// The locked price is read at index nowgunLevel, which is 0 after a championship
			// refund.
			if(cardata.nowgunLevel < cardata.gunLevelMoney.Length - 1)
			{
				broad.list[0].lockMoneyText.Text = "$" + Main.ReturnMoneytxt(cardata.gunLevelMoney[cardata.nowgunLevel]);
			}
			else
			{
				broad.list[0].lockMoneyText.Text = string.Empty;
			}
			broad.list[0].infoText.Text = cardata.gunName;
			broad.list[0].uptran.localScale = new Vector3(0, 0, 0);
			broad.list[0].cancelButton.gameObject.transform.localScale = new Vector3(0, 0, 0);
			// The row is highlighted when the unlock is affordable; the background lights only if
			// the car itself is unlocked.
			if (Main.GetSingle().money >= cardata.gunLevelMoney[0])
			{
				broad.list[0].SetOutLineLightColor();
				if (cardata.isUnlock)
				{
					SetBgLight();
					print("bg light");
				}
			}

		}
		if (cardata.gunEquip)
		{
			broad.list[0].SetActive(true);
			broad.list[0].titleText.Text = "Setup";
			// Cancel shows for an equipped gun, except on the tank, where it shows only in
			// championship with a level above 0, when there is something to refund.
			broad.list[0].cancelButton.gameObject.transform.localScale = new Vector3(1, 1, 1);
			
			if(cardata.carName == "tank") {
				broad.list[0].cancelButton.gameObject.transform.localScale = new Vector3(0, 0, 0);
				
				if(Main.GetSingle().mode == Main.CHAMPIONSHIP)	{
					if(cardata.nowgunLevel > 0) {
						broad.list[0].cancelButton.gameObject.transform.localScale = new Vector3(1, 1, 1);
					}
				}
			}
			
			
			broad.list[0].uptran.localScale = new Vector3(1, 1, 1);
			
			broad.list[0].SetLevel(cardata.nowgunLevel);
			
			if(cardata.nowgunLevel < cardata.gunLevelMoney.Length - 1)
			{
				broad.list[0].needMoneyText.Text = "$" + Main.ReturnMoneytxt(cardata.gunLevelMoney[cardata.nowgunLevel + 1]);
			}
			else
			{
				broad.list[0].needMoneyText.Text = "Full";
			}

			// The bounds test comes first so that at the top level the next price is never
			// indexed.
			if(cardata.nowgunLevel + 1 < cardata.gunLevelMoney.Length && Main.GetSingle().money >= cardata.gunLevelMoney[cardata.nowgunLevel + 1])
			{
				broad.list[0].SetOutLineLightColor();
				if (cardata.isUnlock)
				{
					SetBgLight();
					print("bg light");
				}
			}


		}



	}

	void OnDown(tk2dButton evt)
	{
		broad.Show();

	}

	public override void Fresh()
	{
		cardata = Main.GetSingle().carselect.cars[Main.GetSingle().carselect.nowIndex].cardata;
		car = Main.GetSingle().carselect.cars[Main.GetSingle().carselect.nowIndex];
		
		SetImage(car.wheels[0].Collection,"gun",4f);
		
		// An unbought gun shows its unlock price [0], a bought one the next level's price, and the
		// last index shows "Full", e.g. level 2 of 3 prices.
		if(cardata.nowgunLevel < cardata.gunLevelMoney.Length - 1)
		{
			if(cardata.nowgunLevel == 0 && !cardata.gunUnlock)
			{
				SetMoneyText("$" + Main.ReturnMoneytxt(cardata.gunLevelMoney[0]));
			}
			else
			{
				SetMoneyText("$" + Main.ReturnMoneytxt(cardata.gunLevelMoney[cardata.nowgunLevel+1]));
			}
		}
		else
		{
			SetMoneyText("Full");
		}
		
		
		if (cardata.gunEquip)
		{
			SetLevel(cardata.nowgunLevel);
		}
		else
		{
			// Level -1 marks an unequipped gun in the level display.
			SetLevel(- 1);
			
			SetImage(car.wheels[0].Collection,"gun",4f);
		}
		
		
		
		
		
		car.SetGun(cardata.gunEquip);

		// The background is reset here so that FreashModule's SetBgLight decides alone whether it
		// lights.
		SetBgNomral();

		FreashModule();
	}
}
