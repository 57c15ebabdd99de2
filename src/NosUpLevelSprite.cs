/*
 * Runs the upgrade-shop tile for the nitro boost of the currently selected car. Fresh reads that
 * car's CarData and sprite from Main's carselect, updates the tile's price and level, tells the
 * car whether to show boost, and then redraws the pop-up module board. Tapping the tile opens the
 * board. Tapping the board's first entry buys, upgrades or re-equips the boost, and its cancel
 * button unequips the boost or, in championship mode, refunds it. Fresh must run before any
 * handler, because cardata and car are only set there.
 */
using UnityEngine;

public class NosUpLevelSprite : UpLevelSpriteCtrl {

    public ModuleBroad broad;

    private CarData cardata;

    private CarSelectSprite car;

	public CarSelectCtrl selectpage;

    void Start()
    {
        GetComponent<tk2dButton>().ButtonDownEvent += OnDown;
        // The board is parked far below the view until OnDown calls Show.
        broad.transform.localPosition = new Vector3(0f, -10000f, 0f);
        broad.list[0].GetComponent<tk2dButton>().ButtonPressedEvent += OnTap0;
        broad.list[0].cancelButton.ButtonPressedEvent += OnCancel0;
    }

    private void OnCancel0(tk2dButton evt)
    {
        // In story and endless modes, cancelling only unequips, and the purchase and level are
        // kept.
        if(Main.GetSingle().mode == Main.STORY || Main.GetSingle().mode == Main.ENDLESS)
        {
            cardata.boostEquip = false;
            Main.GetSingle().PlaySoundEffect("instal", 1f, 1f, 0f, 0f);
        }
        if (Main.GetSingle().mode == Main.CHAMPIONSHIP)
        {
            if (cardata.boostUnlock)
            {
                // The refund adds up the prices for levels 0 through nowboostLevel inclusive. With
                // prices 100, 200, 400 at level 2, the player gets 700 back, and the boost goes
                // back to locked at level 0.
                for (int i = 0; i <= cardata.nowboostLevel; i++)
                {
                    Main.GetSingle().money += cardata.boostLevelMoney[i];
                }
                cardata.boostUnlock = false;
                cardata.boostEquip = false;
                cardata.nowboostLevel = 0;
                Main.GetSingle().PlaySoundEffect("money", 1f, 1f, 0f, 0f);
                Main.GetSingle().PlaySoundEffect("instal", 1f, 1f, 0f, 0f);
            }
        }
        // Redraws both the tile and the board, whereas OnTap0 refreshes the whole selection page
        // instead.
        Fresh();
    }

    private void OnTap0(tk2dButton evt)
    {
        // The first purchase costs boostLevelMoney[0] and both unlocks and equips the boost at
        // level 0.
        if (!cardata.boostUnlock)
        {
            if (Main.GetSingle().money >= cardata.boostLevelMoney[0])
            {
                Main.GetSingle().money -= cardata.boostLevelMoney[0];
                cardata.boostEquip = true;
                cardata.boostUnlock = true;
                Main.GetSingle().PlaySoundEffect("money", 1f, 1f, 0f, 0f);
                Main.GetSingle().PlaySoundEffect("instal", 1f, 1f, 0f, 0f);
            }
            else
            {
                NeedMoreCash.Show();
            }
        }
        else
        {
            if (cardata.boostEquip)
            {
                // Upgrades only while a further price exists, so tapping at the last index does
                // nothing. At level 1 with three prices, the upgrade costs boostLevelMoney[2].
                if (cardata.nowboostLevel < cardata.boostLevelMoney.Length - 1)
                {
                    if (Main.GetSingle().money >= cardata.boostLevelMoney[cardata.nowboostLevel + 1])
                    {
                        Main.GetSingle().money -= cardata.boostLevelMoney[cardata.nowboostLevel + 1];
                        cardata.nowboostLevel++;
                        Main.GetSingle().PlaySoundEffect("money", 1f, 1f, 0f, 0f);
                        Main.GetSingle().PlaySoundEffect("instal", 1f, 1f, 0f, 0f);
                    }
                    else
                    {
                        NeedMoreCash.Show();
                    }
                }
                else
                {

                }
            }
            else
            {
                // If the boost is unlocked but unequipped, a tap re-equips it at no cost.
                cardata.boostEquip = true;
                Main.GetSingle().PlaySoundEffect("instal", 1f, 1f, 0f, 0f);
            }
        }
        selectpage.FreshList();
    }

    /// <summary>
    /// Rebuilds board entry 0 in stages: first the locked or unlocked look, then, if equipped, the
    /// level, the next price or "Full", and the visible cancel button and upgrade marker. The
    /// outline is highlighted when the player can afford the next step, and the background light
    /// only when the car itself is unlocked.
    /// </summary>
    private void FreashModule()
    {
        broad.list[0].SetImage(car.wheels[0].Collection, "nos", 4f);
        if (cardata.boostUnlock)
        {
            broad.list[0].SetNoActive(false);
            broad.list[0].infoText.Text = cardata.boostName;
            // The upgrade marker and cancel button are hidden here, and the equipped branch below
            // scales them back to 1.
            broad.list[0].uptran.localScale = new Vector3(0f, 0f, 0f);
            broad.list[0].lockMoneyText.Text = string.Empty;
            broad.list[0].titleText.Text = "Tap to setup";
            broad.list[0].cancelButton.gameObject.transform.localScale = new Vector3(0f, 0f, 0f);
        }
        else
        {
            broad.list[0].SetLock();
            if (cardata.nowboostLevel < cardata.boostLevelMoney.Length - 1)
            {
                broad.list[0].lockMoneyText.Text = "$" + Main.ReturnMoneytxt(cardata.boostLevelMoney[cardata.nowboostLevel]);
            }
            else
            {
                broad.list[0].lockMoneyText.Text = string.Empty;
            }
            broad.list[0].infoText.Text = cardata.boostName;
            broad.list[0].uptran.localScale = new Vector3(0f, 0f, 0f);
            broad.list[0].cancelButton.gameObject.transform.localScale = new Vector3(0f, 0f, 0f);
            // While locked, the next purchase is the unlock, so affordability is checked against
            // the first price.
            if (Main.GetSingle().money >= cardata.boostLevelMoney[0])
            {
                broad.list[0].SetOutLineLightColor();
                if (cardata.isUnlock)
                {
                    SetBgLight();
                }
            }
        }
        if (cardata.boostEquip)
        {
            broad.list[0].SetActive(true);
            broad.list[0].titleText.Text = "Setup";
            broad.list[0].cancelButton.gameObject.transform.localScale = new Vector3(1f, 1f, 1f);
            broad.list[0].uptran.localScale = new Vector3(1f, 1f, 1f);
            broad.list[0].SetLevel(cardata.nowboostLevel);
            if (cardata.nowboostLevel < cardata.boostLevelMoney.Length - 1)
            {
                broad.list[0].needMoneyText.Text = "$" + Main.ReturnMoneytxt(cardata.boostLevelMoney[cardata.nowboostLevel + 1]);
            }
            else
            {
                broad.list[0].needMoneyText.Text = "Full";
            }
            // Matches the earlier range check and only gates the highlight, so at full level
            // nothing lights up.
            if (cardata.nowboostLevel + 1 < cardata.boostLevelMoney.Length)
            {
                if (Main.GetSingle().money >= cardata.boostLevelMoney[cardata.nowboostLevel + 1])
                {
                    broad.list[0].SetOutLineLightColor();
                    if (cardata.isUnlock)
                    {
                        SetBgLight();
                    }
                }
            }
        }
    }

    private void OnDown(tk2dButton evt)
    {
        broad.Show();
    }

    public override void Fresh()
    {
        // cardata and car come from the same index and are cached for the button handlers.
        cardata = Main.GetSingle().carselect.cars[Main.GetSingle().carselect.nowIndex].cardata;
        car = Main.GetSingle().carselect.cars[Main.GetSingle().carselect.nowIndex];
        SetImage(car.wheels[0].Collection, "nos", 4f);
        if (cardata.nowboostLevel < cardata.boostLevelMoney.Length - 1)
        {
            // While still locked at level 0, the unlock price is shown; otherwise the next level's
            // price is shown.
            if(cardata.nowboostLevel == 0 && !cardata.boostUnlock)
            {
                SetMoneyText("$" + Main.ReturnMoneytxt(cardata.boostLevelMoney[0]));
            }
            else
            {
                SetMoneyText("$" + Main.ReturnMoneytxt(cardata.boostLevelMoney[cardata.nowboostLevel + 1]));
            }
        }
        else
        {
            SetMoneyText("Full");
        }
        if (cardata.boostEquip)
        {
            SetLevel(cardata.nowboostLevel);
        }
        else
        {
            SetLevel(-1);
            SetImage(car.wheels[0].Collection, "nos", 4f);
        }
        SetBgNomral();
        // Pushes the equip state to the car sprite so its preview matches.
        car.SetBoost(cardata.boostEquip);
        FreashModule();
    }
}
