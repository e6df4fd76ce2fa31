/*
 * Checks the order board, train, ship and grocery. Play saves a level, 1000 cash, 20 gold and 30
 * each of items 201 and 202. It then runs an optional setup that can write save files before Again
 * boots the game that reads them. Json writes such a file into this test's mydata/json folder.
 * FillAndDeliver fills a big order's eight crates and returns the cash it paid, and Worth prices a
 * list of items by sell price or by xp bonus.
 */
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using Xunit;

public class OrderTests : GameTest
{
	// Order 1: 5 wheat, order 2: 40 corn, the rest 1 wheat.
	const string Orders = "{missions:[{state:0,endTime:0,require:[{id:201,num:5}]},{state:0,endTime:0,require:[{id:202,num:40}]},"
		+ "{state:0,endTime:0,require:[{id:201,num:1}]},{state:0,endTime:0,require:[{id:201,num:1}]},"
		+ "{state:0,endTime:0,require:[{id:201,num:1}]},{state:0,endTime:0,require:[{id:201,num:1}]}]}";

	/// <summary>
	/// A saved game at the level with 1000 cash, 20 gold, 30 wheat and 30 corn, played into the farm.
	/// </summary>
	void Play (int level, Action setup = null)
	{
		Boot ();
		PlayerPrefs.SetInt ("PREF_GUIDE_STEP", 600);
		PlayerPrefs.SetInt ("PREF_LEVEL", level);
		PlayerPrefs.SetInt ("PREF_MONEY1", 1000);
		PlayerPrefs.SetInt ("PREF_MONEY2", 20);
		PlayerPrefs.SetInt ("Num201", 30);
		PlayerPrefs.SetInt ("Num202", 30);
		// setup runs between the two boots, so any file or pref it writes is in place when the
		// game starts.
		if (setup != null) {
			setup ();
		}
		Again ();
	}

	void Again ()
	{
		Boot ();
		Player.Wait (6);
		Player.Click ("MainScene/PlayCollider");
		Player.Wait (2);
	}

	void Json (string name, string text)
	{
		// The folder may not exist yet in a fresh save, so it is created before writing.
		Directory.CreateDirectory (Path.Combine (save, "mydata/json"));
		File.WriteAllText (Path.Combine (save, "mydata/json/" + name + ".json"), text);
	}

	/// <summary>
	/// Stocks the big order, fills its crates one by one and delivers; returns what it all paid.
	/// </summary>
	int FillAndDeliver (string board, BigOrderInfo order)
	{
		// Every produce line is added first so that each crate can be filled in turn.
		foreach (ItemNum n in order.lsProduce) {
			Info.addNum (n.id, n.num);
		}
		int money = Global.money1;
		Player.Tap (board);
		Player.Wait (1);
		for (int i = 1; i <= 8; i++) {
			// Deliver remains disabled until all eight crates are filled.
			Assert.False (Find ("ButtonDeliver").collider.enabled);
			Player.Click ("Crate" + i + "/Box");
			Player.Click ("ButtonGain");
		}
		Assert.Equal ("8", Label ("LabelBoxComplete"));
		Player.Click ("ButtonDeliver");
		// The difference covers both the crate payouts and the delivery payment.
		return Global.money1 - money;
	}

	static int Worth (List<ItemNum> items, bool exp)
	{
		int sum = 0;
		foreach (ItemNum n in items) {
			ItemBasicInfo info = Info.getItemBasicInfoById (n.id);
			// exp selects the xp bonus, otherwise the sell price, multiplied by the count.
			sum += (exp ? info.expBonus : info.sellPrice) * n.num;
		}
		return sum;
	}

	[Fact]
	public void OrderBoardPaysAFilledOrderAndRefreshesADeletedOne ()
	{
		Play (8, () => Json ("BoardA", Orders));
		Player.Click ("BtnMission");
		Assert.True (Find ("Note1/Complete").active);
		Player.Click ("Note1");
		Player.Click ("BtnGet");
		// Order 1 needs 5 of item 201 out of 30 in stock: stock drops to 25 and cash rises by 25.
		Assert.Equal (1025, Global.money1);
		Assert.Equal (25, Info.getItemNum (201));
		Assert.True (Find ("Note1/Truck").active);
		Player.Click ("Note2");
		// Order 2 needs 40 of item 202 with only 30 in stock, so Get is disabled and the order is
		// deleted.
		Assert.False (Find ("BtnGet").collider.enabled);
		Player.Click ("BtnDelete");
		Player.Wait (1);
		// A deleted order starts a refresh timer just under five minutes.
		Assert.StartsWith ("04:5", Label ("Note2/Clock/LabelTime"));
		Player.Wait (30);
		Assert.True (Find ("Note1/Note").active);
		Player.Click ("MissionBoard(Clone)/Background/SpriteClose");
		Again ();
		Assert.True (BoardA.instance.getMissionA (1).isRefreshType ());
		// After the 30-second wait and the reboot, about 30 seconds of the five minutes are gone,
		// so the time left falls between 250 and 270.
		Assert.InRange (BoardA.instance.getMissionA (1).getRefreshLeftTime (), 250, 270);
	}

	[Fact]
	public void TrainCratesPayOneByOneAndTheDeliveryPaysTheOrder ()
	{
		Play (8);
		BigOrderInfo order = Info.getTrainOrderById (Global.curBoardBMissionID);
		// Expected pay is the produce's sell value plus the order's totalCoin.
		Assert.Equal (Worth (order.lsProduce, false) + order.totalCoin, FillAndDeliver ("BoardB", order));
		Assert.Equal ("Train Station", Label ("MissionBig(Clone)/Background/LabelTitle"));
		Player.Wait (2);
		Assert.Equal (Cons.CameraMode.Train, Global.curCameraMode.Peek ());
		Assert.True (Train.instance.getTarget ().localPosition.x > 0);
		Player.Click ("Control/BtnSkip");
		// Skip brings the train back to x 0 and ends its camera mode.
		Assert.Equal (0f, Train.instance.getTarget ().localPosition.x);
		Assert.NotEqual (Cons.CameraMode.Train, Global.curCameraMode.Peek ());
		// After delivery every crate status is reset to 0.
		Assert.Equal ("0,0,0,0,0,0,0,0", PlayerPrefs.GetString ("PREF_BOARDB_STATUS", ""));
	}

	[Fact]
	public void ShipDeliversAndSailsBack ()
	{
		Play (16);
		BigOrderInfo order = Info.getShipOrderById (Global.curBoardCMissionID);
		Assert.Equal (Worth (order.lsProduce, false) + order.totalCoin, FillAndDeliver ("BoardC", order));
		Assert.Equal ("Harbor", Label ("MissionBig(Clone)/Background/LabelTitle"));
		Player.Wait (2);
		Assert.Equal (Cons.CameraMode.Ship, Global.curCameraMode.Peek ());
		Player.Wait (9);
		Assert.NotEqual (Cons.CameraMode.Ship, Global.curCameraMode.Peek ());
		// After 9 more seconds the ship is back and a new order has replaced the delivered one.
		Assert.NotEqual (order.id, Global.curBoardCMissionID);
	}

	[Fact]
	public void GroceryBuysWithCashAndRefusesShortCashOrAFullWarehouse ()
	{
		Play (5);
		Player.Tap ("ShopHouse");
		Player.Wait (1);
		GroceryInfo good = Info.getGroceryInfoById (DailyShop.instance.GetGoodID () [0]);
		int stock = Info.getItemNum (good.itemId);
		Player.Click ("Goods/Good1");
		// Buying good 1 takes its price and adds its count to stock, then hides its sprite.
		Assert.Equal (1000 - good.price, Global.money1);
		Assert.Equal (stock + good.num, Info.getItemNum (good.itemId));
		Assert.False (Find ("Good1/SpriteGood").active);
		Global.money1 = 10;
		Player.Click ("Goods/Good2");
		Assert.Equal ("Not enough cash.", Label ("DialogInfo/LabelInfo"));
		Global.money1 = 1000;
		// Filling exactly the remaining capacity makes the next purchase fail for lack of space,
		// and cash stays at 1000.
		Info.addNum (201, Info.GetCapacityRemain ());
		Player.Click ("Goods/Good2");
		Assert.Equal ("Warehouse is full.", Label ("DialogInfo/LabelInfo"));
		Assert.Equal (1000, Global.money1);
		Again ();
		// After a reboot only good 1 is still marked sold.
		Assert.Equal (new List<bool> { true, false, false, false, false, false }, DailyShop.instance.GetGoodStatus ());
	}

	[Fact]
	public void GroceryRenewsForTenGoldAndWhenTheDayEnds ()
	{
		// The day ends 20 seconds after the save is written; the 8 seconds of boot waits plus 15
		// more pass it.
		Play (10, () => Json ("ShopHouse", "{nextTime:" + (TimeService.nowSec + 20) + ",goods:[{id:1,sold:true},{id:2,sold:true},"
			+ "{id:3,sold:true},{id:5,sold:true},{id:6,sold:true},{id:7,sold:true}]}"));
		Assert.True (DailyShop.instance.GetGoodStatus () [0]);
		Player.Wait (15);
		Assert.DoesNotContain (true, DailyShop.instance.GetGoodStatus ());
		long left = DailyShop.instance.GetNextTimeLeft ();
		Assert.InRange (left, 1, 24 * 3600);
		Player.Tap ("ShopHouse");
		Player.Wait (0.5f);
		for (int i = 0; i < 3; i++) {
			Player.Click ("SpriteRefreshBtn");
		}
		// The three manual renewals take gold from 20 to 0.
		Assert.Equal (0, Global.money2);
		// Manual renewal does not move the day timer, which only loses the seconds that passed.
		Assert.InRange (DailyShop.instance.GetNextTimeLeft (), left - 2, left);
	}

	[Fact]
	public void OrdersAskForUnlockedItemsAndOnlyTheFirstCountsBelowLevelFive ()
	{
		// Order 1 is changed to ask for 40 of item 202, which is more than the 30 in stock.
		Play (3, () => Json ("BoardA", Orders.Replace ("201,num:5", "202,num:40")));
		Assert.False (Find ("BtnMission/Note").GetComponent<UISprite> ().enabled);
		Player.Click ("BtnMission");
		// At level 3 the second note is hidden.
		Assert.False (Find ("Note2").active);
		// At level 20 the one-item orders for item 201 count as well, so the mission icon turns
		// on.
		Global.curLevel = 20;
		BoardA.instance.CheckMissionComplete ();
		Assert.True (Find ("BtnMission/Note").GetComponent<UISprite> ().enabled);
		MissionA order = new MissionA ();
		ProInfo pro = Info.getProInfoByLevel (20);
		int slots = Find ("MissionBoard(Clone)/BoardRight").GetComponent<BoardRight> ().lsTrMissionMaterial.Count;
		for (int i = 0; i < 30; i++) {
			order.CreateOrder ();
			List<ItemNum> items = order.getLsRequire ();
			// Each random order asks for between one and the smaller of the level's item kinds and
			// the board's material slots.
			Assert.InRange (items.Count, 1, Math.Min (pro.itemKinds, slots));
			Assert.All (items, n => Assert.InRange (n.num, pro.minNum, pro.maxNum));
			Assert.All (items, n => Assert.InRange (Info.getItemBasicInfoById (n.id).unlockLevel, 1, 20));
			// The gold and xp rewards equal the sell price and xp bonus of the items required.
			Assert.Equal (Worth (items, false), order.getGoldReward ());
			Assert.Equal (Worth (items, true), order.getExpReward ());
		}
	}

	[Fact]
	public void StationOpensOnLevelUpAndTheNextOrderDiffers ()
	{
		Play (6, () => PlayerPrefs.SetInt ("PREF_XP", 600));
		Assert.Equal (-1, Global.curBoardBMissionID);
		// 600 plus 200 xp reaches level 7, which opens the station with order 1 and saves its id.
		Global.AddXp (200);
		Assert.Equal (7, Global.curLevel);
		Assert.Equal (1, PlayerPrefs.GetInt ("PREF_BOARDB_ID", -1));
		for (int i = 0; i < 10; i++) {
			int id = Global.curBoardBMissionID;
			BoardB.instance.Refresh ();
			// Each Refresh picks a different id from the one before, checked over ten refreshes.
			Assert.NotEqual (id, Global.curBoardBMissionID);
		}
		// The ship board is still closed at this level.
		Assert.Equal (-1, Global.curBoardCMissionID);
	}

	[Fact]
	public void GroceryStockTakesThreeRowsOfEachPart ()
	{
		Play (10);
		DailyShop.instance.Refresh (true);
		List<int> ids = DailyShop.instance.GetGoodID ();
		// At level 10 the first three goods are distinct ids from 1 to 4, and the other three are
		// 5, 6 and 7.
		Assert.Equal (3, new HashSet<int> (ids.GetRange (0, 3)).Count);
		Assert.All (ids.GetRange (0, 3), id => Assert.InRange (id, 1, 4));
		Assert.Equal (new HashSet<int> { 5, 6, 7 }, new HashSet<int> (ids.GetRange (3, 3)));
		Global.curLevel = 1;
		DailyShop.instance.Refresh (false);
		// At level 1 every slot holds good 1.
		Assert.All (DailyShop.instance.GetGoodID (), id => Assert.Equal (1, id));
	}
}
