/*
 * Each fact plays the game through GameTest's Do script of taps, waits, holds and tilts, then
 * checks the scene name, Main's fields, UI text and saved PlayerPrefs or ES2 values. StoryGarage
 * shows a balance of $1,001,001,000, so the garage facts check spending as differences from
 * 1001001000. Restart is called between steps to show that a value came back from the save rather
 * than from memory. Ground is the one helper defined here; it gives a dropped car a collider to
 * land on.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>One short test for each thing a player does, through the host's scenes and commands.</summary>
public class JobTests : GameTest
{
	[Fact]
	public void MainMenuSendsEachModeToItsFirstScene()
	{
		Do("wait 1");
		// The frame-rate display's f_Fps must read between 45 and 55 after one second of play.
		Assert.InRange(main.showfps.f_Fps, 45, 55);
		Do("tap story", "wait 1");
		// Story and championship both open the map, while endless goes straight to its own car
		// select; each tuple checks the scene together with main.mode.
		Assert.Equal(("map", Main.STORY), (Scene, main.mode));
		Do("tap menu", "wait 1", "tap championship", "wait 1");
		Assert.Equal(("map", Main.CHAMPIONSHIP), (Scene, main.mode));
		Do("tap menu", "wait 1", "tap endless", "wait 1");
		Assert.Equal(("carselectendless", Main.ENDLESS), (Scene, main.mode));
	}

	[Fact]
	public void OptionsAreKeptAcrossRestarts()
	{
		Do("tap music", "tap sound");
		// The music-off log entry is checked before the restart; after it, both labels and both
		// flags must come back off from the save.
		Assert.Contains("music stops", log);
		Restart();
		Assert.Equal(("Music:Off", "Sound:Off"), (Text("musictxt"), Text("soundtxt")));
		Assert.False(main.isMusicOn || main.isSoundOn);
	}

	[Fact]
	public void MapRevealsTheNewSealAndPathAfterAWin()
	{
		StoryGarage();
		StartRace();
		Drive(9);
		Do("wait 6", "tap ok", "wait 1");
		MapCtrl map = main.mapCtrl;
		Assert.Equal(("map", "Level 2 - Old Farm"), (Scene, Text("levelname")));
		// Right after the win the new path point is still at scale 0. Five seconds later it has
		// grown to 1, and the first seal is opaque while the second stays hidden.
		Assert.Equal(0f, map.levels[1].point[2].localScale.x);
		Assert.False(Shows("garage"));
		Do("wait 5");
		Assert.Equal(1f, map.seal[0].color.a);
		Assert.Equal(0f, map.seal[1].color.a);
		Assert.Equal(1f, map.levels[1].point[2].localScale.x);
		// salecoins reads 7500 here, against 5000 after the car purchase in
		// BuyingALockedCarPaysAndUnlocksIt.
		Assert.Equal(7500, PlayerPrefs.GetInt("salecoins"));
		Do("tap garage", "wait 1");
		Assert.Equal("carselect", Scene);
	}

	[Fact]
	public void ChampionshipMapPicksALevelAndShowsItsBestTime()
	{
		Do("tap championship", "wait 1");
		Assert.Equal("You Time:\nNO RECORD", main.mapCtrl.levelNameText.Text);
		Assert.Equal(1f, main.mapCtrl.levels[7].point[0].localScale.x);
		Do("tap level3");
		// The time is saved after the tap but before the wait, so the label must refresh during
		// the wait: 65.5 s reads 01:05.50s. Tapping level3 gives championlevel 2, a zero-based
		// index.
		ES2.Save(65.5f, "cp.txt?tag=cptime2");
		Do("wait 0.1");
		Assert.Equal(2, main.championlevel);
		Assert.Equal("You Time:\n01:05.50s", main.mapCtrl.levelNameText.Text);
	}

	[Fact]
	public void GarageBrowsesTheCarsAndLeaves()
	{
		StoryGarage();
		Assert.Equal("$1,001,001,000", Text("money"));
		// The first car offers right and go but no left; the next car shows left only, with go
		// hidden.
		Assert.True(Shows("right") && Shows("go") && !Shows("left"));
		Do("tap right", "wait 1");
		Assert.True(Shows("left") && !Shows("right") && !Shows("go"));
		Do("tap left", "wait 1", "tap map", "wait 1");
		Assert.Equal("map", Scene);
		// From endless, the garage's map button leads to gamestart rather than the map.
		Do("tap menu", "wait 1", "tap endless", "wait 1", "tap map", "wait 1");
		Assert.Equal("gamestart", Scene);
		Do("tap story", "wait 1", "tap garage", "wait 1", "tap go", "wait 1");
		Assert.Equal("level1", Scene);
	}

	[Fact]
	public void BuyingALockedCarPaysAndUnlocksIt()
	{
		StoryGarage();
		Do("tap right", "wait 1", "tap buy", "wait 1");
		// The next car costs 50000, taken straight from the starting 1001001000.
		Assert.Equal(1001001000 - 50000, main.money);
		Assert.True(Shows("go") && !Shows("buy"));
		Assert.Equal(5000, PlayerPrefs.GetInt("salecoins"));
		Restart();
		StoryGarage();
		Do("tap right", "wait 1");
		// After a restart the bought car offers go, so the unlock reached the save.
		Assert.True(Shows("go"));
	}

	[Fact]
	public void EngineBoardBuysOnceThenSwitchesFree()
	{
		StoryGarage();
		Do("tap engine", "wait 1");
		Assert.True(GameObject.Find("engineboard").GetComponent<ModuleBroad>().blackBg.color.a > 0);
		Do("tap v12");
		// A v12 tap before v8 is owned buys nothing, so the level stays 0.
		Assert.Equal(0, Car.nowengineLevel);
		Do("tap v8", "tap v6", "tap v8");
		// v8, v6, then v8 again cost 2000 in all, so only the first v8 tap pays. The tile then
		// shows the next price, 6000, which the v12 tap adds for a total of 8000.
		Assert.Equal((1001001000 - 2000, 1), (main.money, Car.nowengineLevel));
		Assert.Equal("$6,000", main.carselect.upList[0].moneyText.Text);
		Do("tap v12");
		Assert.Equal((1001001000 - 8000, 2), (main.money, Car.nowengineLevel));
		Do("tap ok", "wait 1");
		Assert.True(Shows("engine"));
	}

	[Fact]
	public void WheelBoardBuysOnceThenSwitchesFree()
	{
		StoryGarage();
		Do("tap wheels", "wait 1", "tap wheel3", "tap wheel2", "tap wheel1", "tap wheel2", "tap wheel3");
		// The five taps cost 5500 and leave level 2. The tile reads Full, and the car's first
		// wheel shows wheel3.
		Assert.Equal((1001001000 - 5500, 2), (main.money, Car.nowwheelLevel));
		Assert.Equal("Full", main.carselect.upList[1].moneyText.Text);
		Assert.Equal("wheel3", main.carselect.cars[0].wheels[0].spriteName);
	}

	[Fact]
	public void SawIsBoughtFittedAndCancelled()
	{
		StoryGarage();
		Do("tap saw", "wait 1", "tap saw2", "tap saw1", "tap saw2");
		// saw2, saw1, saw2 cost 4000 in all. After cancel, a saw1 tap refits at level 0 with the
		// balance unchanged.
		Assert.Equal((1001001000 - 4000, 1, true), (main.money, Car.nowweaponLevel, Car.weaponEquip));
		Assert.True(main.carselect.cars[0].weapons[1].activeSelf);
		Do("tap cancel");
		Assert.False(Car.weaponEquip || main.carselect.cars[0].weapons[1].activeSelf);
		Do("tap saw1");
		Assert.Equal((1001001000 - 4000, 0, true), (main.money, Car.nowweaponLevel, Car.weaponEquip));
	}

	[Fact]
	public void GunIsBoughtUpgradedAndRefitted()
	{
		StoryGarage();
		Do("tap gun", "wait 1", "tap buygun", "tap buygun");
		// Two buygun taps cost 2500 and reach level 1, and the label offers the next level at
		// 2000. After cancel, buygun refits without charging again.
		Assert.Equal((1001001000 - 2500, 1, true), (main.money, Car.nowgunLevel, Car.gunEquip));
		Assert.Equal("$2,000", Text("buygun.next"));
		Do("tap cancel");
		Assert.False(Car.gunEquip || main.carselect.cars[0].gun.activeSelf);
		Do("tap buygun");
		Assert.Equal((1001001000 - 2500, 1, true), (main.money, Car.nowgunLevel, Car.gunEquip));
	}

	[Fact]
	public void NitroIsBoughtUpgradedAndCancelled()
	{
		StoryGarage();
		Do("tap nitro", "wait 1", "tap buynitro", "tap buynitro");
		// Two buynitro taps cost 2200. After cancel, one more tap refits it with boostUnlock still
		// set.
		Assert.Equal((1001001000 - 2200, 1, true), (main.money, Car.nowboostLevel, Car.boostEquip));
		Do("tap cancel");
		Assert.False(Car.boostEquip || main.carselect.cars[0].boost.activeSelf);
		Do("tap buynitro");
		Assert.True(Car.boostEquip && Car.boostUnlock);
	}

	[Fact]
	public void ChampionshipGarageKeepsEachLevelsPotAndUpgrades()
	{
		ChampionshipGarage(1);
		// Championship level 1 fixes the car to mini with its own 3000 pot, and it hides car
		// browsing and the shop.
		Assert.Equal(("mini", "$3,000"), (Car.carName, Text("money")));
		Assert.False(Shows("right") || Shows("left") || Shows("shop"));
		Do("tap engine", "wait 1", "tap v8", "tap ok", "wait 1", "tap map", "wait 1");
		Restart();
		ChampionshipGarage(1);
		// v8 took 2000 of the 3000, and both the 1000 left and level 1 survive the restart. Level
		// 2 brings the tank with a separate 4000 and no engine upgrade.
		Assert.Equal((1000, 1), (main.money, Car.nowengineLevel));
		Do("tap map", "wait 1", "tap level2", "tap garage", "wait 1");
		Assert.Equal(("tank", 4000, 0), (Car.carName, main.money, Car.nowengineLevel));
	}

	[Fact]
	public void RaceWaitsForGasThenDrivesWithItsGauges()
	{
		StoryGarage();
		Do("tap go", "wait 2");
		Assert.Equal(GameRunCtrl.howtoplay, main.gameRunctrl.gameState);
		Assert.Equal("Attack 1", main.gameRunctrl.gameRunUi.infoText.Text);
		Do("tap gotit", "wait 2");
		CarCtrl car = main.gameRunctrl.car;
		// The car still sits at x 0 two seconds after gotit; it moves only once Drive gives gas.
		Assert.Equal(0f, car.transform.position.x);
		Drive(2);
		Assert.True(car.transform.position.x > 40 && car.fuel < 30);
		// The label is fuel times 1.2 to two decimals: fuel 25 reads 30.00L.
		Assert.Equal((car.fuel * 1.2f).ToString("0.00") + "L", Text("fuel"));
		Assert.NotEqual(0f, main.gameRunctrl.gameRunUi.carpoint.localPosition.x);
		Do("tap menu", "wait 1", "tap retryButton", "wait 2");
		// Retry from the pause menu reopens in the ready state, not howtoplay.
		Assert.Equal(GameRunCtrl.ready, main.gameRunctrl.gameState);
	}

	[Fact]
	public void PauseMenuResumesRetriesOrLeaves()
	{
		StoryGarage();
		StartRace();
		Do("tap menu", "wait 1");
		Assert.Equal(0f, Time.timeScale);
		Assert.True(Shows("backButton") && Shows("GarageButton") && Shows("retryButton"));
		Do("tap backButton", "wait 1");
		Assert.Equal(1f, Time.timeScale);
		Assert.False(Shows("backButton"));
		Do("tap menu", "wait 1", "tap GarageButton", "wait 1");
		Assert.Equal("carselect", Scene);
	}

	[Fact]
	public void RunOutOfSpeedPaysTheAttemptInStoryAndLosesInChampionship()
	{
		StoryGarage();
		StartRace();
		Drive(2);
		Do("wait 9");
		float distance = main.gameRunctrl.gameRunUi.distan;
		// Pay is distance × 2000 / 4 plus monsterKill, truncated. For example, distance 0.5 with 3
		// kills gives 250 + 3 = 253, and the same distance must be stored as the level's best.
		int pay = (int)(distance * 2000 / 4f + main.gameRunctrl.monsterKill);
		Assert.Equal(1001001000 + pay, main.money);
		Assert.Equal(distance, ES2.Load<float>("story.txt?tag=level1maxdistance"));
		Do("tap ok", "wait 1");
		Assert.Equal("carselect", Scene);
		Do("tap map", "wait 1", "tap menu", "wait 1");
		ChampionshipGarage(1);
		StartRace();
		Drive(2);
		Do("wait 9");
		// In championship the same stalled run offers retry and back instead of a payout.
		Assert.True(Shows("retry") && Shows("back"));
		Do("tap retry", "wait 1");
		Assert.Equal("level1", Scene);
	}

	[Fact]
	public void StoryFinishPaysAndTheLastLevelEndsTheStory()
	{
		// Seeding level 7 with 100 money starts level8. The win must pay more than 100 + 16000 / 4
		// = 4100, and the last level leads through missoncomplete back to gamestart.
		SeedStory(7, 100);
		Restart();
		StoryGarage();
		Do("tap go", "wait 2");
		Assert.Equal("level8", Scene);
		Drive(20);
		Do("wait 6");
		Assert.Equal(GameRunCtrl.win, main.gameRunctrl.gameState);
		Assert.True(main.money > 100 + 16000 / 4);
		Do("tap ok", "wait 1");
		Assert.Equal(("missoncomplete", 8), (Scene, main.nowLevel));
		Do("wait 9");
		Assert.Equal("gamestart", Scene);
	}

	[Fact]
	public void ChampionshipFinishKeepsTheBetterTime()
	{
		ChampionshipGarage(1);
		StartRace();
		Drive(10);
		Do("wait 6");
		float first = ES2.Load<float>("cp.txt?tag=cptime0");
		Assert.StartsWith("Old Record:not set", Text("record"));
		Do("tap retry", "wait 2", "hold gas", "wait 2", "release gas", "wait 0.5");
		Drive(10);
		Do("wait 6");
		// This run adds a gas hold and release before Drive. The stored best must stay the first
		// time, show as the old record, and leave no newrecord text.
		Assert.Equal(first, ES2.Load<float>("cp.txt?tag=cptime0"));
		Assert.StartsWith("Old Record:" + Main.ReturnTime(first), Text("record"));
		Assert.Null(Text("newrecord"));
	}

	[Fact]
	public void EndlessRoadGrowsChangesSectionAndPaysByDistance()
	{
		Do("tap endless", "wait 1");
		StartRace();
		RunnerCtrl runner = GameObject.Find("RunnerCtrl").GetComponent<RunnerCtrl>();
		int verts = runner.path.pathVerts.Count;
		Do("hold gas", "wait 15");
		// Holding gas must append vertices to the runner's path as the car advances.
		Assert.True(runner.path.pathVerts.Count > verts);
		Assert.StartsWith("Distance:", Text("distance"));
		Do("wait 20");
		Assert.Contains("sound: changeroad", log);
		Assert.Contains("sound: eat", log);
		Assert.NotEqual(new Color(), Camera.main.backgroundColor);
		// No endless item may remain more than 100 units behind the car.
		Assert.DoesNotContain(UnityEngine.Object.FindObjectsOfType(typeof(EndLessItem1)), i => ((Component)i).transform.position.x < main.gameRunctrl.car.transform.position.x - 100);
		Do("release gas", "wait 15");
		int d = ES2.Load<int>("endless.txt?tag=maxdistance");
		// Pay is 1 per unit up to 300, 2 per unit from 300 to 900 and 3 per unit beyond. For d =
		// 1000 that is 300 + 1200 + 300 = 1800.
		Assert.Equal(1001001000 + System.Math.Min(d, 300) + 2 * System.Math.Clamp(d - 300, 0, 600) + 3 * System.Math.Max(d - 900, 0), main.money);
	}

	[Fact]
	public void WeaponsKillZombiesAndKillsArePaid()
	{
		StoryGarage();
		Do("tap gun", "wait 1", "tap buygun", "tap ok", "wait 1");
		StartRace();
		CarCtrl car = main.gameRunctrl.car;
		// A bought gun starts the race with 20 shots, and firing must use some of them.
		Assert.Equal(20, car.gunNumber);
		Do("hold gas", "wait 3");
		Assert.True(car.gunNumber < 20);
		Assert.Contains("sound: shot", log);
		Assert.True(main.gameRunctrl.monsterKill > 0);
		Do("wait 8", "release gas", "wait 6");
		Assert.Contains("Monsters Kill:$2", Text("pay"));
	}

	[Fact]
	public void BonusRunCollectsCoinsAndPaysThem()
	{
		SeedStory(1, 100);
		Restart();
		StoryGarage();
		StartRace();
		Drive(10);
		Do("wait 6", "tap ok", "wait 1", "wait 5", "tap garage", "wait 2");
		// After a win from the seeded level 1, the garage tap opens minigame1 instead of the car
		// select. The bonus label and the balance after ok both use game.money.
		Assert.Equal("minigame1", Scene);
		Assert.True(Shows("gotit"));
		Do("tap gotit", "tilt 0.5", "wait 3", "tilt -0.5", "wait 25");
		MiniGameCtrl game = main.miniGame;
		Assert.True(game.money > 0);
		Assert.Equal("Bonus:$" + Main.ReturnMoneytxt(game.money), Text("bonus"));
		int before = main.money;
		Do("tap ok", "wait 1");
		Assert.Equal(("carselect", before + game.money), (Scene, main.money));
		Do("tap map", "wait 1", "wait 1", "tap garage", "wait 1");
		// A second garage visit goes to carselect, not back into the bonus run.
		Assert.Equal("carselect", Scene);
	}

	[Fact]
	public void AnAdIsAskedForOnEveryThirdCall()
	{
		Do("tap endless", "wait 1");
		main.showads();
		main.showads();
		// Two calls request no ad; the third requests exactly one.
		Assert.DoesNotContain("ad: interstitial requested", log);
		main.showads();
		Assert.Single(log, "ad: interstitial requested");
		Do("tap map", "wait 1", "tap story", "wait 1");
		Assert.Null(GameObject.Find("ad"));
	}

	[Fact]
	public void RaceScenePropsAreScatteredStreamedAndAttached()
	{
		StoryGarage();
		StartRace();
		BgItemsCtrl items = Find<BgItemsCtrl>();
		// The background set uses three distinct entries. Three break boxes wait in breakBoxlist
		// until gas moves the car; then the list empties and a box object appears.
		Assert.Equal(3, items.useList.Distinct().Count());
		GameRunCtrl run = main.gameRunctrl;
		Assert.Equal(3, run.breakBoxlist.Count);
		Assert.Null(GameObject.Find("box"));
		Do("hold gas", "wait 3");
		Assert.NotNull(GameObject.Find("box"));
		Assert.Empty(run.breakBoxlist);
		Do("release gas");
		Rigidbody2D body = run.car.rigidbody2D;
		body.velocity = new Vector2(0, -40);
		Ground(new GameObject("ground"), run.car.transform.position + new Vector3(0, -4, 0));
		Do("wait 0.2");
		// Falling at -40 onto ground placed four units below must log hitroad within 0.2 s.
		Assert.Contains("sound: hitroad", log);
		run.car.wheels[0].transform.Rotate(0, 0, 30);
		Do("wait 0.1");
		// The hubcap must copy its wheel's rotation, and the spring's x scale must be 0.3 to three
		// decimals.
		Assert.Equal(run.car.wheels[0].transform.localRotation, GameObject.Find("hubcap").transform.localRotation);
		Assert.Equal(0.3f, GameObject.Find("spring").transform.localScale.x, 3);
		List<Vector2> dune = Find<dao>().t.pathVerts;
		// The first and third path vertices must mirror each other across x = 0.
		Assert.Equal(0, dune[0].x + dune[2].x);
		Assert.Equal("bg", GameObject.Find("sky").renderer.sortingLayerName);
	}

	/// <summary>
	/// Places a 100 × 2 box collider at the given point so the falling car has something to hit.
	/// </summary>
	static void Ground(GameObject ground, Vector3 at)
	{
		ground.transform.position = at;
		ground.AddComponent<BoxCollider2D>().size = new Vector2(100, 2);
	}
}
