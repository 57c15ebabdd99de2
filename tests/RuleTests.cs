/*
 * Each fact checks one game rule through GameTest's Do script and Main's fields. The facts cover
 * upgrade trades and refunds, purchases, saves, ad counting, how a race ends, pay tiers and
 * records. Several facts set state directly, such as money, positions, ES2 saves or
 * ui.championtime, to reach a case quickly. One fact calls RunnerCtrl's private FrashItem through
 * reflection.
 */
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

/// <summary>The rules play rests on: upgrade trades and refunds, purchases, saves, ads, race ends, pay.</summary>
public class RuleTests : GameTest
{
	[Fact]
	public void ShortMoneyOpensTheCashPopupWhoseYesGoesToTheShop()
	{
		StoryGarage();
		main.money = 500;
		Do("tap right", "wait 1", "tap buy", "wait 1");
		// With 500 money, the 50000 buy opens the popup and leaves the car locked; no closes it.
		Assert.True(Shows("yes") && !Car.isUnlock);
		Do("tap no", "wait 1");
		Assert.False(Shows("yes"));
		Do("tap left", "wait 1", "tap engine", "wait 1", "tap v8", "wait 1", "tap yes", "wait 1");
		// yes on the engine popup opens the shop without spending, and back returns to the garage.
		Assert.Equal(("shop", 500), (Scene, main.money));
		Do("tap back", "wait 1");
		Assert.Equal("carselect", Scene);
		Do("tap map", "wait 1", "tap menu", "wait 1", "tap endless", "wait 1");
		main.money = 500;
		Do("tap engine", "wait 1", "tap v8", "wait 1");
		// The same short balance in endless opens no popup.
		Assert.False(Shows("yes"));
	}

	[Fact]
	public void ChampionshipTradesTheFittedEngineInOnlyWhenItMoreThanCovers()
	{
		ChampionshipGarage(1);
		Do("tap engine", "wait 1", "tap v8");
		Assert.Equal((1000, 1), (main.money, Car.nowengineLevel));
		Do("tap v12");
		// With 1000 left and v8 fitted, v12 changes nothing.
		Assert.Equal((1000, 1), (main.money, Car.nowengineLevel));
		Do("tap v6");
		// Stepping down to v6 refunds v8's 2000 and relocks it.
		Assert.Equal((3000, 0, false), (main.money, Car.nowengineLevel, Car.engineLevelUnlock[1]));
		main.money = 2000;
		Do("tap v8");
		// With exactly 2000, v8's price, nothing is bought, so the balance must exceed the price.
		Assert.Equal((2000, 0), (main.money, Car.nowengineLevel));
	}

	[Fact]
	public void ChampionshipCancelRefundsEveryLevelAndTheTankKeepsItsGun()
	{
		ChampionshipGarage(1);
		Do("tap gun", "wait 1", "tap buygun", "tap buygun", "tap cancel");
		// Two gun levels then cancel return all 3000 and relock the gun; the nitro and saw cancels
		// also restore 3000.
		Assert.Equal((3000, false, 0), (main.money, Car.gunUnlock, Car.nowgunLevel));
		Do("tap ok", "wait 1", "tap nitro", "wait 1", "tap buynitro", "tap cancel");
		Assert.Equal((3000, false), (main.money, Car.boostUnlock));
		Do("tap ok", "wait 1", "tap saw", "wait 1", "tap saw1", "tap cancel");
		Assert.Equal((3000, false), (main.money, Car.weaponEquip));
		Do("tap ok", "wait 1", "tap map", "wait 1", "tap level2", "tap garage", "wait 1");
		Do("tap gun", "wait 1", "tap buygun", "wait 1");
		Assert.Equal((2000, 1), (main.money, Car.nowgunLevel));
		Do("tap cancel");
		// On the tank, cancel refunds the 2000 level but leaves the gun unlocked and fitted at
		// level 0.
		Assert.Equal((4000, true, true, 0), (main.money, Car.gunUnlock, Car.gunEquip, Car.nowgunLevel));
	}

	[Fact]
	public void ChampionshipSawBoughtWithNothingFittedStaysUnlocked()
	{
		ChampionshipGarage(1);
		Do("tap saw", "wait 1", "tap saw1");
		// saw1 costs 1000 and, with nothing fitted before, ends unlocked and fitted.
		Assert.Equal((2000, true, true), (main.money, Car.weaponUnlock[0], Car.weaponEquip));
		Assert.Equal("Instal", Text("saw1.title"));
	}

	[Fact]
	public void BoughtNitroTileShowsTheNextLevelsPrice()
	{
		StoryGarage();
		Do("tap nitro", "wait 1", "tap buynitro");
		// Each nitro buy moves the tile to the next price: 1000, then 2000.
		Assert.Equal("$1,000", main.carselect.upList[4].moneyText.Text);
		Do("tap buynitro");
		Assert.Equal("$2,000", main.carselect.upList[4].moneyText.Text);
	}

	[Fact]
	public void GarageSavesComeBackAfterARestart()
	{
		StoryGarage();
		Do("tap engine", "wait 1", "tap v8", "tap ok", "wait 1", "tap saw", "wait 1", "tap saw1", "tap ok", "wait 1", "tap go", "wait 1");
		Restart();
		StoryGarage();
		// v8 and saw1 spent 3000. The level, the fitted saw and its model come back after the
		// restart.
		Assert.Equal((1001001000 - 3000, 1, true, 0), (main.money, Car.nowengineLevel, Car.weaponEquip, Car.nowweaponLevel));
		Assert.True(main.carselect.cars[0].weapons[0].activeSelf);
	}

	[Fact]
	public void ACarBoughtIsPaidForInTheSaveAtOnce()
	{
		StoryGarage();
		Do("tap right", "wait 1", "tap buy");
		Restart();
		StoryGarage();
		Do("tap right", "wait 1");
		// A restart right after the buy still has the car and the 50000 paid.
		Assert.Equal((1001001000 - 50000, true), (main.money, Car.isUnlock));
	}

	[Fact]
	public void ChampionshipLeavesTheStorySaveAloneButKeepsTheSoundSetting()
	{
		ChampionshipGarage(2);
		Do("tap map", "wait 2", "tap menu", "wait 2", "tap sound", "wait 1");
		Restart();
		StoryGarage();
		// Championship changes leave story's money and car alone, but the sound setting carries
		// over.
		Assert.Equal((1001001000, "mini", false), (main.money, Car.carName, main.isSoundOn));
	}

	[Fact]
	public void BonusRunOpensAfterARestartBeforeAnyGarage()
	{
		StoryGarage();
		Do("tap map", "wait 1");
		// With nowlevel saved as 2 and a restart, the first garage tap opens the bonus run, and
		// its coins are added on ok.
		ES2.Save(2, "story.txt?tag=nowlevel");
		Restart();
		Do("tap story", "wait 1", "tap garage", "wait 2", "tap gotit", "tilt 0.5", "wait 30");
		int bonus = main.miniGame.money;
		Do("tap ok", "wait 1");
		Assert.Equal(("carselect", 1001001000 + bonus), (Scene, main.money));
		Assert.True(bonus > 0);
	}

	[Fact]
	public void AdsSkipStoryLevelZeroAndRemovedAds()
	{
		Do("tap story", "wait 1");
		for (int i = 0; i < 3; i++) main.showads();
		// At story level 0 the counter reaches 3 with no ad. At nowLevel 1 the next call resets it
		// to 0 and requests one ad, and once adsremoved is set no further request appears.
		Assert.Equal(3, main.nextads);
		main.nowLevel = 1;
		main.showads();
		Assert.Equal(0, main.nextads);
		PlayerPrefs.SetInt("adsremoved", 1);
		for (int i = 0; i < 3; i++) main.showads();
		Assert.Single(log, "ad: interstitial requested");
		Do("tap menu", "wait 1");
		Assert.Null(GameObject.Find("ad"));
	}

	[Fact]
	public void RaceEndsOutOfGasAndShowsOneMessageAtATime()
	{
		StoryGarage();
		Do("tap nitro", "wait 1", "tap buynitro", "tap ok", "wait 1");
		StartRace();
		CarCtrl car = main.gameRunctrl.car;
		GameRunUI ui = main.gameRunctrl.gameRunUi;
		car.boostTime = 1;
		car.fuel = 1.2f;
		Do("hold nitro", "hold gas", "wait 1.1");
		// With boostTime 1 and fuel 1.2, the nitro message shows while running. It is still shown
		// once the state turns gameover, and the gas message replaces it only later.
		Assert.Equal(("Out of nitro !", GameRunCtrl.run), (ui.infoText.Text, main.gameRunctrl.gameState));
		Do("wait 0.3");
		Assert.Equal(("Out of nitro !", GameRunCtrl.gameover), (ui.infoText.Text, main.gameRunctrl.gameState));
		Do("wait 1.5");
		Assert.Equal("Out of gas !", ui.infoText.Text);
		Do("wait 5");
		Assert.Equal(1f, car.fuel);
		Assert.True(car.rigidbody2D.velocity.magnitude < 0.5f);
		Do("wait 3");
		Assert.True(Shows("ok"));
	}

	[Fact]
	public void EndlessPaysEachDistanceTierAtItsOwnRateAndKeepsTheBest()
	{
		Do("tap endless", "wait 1");
		StartRace();
		RunnerCtrl runner = GameObject.Find("RunnerCtrl").GetComponent<RunnerCtrl>();
		Transform car = main.gameRunctrl.car.transform;
		// The assertions read x minus 185 as distance: 1185 pays 300 + 2 × 600 + 3 × 100. At 250
		// the pay is 250, while the best stays 1000.
		car.position = new Vector3(185 + 1000, 0, 0);
		Assert.Equal(300 + 1200 + 300, runner.ReturnMoney());
		car.position = new Vector3(185 + 250, 0, 0);
		Assert.Equal(250, runner.ReturnMoney());
		Assert.Equal(1000, ES2.Load<int>("endless.txt?tag=maxdistance"));
	}

	[Fact]
	public void EndlessItemsComeFromTheTierOfTheirDistance()
	{
		Do("tap endless", "wait 1");
		StartRace();
		RunnerCtrl runner = GameObject.Find("RunnerCtrl").GetComponent<RunnerCtrl>();
		main.gameRunctrl.car.transform.position = new Vector3(185 + 700, 0, 0);
		int cones = GameObject.FindObjectsOfType(typeof(EndLessItem1)).Count(i => ((Component)i).name == "cone(Clone)");
		// With the car at distance 700, filling the 900–1200 span must add cones.
		typeof(RunnerCtrl).GetMethod("FrashItem", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(runner, new object[] { new Vector2(900, 0), new Vector2(1200, 0) });
		Assert.True(GameObject.FindObjectsOfType(typeof(EndLessItem1)).Count(i => ((Component)i).name == "cone(Clone)") > cones);
	}

	[Fact]
	public void ChampionshipRecordIsReplacedOnlyByAFasterTime()
	{
		ChampionshipGarage(1);
		StartRace();
		GameRunUI ui = main.gameRunctrl.gameRunUi;
		ES2.Save(20f, "cp.txt?tag=cptime0");
		ui.championtime = 12.5f;
		ui.racecompletemenu.Show();
		// A saved 20 s beaten by 12.5 s is replaced, and the newrecord mark scales to 1.
		Assert.Equal((12.5f, 1f), (ES2.Load<float>("cp.txt?tag=cptime0"), ui.racecompletemenu.newrecord.localScale.x));
		Assert.Equal("Old Record:00:20.00\nNew Time:00:12.50", ui.racecompletemenu.info.Text);
	}

	[Fact]
	public void RocketsBlowUpZombiesAndTheSawBleedsThenFades()
	{
		ChampionshipGarage(2);
		StartRace();
		Do("hold gas", "wait 4");
		Assert.Contains("sound: boom", log);
		// The tank's rockets must log boom and bring gunNumber below 5.
		Assert.True(main.gameRunctrl.car.gunNumber < 5 && main.gameRunctrl.monsterKill > 0);
		Do("release gas", "tap menu", "wait 1", "tap GarageButton", "wait 1", "tap map", "wait 1", "tap level1", "tap garage", "wait 1");
		Do("tap saw", "wait 1", "tap saw1", "tap ok", "wait 1");
		StartRace();
		SawCtrl saw = main.gameRunctrl.car.saws[0].GetComponent<SawCtrl>();
		Do("hold gas", "wait 3");
		Assert.True(main.gameRunctrl.monsterKill > 0 && saw.bloodalpha > 0);
		float blood = saw.bloodalpha;
		Do("wait 1");
		// Saw kills raise bloodalpha, which must have fallen a second later.
		Assert.True(saw.bloodalpha < blood);
	}

	[Fact]
	public void NitroPushesHarderAndRunsTheFlamesWhileItBurns()
	{
		StoryGarage();
		Do("tap nitro", "wait 1", "tap buynitro", "tap ok", "wait 1");
		StartRace();
		CarCtrl car = main.gameRunctrl.car;
		NosCtrl1 flames = car.nos.GetComponent<NosCtrl1>();
		Do("hold gas", "hold nitro", "wait 1.5");
		// With nitro and gas held, the flames play and velocity x exceeds gearbox. Releasing nitro
		// stops the flames and resets the first target's scale.
		Assert.True(flames.par.isPlaying && car.rigidbody2D.velocity.x > car.gearbox);
		Do("release nitro", "wait 0.1");
		Assert.False(flames.par.isPlaying);
		Assert.Equal(Vector3.one, flames.anitaget[0].localScale);
	}

	[Fact]
	public void SlowMotionCountsRealSecondsAndLeavesAMenusPause()
	{
		StoryGarage();
		StartRace();
		main.timeManager.SlowMotion(0.2f, 0.7f, 5f);
		Do("wait 0.5");
		Assert.Equal(0.2f, Time.timeScale);
		Do("wait 0.5");
		// SlowMotion(0.2, 0.7, 5) keeps timeScale at 0.2 after 0.5 s, and it is back at 1 by 1 s.
		Assert.Equal(1f, Time.timeScale);
		main.timeManager.SlowMotion(0.2f, 0.7f, 5f);
		Do("tap menu", "wait 2");
		// If the menu pauses during a slow motion, timeScale stays 0 rather than being restored.
		Assert.Equal(0f, Time.timeScale);
	}
}
