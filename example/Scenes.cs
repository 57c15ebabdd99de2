/*
 * Builds the game's scenes and prefabs in code and hands the builders to Engine by name. Register
 * pairs each scene key with a method that creates that scene's objects, and each prefab key with a
 * factory. The builders share small helpers, with Add and Obj at the bottom, that make a named
 * child at a local position and attach a component. The builders then assign those objects to the
 * fields that the game's controllers read. Runner, BonusRun and the rocket car look prefabs up
 * through Engine.Prefab by the same keys Register gives them, so renaming a key means changing
 * both places.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The engine's part: builds in code the scenes and prefabs a Unity project would hold, as plain
/// objects with the game's scripts and their fields wired. Art is a blank placeholder.
/// </summary>
public static class Scenes
{
	/// <summary>
	/// One display name per map level, indexed 0 to 7 like the level argument of Race. Map gives
	/// MapCtrl its own copy of this array.
	/// </summary>
	public static readonly string[] LevelNames = { "Level 1 - Desert Road", "Level 2 - Old Farm", "Level 3 - Ghost Town", "Level 4 - Canyon", "Level 5 - Rail Yard", "Level 6 - Harbour", "Level 7 - Downtown", "Level 8 - City Gate" };

	public static void Register()
	{
		Engine.RegisterScene("gamestart", GameStart);
		Engine.RegisterScene("map", Map);
		// The story and endless garages build the same layout. AttackMenu sends each mode back to
		// its own key.
		Engine.RegisterScene("carselect", Garage);
		Engine.RegisterScene("carselectendless", Garage);
		Engine.RegisterScene("shop", ShopScene);
		for (int i = 0; i < 8; i++)
		{
			// This is a fresh copy for each pass. A for-loop variable is shared by all passes, so
			// capturing i itself would leave every lambda seeing 8 after the loop, and each would
			// build Race(8). As written, keys level1 to level8 call Race(0) to Race(7).
			int level = i;
			Engine.RegisterScene("level" + (i + 1), () => Race(level));
		}
		// Race treats any negative level as the endless road.
		Engine.RegisterScene("endless", () => Race(-1));
		// minigame1, minigame2 and minigame3 all build the same BonusRun layout.
		for (int i = 1; i <= 3; i++) Engine.RegisterScene("minigame" + i, BonusRun);
		Engine.RegisterScene("missoncomplete", MissionComplete);

		Engine.RegisterPrefab("Main", MainPrefab);
		Engine.RegisterPrefab("changepage", ChangePage);
		Engine.RegisterPrefab("needcash", NeedCash);
		Engine.RegisterPrefab("offerone", () => new GameObject("offerone"));
		Engine.RegisterPrefab("housead", () => new GameObject("housead"));
		// Both car prefabs come from Car. The flag alone chooses the rocket gun and two-flame
		// nitro over the plain gun and three-flame nitro.
		Engine.RegisterPrefab("Car/mini/mini", () => Car("mini", false));
		Engine.RegisterPrefab("Car/tank/tank", () => Car("tank", true));
		Engine.RegisterPrefab("rocket", Rocket);
		// The zombie prefab is built for the endless road, so it carries EndLessItemDestroyCtrl;
		// the zombies Race places in story levels do not. The factory returns the GameObject, not
		// the Zombie component.
		Engine.RegisterPrefab("zombie", () => Zombie(null, 0, 0, true).gameObject);
		Engine.RegisterPrefab("endless/boost", () => Pickup("boost", "nos"));
		Engine.RegisterPrefab("endless/fuel", () => Pickup("fuel", "fuel"));
		Engine.RegisterPrefab("endless/cone", () => Pickup("cone", "cone"));
		// The tunnel is an empty object whose only script is EndLessItemDestroyCtrl.
		Engine.RegisterPrefab("endless/tunnel", () => Obj(null, "tunnel").AddComponent<EndLessItemDestroyCtrl>().gameObject);
		// The two road sections differ only in name and in the sky colour that their CameraColor
		// gives the camera.
		Engine.RegisterPrefab("endless/road1", () => Road("road1", new Color(0.4f, 0.6f, 0.9f, 1)));
		Engine.RegisterPrefab("endless/road2", () => Road("road2", new Color(0.9f, 0.5f, 0.3f, 1)));
		// Both bonus-run pickups are 3 by 3 triggers.
		Engine.RegisterPrefab("minigame/money", () => Trigger(Add<MiniGameMoney>(null, "Money").gameObject, 3, 3));
		Engine.RegisterPrefab("minigame/doll", () => Trigger(Add<tk2dSprite>(null, "doll").gameObject, 3, 3));
	}

	// The one helper most of the wiring goes through: a named child object holding a component.
	static T Add<T>(Transform parent, string name, float x = 0, float y = 0) where T : Component
	{
		GameObject go = Obj(parent, name, x, y);
		// Every GameObject already has a Transform, so the existing one is returned instead of
		// adding a second one. This lets Add<Transform> make empty grouping objects.
		return typeof(T) == typeof(Transform) ? (T)(Component)go.transform : go.AddComponent<T>();
	}

	static GameObject Obj(Transform parent, string name, float x = 0, float y = 0)
	{
		GameObject go = new GameObject(name);
		// The parent must be set before the local values. Assigning transform.parent keeps the
		// world position and scale, which changes the local ones, so the next two lines put the
		// child exactly at (x, y) and at unit scale relative to its parent. With a null parent,
		// local and world are the same.
		go.transform.parent = parent;
		go.transform.localScale = Vector3.one;
		go.transform.localPosition = new Vector3(x, y, 0);
		return go;
	}

	static tk2dButton Button(Transform parent, string name, float x, float y)
	{
		tk2dButton button = Add<tk2dButton>(parent, name, x, y);
		// The sprite sits on the button's own object; Hud later reads the menu button's tk2dSprite
		// from it.
		button.gameObject.AddComponent<tk2dSprite>();
		return button;
	}

	static EasyFontTextMesh Text(Transform parent, string name, float x, float y, string text = "")
	{
		EasyFontTextMesh mesh = Add<EasyFontTextMesh>(parent, name, x, y);
		mesh.Text = text;
		return mesh;
	}

	static GameObject Trigger(GameObject go, float width, float height, bool trigger = true)
	{
		BoxCollider2D box = go.AddComponent<BoxCollider2D>();
		box.size = new Vector2(width, height);
		// The collider is a trigger unless the caller passes false. Car does this for its body,
		// wheels and saws so they collide solidly.
		box.isTrigger = trigger;
		return go;
	}

	static Camera MainCamera(float x, float y)
	{
		Camera camera = Add<Camera>(null, "Main Camera", x, y);
		// The tag lets Camera.main find this camera, which CameraColor.ChangeColor relies on. Each
		// scene tags only this camera; BonusRun's UI Camera stays untagged.
		camera.gameObject.tag = "MainCamera";
		// Add left the camera at z 0. Moving it to z -10 puts the scene at z 0 in front of it. An
		// orthographic size of 12 is half the view height, so 24 units show from top to bottom.
		camera.transform.position = new Vector3(x, y, -10);
		camera.orthographicSize = 12;
		return camera;
	}

	// A panel parked above the screen, where the menus slide in from.
	static Transform Panel(Transform parent, string name)
	{
		// At y 25 a panel sits beyond the 12-unit half height of a camera at the origin. Hud uses
		// the same offset, and AttackMenu.Show resets to it before sliding to 0.
		Transform panel = Add<Transform>(parent, name, 0, 25);
		return panel;
	}

	static tk2dSprite[] Sprites(Transform parent, string name, int count, float x, float y)
	{
		tk2dSprite[] sprites = new tk2dSprite[count];
		// Sprites are named name1 to nameN and placed one unit apart. For example, Sprites(t,
		// "wheel", 2, -2, -3) gives wheel1 at (-2, -3) and wheel2 at (-1, -3).
		for (int i = 0; i < count; i++) sprites[i] = Add<tk2dSprite>(parent, name + (i + 1), x + i, y);
		return sprites;
	}

	// ---- data: the cars, as the garage scene holds them ----

	static CarData Mini()
	{
		// Each call returns a new CarData. The level arrays are indexed by the now*Level fields:
		// CarCtrl.FixData reads engineLevelData[nowengineLevel], gearboxLevelData and
		// wheelLevelData the same way, so each level must stay below its array's length. Fuel is
		// firstgas + addgas × level, giving 30, then 35 at gas level 1. Push is engine × grip,
		// from 50 × 1 = 50 at level 0 to 80 × 1.4 = 112 at the top. The car starts unlocked, so
		// CarSelectSprite.Init removes its lock.
		return new CarData
		{
			carName = "mini", id = 0, money = 0, isUnlock = true,
			engineLevelUnlock = new[] { true, false, false }, engineLevelData = new[] { 50f, 65f, 80f },
			engineLevelMoney = new[] { 0, 2000, 6000 }, engineLevelName = new[] { "V6", "V8", "V12" },
			gearboxLevelUnlock = new[] { true }, gearboxLevelData = new[] { 40f }, gearboxLevelMoney = new[] { 0 }, gearboxLevelName = new[] { "Gearbox" },
			wheelLevelUnlock = new[] { true, false, false }, wheelLevelData = new[] { 1f, 1.2f, 1.4f },
			wheelLevelMoney = new[] { 0, 1500, 4000 }, wheelLevelName = new[] { "Road", "Sport", "Monster" },
			weaponUnlock = new[] { false, false }, weaponLevelMoney = new[] { 1000, 3000 }, weaponLevelName = new[] { "Saw", "Big Saw" },
			gunLevelMoney = new[] { 1500, 1000, 2000 }, gunName = "Gun", addGun = 10, firstGun = 20,
			boostLevelMoney = new[] { 1200, 1000, 2000 }, boostName = "Nitro", addTime = 1, firstTime = 3,
			gasLevelMoney = new[] { 500 }, addgas = 5, firstgas = 30,
		};
	}

	static CarData Tank()
	{
		// The tank starts locked, and CarSelectSprite.Init passes its money of 50000 to CarLock as
		// the price. With gunEquip set, StupCar shows its gun from the start, with 5 + 2 rounds
		// per gun level. Its gearbox of 35 caps speed below the mini's 40 unless nitro is burning.
		return new CarData
		{
			carName = "tank", id = 1, money = 50000, isUnlock = false,
			engineLevelUnlock = new[] { true, false, false }, engineLevelData = new[] { 60f, 75f, 90f },
			engineLevelMoney = new[] { 0, 4000, 9000 }, engineLevelName = new[] { "Diesel", "Turbo", "Jet" },
			gearboxLevelUnlock = new[] { true }, gearboxLevelData = new[] { 35f }, gearboxLevelMoney = new[] { 0 }, gearboxLevelName = new[] { "Gearbox" },
			wheelLevelUnlock = new[] { true, false, false }, wheelLevelData = new[] { 1f, 1.2f, 1.4f },
			wheelLevelMoney = new[] { 0, 2500, 6000 }, wheelLevelName = new[] { "Tracks", "Heavy", "Spiked" },
			weaponUnlock = new[] { false, false }, weaponLevelMoney = new[] { 2000, 5000 }, weaponLevelName = new[] { "Plough", "Big Plough" },
			gunEquip = true, gunUnlock = true, gunLevelMoney = new[] { 0, 2000, 4000 }, gunName = "Rockets", addGun = 2, firstGun = 5,
			boostLevelMoney = new[] { 2000, 1500, 3000 }, boostName = "Jet Nitro", addTime = 1, firstTime = 4,
			gasLevelMoney = new[] { 800 }, addgas = 5, firstgas = 40,
		};
	}

	// ---- scenes ----

	static void GameStart()
	{
		MainCamera(0, 0);
		Text(null, "title", 0, 9, "Main Menu");
		GameStartUI menu = Add<GameStartUI>(null, "GameStartUI");
		// The three mode buttons are 12 units apart, centred on the menu.
		menu.storyButton = Button(menu.transform, "story", -12, 0);
		menu.championshipButton = Button(menu.transform, "championship", 0, 0);
		menu.endlessButton = Button(menu.transform, "endless", 12, 0);
		OptionMenu options = Add<OptionMenu>(null, "OptionMenu", 0, -7);
		options.soundButton = Button(options.transform, "sound", -8, 0);
		options.musicBitton = Button(options.transform, "music", 8, 0);
		// Each label is a child of its button at (0, 0), so it sits on the button.
		options.soundtxt = Text(options.soundButton.transform, "soundtxt", 0, 0);
		options.musictxt = Text(options.musicBitton.transform, "musictxt", 0, 0);
		Ad(null, -15, -10);
	}

	static void Ad(Transform parent, float x, float y)
	{
		Text(parent, "ad", x, y, "[ad]").gameObject.AddComponent<noads>();
	}

	static void Map()
	{
		MainCamera(0, 0);
		MapCtrl map = Add<MapCtrl>(null, "MapCtrl");
		Transform m = map.transform;
		map.levelNameText = Text(m, "levelname", 0, 10);
		map.attackText = Text(m, "attack", -14, 10);
		map.lan = Add<Transform>(m, "lan");
		map.levelview = Add<tk2dSprite>(m, "levelview", 14, 7);
		map.levelcarview = Add<tk2dSprite>(m, "levelcarview", 14, 4);
		map.magichole = Add<tk2dSprite>(m, "hole", 0, 0);
		// Clone makes a separate array, so MapCtrl's changes to its names never reach LevelNames.
		map.levelName = (string[])LevelNames.Clone();
		map.seal = new tk2dSprite[8];
		for (int i = 0; i < 8; i++)
		{
			// The path markers run from x -17.5 for level 0 to 17.5 for level 7 in steps of 5,
			// alternating between y -4 and y 2.
			float x = -17.5f + i * 5, y = i % 2 == 0 ? -4 : 2;
			LineData line = Add<LineData>(m, "path" + (i + 1), x, y);
			line.level = i;
			line.button = Button(line.transform, "level" + (i + 1), 0, 0);
			line.point = new Transform[3];
			// Each path gets three points, at local x -3, -2 and -1.
			for (int p = 0; p < 3; p++) line.point[p] = Add<Transform>(line.transform, "point", p - 3, 0);
			map.levels.Add(line);
			// The seal array has 8 slots to match this loop. Each seal sits 2 units above its path
			// marker.
			map.seal[i] = Add<tk2dSprite>(line.transform, "seal", 0, 2);
		}
		map.menuButton = Button(m, "menu", -16.5f, -10.2f);
		map.gerageButton = Button(m, "garage", 15.8f, -10.2f);
		Ad(null, -15, -10);
	}

	static void Garage()
	{
		MainCamera(0, 0);
		CarSelectCtrl garage = Add<CarSelectCtrl>(null, "CarSelectCtrl");
		// The same Transform goes into mainView and into v, which parents the garage's controls.
		Transform v = garage.mainView = Add<Transform>(null, "mainView");
		tk2dSpriteCollectionData parts = Add<tk2dSpriteCollectionData>(null, "parts");
		garage.carsTransform = Add<Transform>(v, "cars", 0, 3);
		// The cars sit 40 units apart inside carsTransform. Mini is at index 0 with id 0 and Tank
		// at index 1 with id 1.
		garage.cars = new[] { CarSprite(garage.carsTransform, Mini(), 0, parts), CarSprite(garage.carsTransform, Tank(), 40, parts) };
		garage.rightButton = Button(v, "right", 16, 3);
		garage.leftButton = Button(v, "left", -16, 3);
		garage.mapButton = Button(v, "map", -17, 10);
		garage.shopButton = Button(v, "shop", 17, 10);
		garage.goButton = Button(v, "go", 17, -10);
		garage.moneyText = Text(v, "money", 0, 10);
		// There is one entry per level in each list. The car ids alternate between Mini's 0 and
		// Tank's 1.
		garage.championcaridlist = new[] { 0, 1, 0, 1, 0, 1, 0, 1 };
		garage.championmoneylise = new[] { 3000, 4000, 5000, 6000, 7000, 8000, 9000, 10000 };

		// Tiles run from x -16 to 16 in steps of 8. The pips count is the number of level marks a
		// tile and its cards show: three for each tile except the saw's two. The gun and nitro
		// boards hold a single card but still get three pips.
		EngineUpLevelSprite engine = Tile<EngineUpLevelSprite>(v, garage, "engine", -16, parts, 3, "v6", "v8", "v12");
		WheelUpLevelSprite wheels = Tile<WheelUpLevelSprite>(v, garage, "wheels", -8, parts, 3, "wheel1", "wheel2", "wheel3");
		SawUpLevelSprite saw = Tile<SawUpLevelSprite>(v, garage, "saw", 0, parts, 2, "saw1", "saw2");
		// Only the saw tile is also given the parts collection as its data.
		saw.data = parts;
		GunUpLevelSprite gun = Tile<GunUpLevelSprite>(v, garage, "gun", 8, parts, 3, "buygun");
		NosUpLevelSprite nos = Tile<NosUpLevelSprite>(v, garage, "nitro", 16, parts, 3, "buynitro");
		// This order is the order CarSelectCtrl sees the tiles in.
		garage.upList = new UpLevelSpriteCtrl[] { engine, wheels, saw, gun, nos };
	}

	static CarSelectSprite CarSprite(Transform row, CarData data, float x, tk2dSpriteCollectionData parts)
	{
		CarSelectSprite car = Add<CarSelectSprite>(row, data.carName, x, 0);
		Transform t = car.transform;
		car.cardata = data;
		Text(t, "carname", 0, 5, data.carName);
		// The car's two wheels use the shared parts collection, so they can switch to the wheel
		// sprites named on the tile's cards.
		car.wheels = Sprites(t, "wheel", 2, -2, -3);
		foreach (tk2dSprite wheel in car.wheels) wheel.Collection = parts;
		car.gun = Obj(t, "gun", 0, 3);
		car.boost = Obj(t, "nitro", -4, 0);
		// Both saws share one spot; CarSelectSprite.SetWeapon shows only the one whose index
		// matches the level, or none for -1.
		car.weapons = new[] { Obj(t, "saw1", 4, 0), Obj(t, "saw2", 4, 0) };
		car.carLock = Add<CarLock>(t, "buy", 0, -5);
		// The lock takes its clicks on its own object, and its price text is a child of it.
		car.carLock.gameObject.AddComponent<tk2dButton>();
		car.carLock.cost = Text(car.carLock.transform, "price", 0, 0);
		return car;
	}

	// An upgrade tile of the garage and the board it opens, one card per name.
	static T Tile<T>(Transform view, CarSelectCtrl garage, string name, float x, tk2dSpriteCollectionData parts, int pips, params string[] cards) where T : UpLevelSpriteCtrl
	{
		T tile = Add<T>(view, name, x, -7);
		tile.gameObject.AddComponent<tk2dButton>();
		tile.bg = tile.gameObject.AddComponent<tk2dSlicedSprite>();
		tile.image = Add<tk2dSprite>(tile.transform, "image", 0, 1);
		tile.image.Collection = parts;
		tile.moneyText = Text(tile.transform, name + "price", 0, -2);
		tile.levels = Sprites(tile.transform, "pip", pips, -1, -3);
		// The board is made at the scene root, not under the tile, so moving the tile leaves the
		// board where it is.
		ModuleBroad board = Add<ModuleBroad>(null, name + "board");
		board.board = board.transform;
		board.blackBg = Add<tk2dSlicedSprite>(board.transform, "blackBg");
		board.okButton = Button(board.transform, "ok", 0, -11);
		board.list = new CarModule[cards.Length];
		// Cards are centred 12 units apart. With three cards, (i - 1) × 12 gives -12, 0 and 12;
		// with two, (i - 0.5) × 12 gives -6 and 6; a single card sits at 0.
		for (int i = 0; i < cards.Length; i++) board.list[i] = Card(board.transform, cards[i], (i - (cards.Length - 1) / 2f) * 12, pips);
		// Reflection reaches these fields because UpLevelSpriteCtrl does not expose them. Each T
		// must have public instance fields named exactly broad and selectpage. Otherwise GetField
		// returns null and SetValue throws a NullReferenceException.
		typeof(T).GetField("broad").SetValue(tile, board);
		typeof(T).GetField("selectpage").SetValue(tile, garage);
		return tile;
	}

	static CarModule Card(Transform board, string name, float x, int pips)
	{
		CarModule card = Add<CarModule>(board, name, x, 0);
		Transform t = card.transform;
		card.gameObject.AddComponent<tk2dButton>();
		card.bg = card.gameObject.AddComponent<tk2dSlicedSprite>();
		card.outline = Add<tk2dSlicedSprite>(t, "outline");
		card.title = Add<tk2dSlicedSprite>(t, "titlebar", 0, 6);
		card.titleText = Text(t, name + ".title", 0, 6);
		card.image = Add<tk2dSprite>(t, "image", 0, 2);
		card.imageShadow = Add<tk2dSprite>(t, "shadow", 0.2f, 1.8f);
		card.infoText = Text(t, name + ".name", 0, -2);
		card.lockMoneyText = Text(t, name + ".price", 0, -4);
		card.suo = Add<tk2dSprite>(t, "lock", 0, 2);
		// The next price and the pips are children of uptran, so moving or hiding uptran carries
		// them along.
		card.uptran = Add<Transform>(t, "upgrade", 0, -6);
		card.needMoneyText = Text(card.uptran, name + ".next", 0, 0);
		card.levels = Sprites(card.uptran, "pip", pips, -1, 1);
		card.cancelButton = Button(t, "cancel", 0, -9);
		return card;
	}

	static void ShopScene()
	{
		MainCamera(0, 0);
		Shop shop = Add<Shop>(null, "Shop");
		Text(shop.transform, "title", 0, 5, "Shop: nothing for sale yet");
		shop.backButton = Button(shop.transform, "back", -17, 10);
	}

	static void MissionComplete()
	{
		MainCamera(0, 0);
		EndMovie movie = Add<EndMovie>(null, "EndMovie");
		Text(movie.transform, "title", 0, 5, "Mission complete! The city is safe.");
	}

	// A story or championship level (0 to 7), or the endless road (-1).
	static void Race(int level)
	{
		bool endless = level < 0;
		Camera camera = MainCamera(0, 0);
		CameraFollow follow = camera.gameObject.AddComponent<CameraFollow>();
		follow.tkcamera = camera.gameObject.AddComponent<tk2dCamera>();
		// setCamera and CameraFollow share the one tk2dCamera added above.
		camera.gameObject.AddComponent<setCamera>().ca = follow.tkcamera;

		// Story length grows by 60 per level: 300 for level 0 and 720 for level 7. The endless
		// road starts at x 185 and ends far away, at 100185.
		float startX = endless ? 185 : 0, length = endless ? 100000 : 300 + 60 * level;
		GameRunCtrl run = Add<GameRunCtrl>(null, "GameRunCtrl");
		run.carCamera = follow;
		run.start = Add<Transform>(null, "start", startX, 0);
		run.end = Add<Transform>(null, "end", startX + length, 0);
		// This gives 2000 for level 0 and 16000 for level 7. AttackMenu pays distance ×
		// distanMoney / 4 plus kills, so a 300-unit run on level 0 pays 150000 plus kills. For
		// endless this is 0, and the pay comes from RunnerCtrl.ReturnMoney instead.
		run.distanMoney = 2000 * (level + 1);
		run.breakBoxLimite = 3;
		// Four pieces sit 1 unit apart, starting 40 units past the start.
		for (int i = 0; i < 4; i++) run.breakBoxlist.Add(Obj(null, "piece", startX + 40 + i, -1));
		// The HUD is a child of the camera, so it moves with it. It has to be built before Runner,
		// which reads the HUD's GameRunUI.attackMenu.
		run.gameRunUi = Hud(camera.transform, endless);

		if (endless)
		{
			Runner(run.gameRunUi.transform, startX);
		}
		else
		{
			// The finish trigger is 2 wide and 40 high, at the far end of the level.
			Trigger(Add<TargetBuilDing>(null, "finish", startX + length, 0).gameObject, 2, 40);
			// Zombie count is 2 + level / 2 in integer division: 2 for levels 0 and 1, up to 5 for
			// levels 6 and 7. They are spread from 100 past the start. On level 0 they land at 100
			// and 170, and on level 7 at 100 to 548 in steps of 112, all before the finish.
			for (int i = 0; i < 2 + level / 2; i++) Zombie(null, startX + 100 + i * (length - 160) / (2 + level / 2), 0, false);
			// Two objects tagged Box sit at 120 and 220 past the start.
			for (int i = 0; i < 2; i++) Obj(null, "box", startX + 120 + i * 100, 0).tag = "Box";
		}

		BgItemsCtrl items = Add<BgItemsCtrl>(null, "bgitems", startX, 10);
		items.itemList = Sprites(items.transform, "tree", 3, 0, 0);
		// Five spawn spots sit 25 units apart, at 0 to 100 from the group's origin.
		for (int i = 0; i < 5; i++) items.positionList.Add(Add<Transform>(items.transform, "spot", i * 25, 0));
		items.itemRangeMin = 1;
		items.itemRangeMax = 4;
		items.minSize = 0.5f;
		items.maxSize = 1.5f;
		Add<SetLayer>(null, "sky").gameObject.AddComponent<Renderer>();
		Ferr2D_Path dune = Add<Ferr2D_Path>(null, "dune", startX, -8);
		// The dune's vertices are local to the dune object, which sits 8 below the start.
		dune.pathVerts.AddRange(new[] { new Vector2(0, 0), new Vector2(30, 6), new Vector2(60, 0) });
		Add<dao>(null, "desert").t = dune;
	}

	static GameRunUI Hud(Transform camera, bool endless)
	{
		GameRunUI ui = Add<GameRunUI>(camera, "GameRunUI");
		Transform h = ui.transform;
		ui.boostButton = Button(h, "nitro", 11, -9);
		ui.accelerateButton = Button(h, "gas", 17, -9);
		ui.menuButton = Button(h, "menu", -17, 10);
		ui.menuimage = ui.menuButton.GetComponent<tk2dSprite>();
		ui.fuelTxt = Text(h, "fuel", -11, 10);
		ui.gunnumberText = Text(h, "rounds", -5, 10);
		ui.championtimetxt = Text(h, "time", 3, 10);
		ui.infoText = Text(h, "info", -35, 5);
		ui.boostmask = Add<Transform>(h, "boostmask", 20, -10);
		ui.speedArrow = Add<Transform>(h, "speedArrow", -25, -12);
		ui.boostArrow = Add<Transform>(h, "boostArrow", 20, -10);
		ui.fuelArrow = Add<Transform>(h, "fuelArrow", -15, -12);
		Transform bar = Add<Transform>(h, "progress", -11, 14);
		ui.carpoint = Add<Transform>(bar, "carpoint");
		ui.maxpoint = Add<Transform>(bar, "maxpoint");

		StopMenu stop = Add<StopMenu>(h, "stopmenu", 0, 25);
		stop.backButton = Button(stop.transform, "backButton", -10, 0);
		stop.garageButton = Button(stop.transform, "GarageButton", 0, 0);
		stop.retryButton = Button(stop.transform, "retryButton", 10, 0);
		ui.stopMenu = stop.transform;

		AttackMenu attack = Add<AttackMenu>(h, "attackmenu", 0, 25);
		attack.text = Text(attack.transform, "summary", 0, 4);
		attack.okButton = Button(attack.transform, "ok", 0, -6);
		ui.attackMenu = attack.transform;

		ui.winmenu = Add<WinMenu>(h, "winmenu", 0, 25);
		ui.winmenu.text = Text(ui.winmenu.transform, "pay", 0, 4);
		ui.winmenu.okButton = Button(ui.winmenu.transform, "ok", 0, -6);
		ui.winmenu.picList = Array.ConvertAll(Sprites(ui.winmenu.transform, "level", 8, -4, 10), s => s.transform);

		ui.racecompletemenu = Add<RaceComplete>(h, "racecomplete", 0, 25);
		ui.racecompletemenu.info = Text(ui.racecompletemenu.transform, "record", 0, 4);
		ui.racecompletemenu.newrecord = Text(ui.racecompletemenu.transform, "newrecord", 0, 9, "New record!").transform;
		ui.racecompletemenu.retryButton = Button(ui.racecompletemenu.transform, "retry", -6, -6);
		ui.racecompletemenu.backButton = Button(ui.racecompletemenu.transform, "back", 6, -6);

		ui.losemenu = Add<LoseMenu>(h, "losemenu", 0, 25);
		Text(ui.losemenu.transform, "lost", 0, 4, "You lost!");
		ui.losemenu.retryButton = Button(ui.losemenu.transform, "retry", -6, -6);
		ui.losemenu.backButton = Button(ui.losemenu.transform, "back", 6, -6);

		HowToPlay howto = Add<HowToPlay>(h, "howtoplay", 0, 25);
		Text(howto.transform, "help", 0, 4, "Hold gas to drive, nitro to boost. Reach the finish!");
		howto.okbutton = Button(howto.transform, "gotit", 0, -6);
		return ui;
	}

	static void Runner(Transform hud, float startX)
	{
		RunnerCtrl runner = Add<RunnerCtrl>(null, "RunnerCtrl");
		GameObject road = Road("road", new Color(0.5f, 0.7f, 1, 1));
		// The road's path runs from 0 to 50, so placed here it spans startX - 50 to startX.
		road.transform.position = new Vector3(startX - 50, -2, 0);
		runner.path = road.GetComponent<Ferr2D_Path>();
		runner.terrain = road.GetComponent<Ferr2DT_PathTerrain>();
		// These keys must match the names Register gives the prefabs.
		GameObject zombie = Engine.Prefab("zombie"), cone = Engine.Prefab("endless/cone");
		// Three tiers are keyed by levelDis: 300, 600, and 100000 for the rest of the road. The
		// last tier has no items, only zombies.
		runner.levellist = new[]
		{
			new EndlessItemList { levelDis = 300, leveldismoney = 1, levelitemList = new[] { cone }, monstorList = new[] { zombie } },
			new EndlessItemList { levelDis = 600, leveldismoney = 2, levelitemList = new[] { cone }, monstorList = new[] { zombie } },
			new EndlessItemList { levelDis = 100000, leveldismoney = 3, levelitemList = new GameObject[0], monstorList = new[] { zombie } },
		};
		runner.monstor = new[] { zombie };
		runner.items = new[] { cone };
		runner.roads = new[] { Engine.Prefab("endless/road1") };
		runner.roadsnew = new[] { Engine.Prefab("endless/road2") };
		runner.tunnel = Engine.Prefab("endless/tunnel");
		runner.boost = Engine.Prefab("endless/boost");
		runner.fuel = Engine.Prefab("endless/fuel");
		runner.minX = 20;
		runner.maxX = 40;
		runner.minY = 1;
		runner.maxY = 3;
		runner.upLimit = 5;
		runner.downLimit = -5;
		runner.distxt = Text(hud, "distance", 10, 10);
		// The GetComponent call finds the GameRunUI because Race passes the HUD's own transform as
		// hud. attackMenu was set by Hud.
		runner.distxt2 = Text(hud.GetComponent<GameRunUI>().attackMenu, "best", 0, 0);
		runner.changeEffect = Add<tk2dSlicedSprite>(hud, "fade");
		// A zero scale keeps the fade invisible until it is scaled up.
		runner.changeEffect.transform.localScale = Vector3.zero;
	}

	static GameObject Road(string name, Color sky)
	{
		GameObject road = Obj(null, name);
		Ferr2D_Path path = road.AddComponent<Ferr2D_Path>();
		// Each section's path is 50 units long.
		path.pathVerts.AddRange(new[] { new Vector2(0, 0), new Vector2(50, 0) });
		road.AddComponent<Ferr2DT_PathTerrain>();
		CameraColor color = road.AddComponent<CameraColor>();
		color.color = sky;
		// The section's background sits 20 units above the road.
		color.bg = Obj(road.transform, "bg", 0, 20);
		return road;
	}

	static GameObject Pickup(string name, string item)
	{
		EndLessItem1 pickup = Add<EndLessItem1>(null, name);
		// The itemname values are nos, fuel and cone.
		pickup.itemname = item;
		pickup.gameObject.AddComponent<tk2dSprite>();
		pickup.gameObject.AddComponent<EndLessItemDestroyCtrl>();
		// The pickup triggers are 4 wide and 16 high.
		return Trigger(pickup.gameObject, 4, 16);
	}

	static Zombie Zombie(Transform parent, float x, float y, bool endless)
	{
		// With endless true, the zombie gets EndLessItemDestroyCtrl; the prefab sets this and Race
		// does not.
		Zombie zombie = Add<Zombie>(parent, "zombie", x, y);
		zombie.gameObject.layer = 9;
		zombie.gameObject.AddComponent<Rigidbody2D>().drag = 1;
		zombie.gameObject.AddComponent<tk2dSprite>();
		if (endless) zombie.gameObject.AddComponent<EndLessItemDestroyCtrl>();
		Trigger(zombie.gameObject, 2, 20);
		return zombie;
	}

	static void BonusRun()
	{
		// The run starts far from the menu camera at the origin, which shows the two panels.
		Camera camera = MainCamera(1000, 20);
		// The UI camera is not tagged, and Add left it at z 0, so it is moved to z -10 by hand. It
		// looks at the origin, where the two panels below the run are parked.
		Camera menuCamera = Add<Camera>(null, "UI Camera");
		menuCamera.transform.position = new Vector3(0, 0, -10);
		menuCamera.orthographicSize = 12;
		tk2dSprite shadow = Add<tk2dSprite>(null, "shadow", 1000, 20);
		// The run camera follows the shadow sprite instead of a car.
		camera.gameObject.AddComponent<CameraFollowCar>().target = shadow.transform;
		// MiniGame is a child of the shadow, so its 4 by 4 trigger moves with it.
		MiniGameCtrl game = Add<MiniGameCtrl>(shadow.transform, "MiniGame");
		Trigger(game.gameObject, 4, 4);
		game.howtoplay = Panel(null, "howtoplay");
		Text(game.howtoplay, "help", 0, 4, "Tilt the phone to pick up the cash!");
		game.learnokButton = Button(game.howtoplay, "gotit", 0, -6);
		game.bonus = Panel(null, "bonus");
		game.bonustxt = Text(game.bonus, "bonus", 0, 4);
		game.okButton = Button(game.bonus, "ok", 0, -6);
		game.eatPar = Add<ParticleSystem>(null, "eat");
		game.eatPar.gameObject.AddComponent<Renderer>();
		game.board = Obj(null, "board", 1000, 20);
		// Three backgrounds run at x 1000, 1030 and 1060, level with the run camera.
		for (int i = 0; i < 3; i++) game.bg.Add(Obj(null, "bg", 1000 + i * 30, 20));
		game.pre = Engine.Prefab("minigame/money");
		game.firstpre = Engine.Prefab("minigame/doll");
		game.motoSound = Add<AudioSource>(null, "moto");
		game.shadowscale.AddRange(new[] { 1f, 1.5f });
		game.howmach = 50;
	}

	// ---- prefabs ----

	static GameObject MainPrefab()
	{
		GameObject go = new GameObject("Main");
		// Main and its ShowFPS are on the same object.
		go.AddComponent<Main>().showfps = go.AddComponent<ShowFPS>();
		return go;
	}

	static GameObject ChangePage()
	{
		SceneChange change = Add<SceneChange>(null, "changepage");
		change.gameObject.AddComponent<tk2dSlicedSprite>();
		change.textinfo = Add<tk2dSprite>(change.transform, "loading");
		return change.gameObject;
	}

	static GameObject NeedCash()
	{
		NeedMoreCash popup = Add<NeedMoreCash>(null, "needcash");
		Text(popup.transform, "needcash", 0, 4, "Not enough cash! Visit the shop?");
		popup.yes = Button(popup.transform, "yes", -6, -4);
		popup.no = Button(popup.transform, "no", 6, -4);
		return popup.gameObject;
	}

	static GameObject Car(string name, bool rockets)
	{
		CarCtrl car = Add<CarCtrl>(null, name);
		GameObject go = car.gameObject;
		// The body, both wheels and both saws share layer 8; zombies use layer 9.
		go.layer = 8;
		go.AddComponent<Rigidbody2D>().drag = 1;
		// The body collider is solid, not a trigger, so the car collides physically. CarCtrl
		// pushes this Rigidbody2D.
		Trigger(go, 4, 2, false);
		car.wheels = new GameObject[2];
		for (int i = 0; i < 2; i++)
		{
			// The wheels sit at local x -1.5 and 1.5, one unit below the body. Each has a solid 1
			// by 1 collider and a DecteWheelHitRoad script.
			GameObject wheel = Trigger(Add<tk2dSprite>(car.transform, "wheel", i * 3 - 1.5f, -1).gameObject, 1, 1, false);
			wheel.layer = 8;
			wheel.AddComponent<DecteWheelHitRoad>();
			car.wheels[i] = wheel;
		}
		// The hubcap and the spring both attach to the first wheel only.
		Add<wheel>(car.transform, "hubcap", -1.5f, -1).Target = car.wheels[0].transform;
		Tendon spring = Add<Tendon>(car.transform, "spring", -1.5f, 0);
		spring.obj1 = car.transform;
		spring.obl2 = car.wheels[0].transform;
		spring.anchor1 = new Vector3(-1.5f, 0.5f, 0);
		spring.changeValue = 0.2f;
		car.gunPosition = Add<Transform>(car.transform, "gunPosition", 0, 1.5f);
		car.saws = new GameObject[2];
		for (int i = 0; i < 2; i++)
		{
			SawCtrl saw = Add<SawCtrl>(car.transform, "saw" + (i + 1), 2.5f, 0);
			saw.gameObject.layer = 8;
			saw.blood = Sprites(saw.transform, "blood", 2, 0, 0);
			saw.lineBlood = new[] { Add<RageSpline>(saw.transform, "bloodline") };
			// The saw colliders are 1.5 and 2.5 wide, so the second saw reaches farther.
			Trigger(saw.gameObject, 1.5f + i, 2, false);
			car.saws[i] = saw.gameObject;
			// Both saws start switched off. CarCtrl.StupCar turns on only the saw matching
			// nowweaponLevel, and only when weaponEquip is set.
			saw.gameObject.SetActive(false);
		}
		if (rockets)
		{
			GunCtrl2 gun = Add<GunCtrl2>(car.transform, "rocketgun", 0, 1.5f);
			gun.rocket = Engine.Prefab("rocket");
			gun.loadTran = Add<Transform>(gun.transform, "load");
			// Shifting the centre by half the width puts the 24-unit box from the gun forward, not
			// around it.
			Trigger(gun.gameObject, 24, 12).GetComponent<BoxCollider2D>().center = new Vector2(12, 0);
			car.gun = gun.gameObject;
			NosCtrl2 nos = Add<NosCtrl2>(car.transform, "nitro", -2.5f, 0);
			nos.anitaget = new[] { Add<Transform>(nos.transform, "flame"), Add<Transform>(nos.transform, "flame") };
			car.nos = nos.gameObject;
		}
		else
		{
			GunCtrl gun = Add<GunCtrl>(car.transform, "gun", 0, 1.5f);
			gun.fireSprite = Add<tk2dSprite>(gun.transform, "fire", 1, 0);
			gun.gunSprite = Add<tk2dSprite>(gun.transform, "barrel");
			// The plain gun's 30-wide box is shifted the same way, covering 0 to 30 ahead of the
			// gun.
			Trigger(gun.gameObject, 30, 12).GetComponent<BoxCollider2D>().center = new Vector2(15, 0);
			car.gun = gun.gameObject;
			NosCtrl1 nos = Add<NosCtrl1>(car.transform, "nitro", -2.5f, 0);
			nos.anitaget = new[] { Add<Transform>(nos.transform, "flame"), Add<Transform>(nos.transform, "flame"), Add<Transform>(nos.transform, "flame") };
			nos.par = nos.gameObject.AddComponent<ParticleSystem>();
			car.nos = nos.gameObject;
		}
		// Gun and nitro start off; StupCar switches them on from gunEquip and boostEquip.
		car.gun.SetActive(false);
		car.nos.SetActive(false);
		return go;
	}

	static GameObject Rocket()
	{
		RocketCtrl rocket = Add<RocketCtrl>(null, "rocket");
		rocket.gameObject.AddComponent<Rigidbody2D>();
		rocket.gameObject.AddComponent<tk2dSprite>();
		// The rocket is a 1 by 1 trigger on its own Rigidbody2D.
		return Trigger(rocket.gameObject, 1, 1);
	}
}
