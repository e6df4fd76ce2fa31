using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The scene list, the only scene content: for each scene the root objects and the game scripts
/// they hold, with what a script needs of its scene and can't make itself (inspector fields).
/// Children that scripts only look up are made by the lookup.
/// </summary>
public static class Scenes
{
	public static void Build (string name)
	{
		switch (name) {
		case "sceneLoad":
			Add<Load> ("UI Root/Container/Load");
			break;
		case "sceneMain":
			UiRoot ();
			Add<SoundManager> ("SoundManager");
			Add<MainScene> ("UI Root/Container/MainScene");
			break;
		case "sceneGame":
		case "sceneLow":
			Game ();
			break;
		default:
			throw new ArgumentException ("no scene " + name);
		}
	}

	static void UiRoot ()
	{
		Add<NuiCamera> ("UI Root/Camera");
		Add<MainContainer> ("UI Root/Container");
	}

	static void Game ()
	{
		UiRoot ();
		SoundManager sound = Add<SoundManager> ("SoundManager");
		sound.trSplitCube1 = At ("SplitCube1", -100, -100);
		sound.trSplitCube2 = At ("SplitCube2", 100, 100);
		sound.trLake = T ("Lake");
		Add<MainCamera> ("Main Camera").cullArray = new float[32];
		Guide guide = Add<Guide> ("Guide");
		// The guide's farm arrows stand at the south edge of the first field.
		guide.trFarmArrowCube1 = At ("Guide/FarmArrowCube1", 0, 10);
		guide.trFarmArrowCube2 = At ("Guide/FarmArrowCube2", 0, 10);
		Add<Machines> ("Machines");
		Add<Tools> ("Tools");
		for (int i = 1; i <= 6; i++) {
			At ("VehicleParkingControl/Parking" + i, -6 - 6 * i, 0);
		}
		Add<VehicleParkingControl> ("VehicleParkingControl");

		// The fields: a 16x16 first field south of the others, twenty in all.
		Add<FarmGroupZx> ("FarmGroup");
		for (int i = 1; i <= 20; i++) {
			Transform farm = At ("FarmGroup/Farm" + i, 24 * ((i - 1) % 5), 20 + 24 * ((i - 1) / 5));
			farm.localScale = new Vector3 (16, 1, 16);
			farm.gameObject.AddComponent<FarmZx> ();
		}
		// The road network: waypoints Cube1..Cube64 (x, z) on the roads between the fields, laid out for
		// CubePos1's edges; each field's drop-off waypoint (CubePos1.dicEnd) is the middle of one of its sides.
		int[] road = { 72, -4, 48, -28, 36, -28, 12, -28, 12, -16, 24, -16, 36, -16, 48, -16, 60, -4, 60, 8, 48, 8,
			48, -4, 36, -4, 12, 8, 24, 8, 36, 8, 84, 80, 84, 116, 108, 92, 72, 104, 24, -4, 12, -4,
			0, 8, 36, 56, 24, 56, 60, 104, 12, 44, 48, 104, 24, 104, 12, 92, 60, 56, 36, 32, 36, 20,
			60, 92, -12, 44, -12, 32, -12, 20, 96, 80, 0, -4, -12, 8, 12, 80, 72, 80, 48, 80, 36, 104,
			72, 32, 84, 56, 108, 68, 108, 32, 108, 8, 12, 68, 0, 80, 96, 8, 96, 32, 84, 32, 96, 56,
			0, 32, 72, 56, 24, 80, 36, 44, 0, 56, 84, 20, 60, 20, 48, 32, 24, 32 };
		for (int i = 1; i <= 64; i++) {
			At ("CubePos1/Cube" + i, road [2 * i - 2], road [2 * i - 1]);
		}
		Add<CubePos1> ("CubePos1");

		// The buildings, each a tap target on the "Far" layer.
		string[] houses = { "MilkHouse", "BreadHouse", "FeedMill", "BBQ", "FertilizerMill", "Textile", "WindMill", "CowshedHouse",
			"HenHouse", "PigHouse", "SheepHouse", "Storage", "TrainStation", "FarmLand" };
		for (int i = 0; i < houses.Length; i++) {
			At ("HouseFunc/" + houses [i], 140, -60 + 12 * i);
		}
		Add<MilkHouse> ("HouseFunc/MilkHouse");
		Add<BreadHouse> ("HouseFunc/BreadHouse");
		Add<FeedMill> ("HouseFunc/FeedMill");
		Add<BBQ> ("HouseFunc/BBQ");
		Add<FertilizerMill> ("HouseFunc/FertilizerMill");
		Add<Textile> ("HouseFunc/Textile");
		Add<WindMill> ("HouseFunc/WindMill");
		Add<CowshedHouse> ("HouseFunc/CowshedHouse");
		Add<HenHouse> ("HouseFunc/HenHouse");
		Add<PigHouse> ("HouseFunc/PigHouse");
		Add<SheepHouse> ("HouseFunc/SheepHouse");
		Add<Storage1> ("HouseFunc/Storage");
		Add<BaseHouse> ("HouseFunc/TrainStation").houseId = 115;
		Add<BaseHouse> ("HouseFunc/FarmLand").houseId = 0;
		Add<HouseFunc> ("HouseFunc");
		Add<BoardA> ("BoardA");
		Add<BoardB> ("BoardB");
		Add<BoardC> ("BoardC");
		Add<Train> ("Train");
		Add<Ship> ("Ship");
		Add<DailyShop> ("ShopHouse");
		foreach (string name in new string[] { "HouseFunc/MilkHouse", "HouseFunc/BreadHouse", "HouseFunc/FeedMill", "HouseFunc/BBQ",
			"HouseFunc/FertilizerMill", "HouseFunc/Textile", "HouseFunc/WindMill/WindHouseCube", "HouseFunc/CowshedHouse/CowshedHouseCube",
			"HouseFunc/HenHouse", "HouseFunc/PigHouse", "HouseFunc/SheepHouse", "HouseFunc/Storage", "BoardA", "BoardB", "BoardC", "ShopHouse" }) {
			Obj (name).layer = LayerMask.NameToLayer ("Far");
		}
		Add<UICow> ("UIModelShow/Cow");
		Add<UIHen> ("UIModelShow/Hen");
		Add<UIPig> ("UIModelShow/Pig");
		Add<UISheep> ("UIModelShow/Sheep");
		Add<UIModelShow> ("UIModelShow");

		// The HUD.
		Obj ("UI Root/Container/WidgetCenter");
		Add<CenterTouch> ("UI Root/Container/CenterTouch");
		Add<BtnMission> ("UI Root/Container/HeadBar/StoreSetBg/BtnMission");
		Add<MoneyUpdate> ("UI Root/Container/HeadBar/SpriteCoin").type = Cons.PayType.MONEY1;
		Add<MoneyUpdate> ("UI Root/Container/HeadBar/SpriteGold").type = Cons.PayType.MONEY2;
		Add<HeadBar> ("UI Root/Container/HeadBar");
		Add<MainCapacity> ("UI Root/Container/MainCapacity");
		string c = "UI Root/Container/Control/";
		Add<BtnWork> (c + "BtnWork");
		Add<BtnAuto> (c + "BtnAuto");
		Add<BtnChooseCrop> (c + "BtnChooseCrop");
		Add<BtnChooseFert> (c + "BtnChooseFert");
		Add<MyVSlider> (c + "VSlider");
		Add<LSteel> (c + "Steel");
		MainControl control = Add<MainControl> ("UI Root/Container/Control");
		control.trBtnWork = T (c + "BtnWork");
		control.trBtnMachine = T (c + "BtnMachine");
		control.trBtnAuto = T (c + "BtnAuto");
		control.trBtnSkip = T (c + "BtnSkip");
		control.trBtnChooseCrop = T (c + "BtnChooseCrop");
		control.trBtnChooseFert = T (c + "BtnChooseFert");
		control.trBtnClose = T (c + "BtnClose");
		control.trBtnUnload = T (c + "BtnUnload");
		control.trVSlider = T (c + "VSlider");
		control.trConcrolBg = T (c + "ConcrolBg");
		control.trHeadBar = T ("UI Root/Container/HeadBar");
		control.trLabelMachineName = T (c + "LabelMachineName");
		Add<DialogInfo> ("UI Root/Container/DialogInfo");
		Add<DialogWheat> ("UI Root/Container/DialogWheat");
		ItemChange change = Add<ItemChange> ("UI Root/Container/ItemChange");
		change.lsTrItem = new List<Transform> ();
		for (int i = 1; i <= 6; i++) {
			change.lsTrItem.Add (Finish (Add<ItemChangeItem> ("UI Root/Container/ItemChange/Item" + i)).transform);
		}
		Finish (Add<MoneyAdd> ("UI Root/Container/MoneyAdd"));
		Add<Hint> ("UI Root/Container/Hint");
		foreach (int id in new int[] { 102, 103, 104, 105, 106, 107, 108, 109, 110, 111, 112, 117, 115, 0 }) {
			Add<HouseIcon> ("UI Root/Container/SmallPic/Icon" + id);
		}
		Add<SmallPic> ("UI Root/Container/SmallPic");
		Add<FakeLoad> ("UI Root/Container/FakeLoad");
	}

	/// <summary>
	/// A pop-up goes back to its pool when its fade ends, as its prefab's tween was wired.
	/// </summary>
	static Component Finish (Component popup)
	{
		TweenAlpha fade = popup.GetComponent<TweenAlpha> ();
		fade.eventReceiver = popup.gameObject;
		fade.callWhenFinished = "OnChangeFinish";
		return popup;
	}

	/// <summary>
	/// The object at the path, placed at (x, 0, z).
	/// </summary>
	static Transform At (string path, float x, float z)
	{
		Transform t = T (path);
		t.localPosition = new Vector3 (x, 0, z);
		return t;
	}

	/// <summary>
	/// The object at the path (made as needed) with a script added.
	/// </summary>
	static T Add<T> (string path) where T : Component
	{
		return Obj (path).AddComponent<T> ();
	}

	static GameObject Obj (string path)
	{
		int i = path.IndexOf ('/');
		GameObject root = GameObject.Find (i < 0 ? path : path.Substring (0, i));
		return i < 0 ? root : root.transform.Find (path.Substring (i + 1)).gameObject;
	}

	static Transform T (string path)
	{
		return Obj (path).transform;
	}
}
