/*
 * Checks the HUD and warehouse: level-ups, the xp table, selling from storage, item pop-ups,
 * capacity and upgrades, the pay dialog, the map, saving on focus loss, reminders and help. Play
 * saves prefs as key, value pairs and boots into the farm. Click waits 0.3 seconds after each
 * click so the dialogs can open. Log captures the console output of an action, for tests that
 * check calls which show nothing in the UI.
 */
using System;
using System.IO;
using UnityEngine;
using Xunit;

public class HudTests : GameTest
{
	/// <summary>
	/// A saved game (prefs as key, value pairs) played from the title into the farm.
	/// </summary>
	void Play (params object[] prefs)
	{
		Boot ();
		PlayerPrefs.SetInt ("PREF_GUIDE_STEP", 600);
		for (int i = 0; i < prefs.Length; i += 2) {
			PlayerPrefs.SetInt ((string)prefs [i], (int)prefs [i + 1]);
		}
		Boot ();
		Player.Wait (6);
		Player.Click ("MainScene/PlayCollider");
		Player.Wait (1);
	}

	static void Click (string path)
	{
		Player.Click (path);
		// The 0.3 seconds allow the dialog or tween started by the click to run before the next
		// label is read.
		Player.Wait (0.3f);
	}

	static string Log (Action a)
	{
		StringWriter w = new StringWriter ();
		TextWriter o = Console.Out;
		// Output is swapped only while a runs; finally restores it, and if a throws the exception
		// propagates without a result.
		Console.SetOut (w);
		try {
			a ();
		} finally {
			Console.SetOut (o);
		}
		return w.ToString ();
	}

	[Fact]
	public void XpPastThresholdOpensUpgradePaysBonusAndGrantsSeed ()
	{
		Play ();
		// 150 xp is the level-2 threshold; the level-up adds 2 gold, 20 to 22, and 5 of item 202.
		Global.AddXp (150);
		Player.Wait (0.5f);
		Assert.Equal ("Lv.2", Label ("DialogUpgrade(Clone)/LabelLevelNew"));
		Assert.Equal ("UI_store_item_corn", Find ("InfoUnlock/UpgradeUnlockedSprite(Clone)").GetComponent<UISprite> ().spriteName);
		Assert.Equal ("x2", Label ("DialogUpgrade(Clone)/InfoGold/Label"));
		Assert.Equal (22, Global.money2);
		Assert.Equal (5, Info.getItemNum (202));
		Assert.Equal (2, PlayerPrefs.GetInt ("PREF_LEVEL", 0));
		Assert.Equal (Global.xp, PlayerPrefs.GetInt ("PREF_XP", 0));
		Click ("DialogUpgrade(Clone)/BtnOK");
		// After OK a confirm dialog opens with a price of 5.
		Assert.Equal ("x5", Label ("DialogComfirm(Clone)/SpriteMoney/LabelPrice"));
	}

	[Fact]
	public void XpMapsToLevelAndAJumpPaysOnlyTheLevelReached ()
	{
		Play ();
		Assert.Equal (1, Info.getExpInfoByExp (149).level);
		Assert.Equal (2, Info.getExpInfoByExp (150).level);
		// The xp table stops at level 30 however high the xp.
		Assert.Equal (30, Info.getExpInfoByExp (999999).level);
		// 205 xp goes straight to level 3 yet gold stays at 22, so only the level reached pays its
		// bonus.
		Global.AddXp (205);
		Player.Wait (0.5f);
		Assert.Equal ("Lv.3", Label ("DialogUpgrade(Clone)/LabelLevelNew"));
		Assert.Equal (22, Global.money2);
		Click ("DialogUpgrade(Clone)/BtnOK");
		Assert.Equal ("3", Label ("HeadBar/SpriteExp/LabelLevel"));
		// 205 xp minus the 200 threshold for level 3 leaves 5 of 10, which is the 0.5 width of the
		// progress bar.
		Assert.Equal ("5", Label ("HeadBar/SpriteExp/LabelExpCur"));
		Assert.Equal ("10", Label ("HeadBar/SpriteExp/LabelExpTotal"));
		Assert.Equal (0.5f, Find ("HeadBar/SpriteExp/ExpProgress").GetComponent<UISprite> ().drawRegion.z);
	}

	[Fact]
	public void StorageSellsOneThenAllOfAnItemWithPopUps ()
	{
		// 3 of item 205 on top of the 20 already stored.
		Play ("Num205", 3, "PREF_LEVEL", 2, "PREF_XP", 120);
		Player.Tap ("HouseFunc/Storage");
		Click ("Grid/Item1");
		Click ("RightPanel/ItemPanel/BtnAdd");
		Click ("RightPanel/BtnSell");
		Assert.Equal (1020, Global.money1);
		Assert.Equal ("+20", Label ("MoneyAdd/LabelNum"));
		Assert.Equal ("-1", Label ("ItemChange/Item1/LabelNum"));
		// 20 plus 3 minus the one sold gives 22 of 205.
		Assert.Equal ("22/205", Label ("DialogStorage(Clone)/LabelCapacity"));
		for (int i = 0; i < 3; i++) {
			// Three clicks, but only 2 are left, so the price comes to 2 × 20 = 40.
			Click ("RightPanel/ItemPanel/BtnAdd");
		}
		Assert.Equal ("40", Label ("RightPanel/PriceBg/Price"));
		Click ("RightPanel/BtnSell");
		Assert.Equal (1060, Global.money1);
		Assert.Equal (0, PlayerPrefs.GetInt ("Num205", -1));
		// Selling the last of item 205 hides the panel, and the next item moves into the first
		// slot.
		Assert.False (Find ("DialogStorage(Clone)/RightPanel").active);
		Assert.Equal ("UI_store_item_cowfeed", Find ("Grid/Item1/SpriteIcon").GetComponent<UISprite> ().spriteName);
		Assert.Equal ("[000000]20/205[-]", Label ("MainCapacity/LabelNum"));
	}

	[Fact]
	public void StorageGridRowsMoveUpWhenTheSecondRowEmpties ()
	{
		Play ("Num205", 1, "Num206", 1, "Num207", 1, "PREF_LEVEL", 2, "PREF_XP", 120);
		Player.Tap ("HouseFunc/Storage");
		Assert.Equal (62f, Find ("Grid/Item1").transform.localPosition.y);
		Click ("Grid/Item1");
		Click ("RightPanel/ItemPanel/BtnAdd");
		Click ("RightPanel/BtnSell");
		// Before the sale Item1 sits at y 62; after selling, all three items are at y 0.
		Assert.Equal (new float[] { 0, 0, 0 }, new float[] { Find ("Grid/Item1").transform.localPosition.y,
			Find ("Grid/Item2").transform.localPosition.y, Find ("Grid/Item3").transform.localPosition.y });
	}

	[Fact]
	public void PopUpsPastTheFreeOnesWaitForOneToEnd ()
	{
		Play ();
		foreach (Transform item in ItemChange.instance.lsTrItem) {
			// Making each pop-up last 2.5 seconds keeps the slots full while the eight additions
			// arrive.
			item.GetComponent<TweenAlpha> ().duration = 2.5f;
		}
		for (int i = 1; i <= 8; i++) {
			Info.addNum (222, i);
		}
		Player.Wait (3.5f);
		// After 3.5 seconds pop-ups 7 and 8 are showing in slots 1 and 2, so the later additions
		// waited for a slot to free up.
		Assert.Equal ("+7", Label ("ItemChange/Item1/LabelNum"));
		Assert.Equal ("+8", Label ("ItemChange/Item2/LabelNum"));
	}

	[Fact]
	public void UpgradePaysCashThenOpensPayDialogWhenShort ()
	{
		Play ("PREF_LEVEL", 2, "PREF_XP", 120);
		Click ("MainCapacity");
		Click ("DialogStorage(Clone)/BtnUpgrade");
		// The first upgrade costs all 1000 cash and raises capacity from 205 to 255.
		Assert.Equal ("x1000", Label ("DialogComfirm(Clone)/SpriteMoney/LabelPrice"));
		Click ("DialogComfirm(Clone)/BtnOK");
		Assert.Equal (0, Global.money1);
		Assert.Equal (2, PlayerPrefs.GetInt ("PREF_WAREHOUSE", 0));
		Assert.Equal ("[000000]20/255[-]", Label ("MainCapacity/LabelNum"));
		Click ("DialogStorage(Clone)/BtnUpgrade");
		Click ("DialogComfirm(Clone)/BtnOK");
		Assert.Equal ("Not enough cash.", Label ("DialogInfo/LabelInfo"));
		Assert.Equal (2, Global.WareHouseLevel);
		// The second upgrade is refused, the level stays at 2, and the pay dialog offers 1000
		// cash.
		Assert.Equal ("x1000", Label ("DialogPay(Clone)/Item1/LabelNum"));
	}

	[Fact]
	public void CapacityAndUpgradeCostFollowTheLevelsAndAboveFiveCostGold ()
	{
		Play ("PREF_LEVEL", 2, "PREF_XP", 120, "PREF_WAREHOUSE", 6);
		Assert.Equal (0, Global.GetWarehouseCapacity (0));
		Assert.Equal (205, Global.GetWarehouseCapacity (1));
		Assert.Equal (255, Global.GetWarehouseCapacity (2));
		// Capacity by warehouse level: 0 gives 0, 1 gives 205, 2 gives 255, 4 gives 400.
		Assert.Equal (400, Global.GetWarehouseCapacity (4));
		Assert.Equal (1000, Global.GetWarehouseUpgradeCost (1));
		Assert.Equal (1800, Global.GetWarehouseUpgradeCost (5));
		// Up to level 5 an upgrade costs cash (1000 at 1, 1800 at 5); from 6 it costs gold (3 at
		// 6, 5 at 8).
		Assert.Equal (3, Global.GetWarehouseUpgradeCost (6));
		Assert.Equal (5, Global.GetWarehouseUpgradeCost (8));
		Click ("MainCapacity");
		Click ("DialogStorage(Clone)/BtnUpgrade");
		Assert.Equal ("UI_gold", Find ("DialogComfirm(Clone)/SpriteMoney").GetComponent<UISprite> ().spriteName);
		Click ("DialogComfirm(Clone)/BtnOK");
		// The 3 gold upgrade from level 6 takes gold from 20 to 17 and capacity to 730.
		Assert.Equal (17, Global.money2);
		Assert.Equal ("[000000]20/730[-]", Label ("MainCapacity/LabelNum"));
	}

	[Fact]
	public void AddNumRefusesPastCapacityAndSubNumClampsAtZero ()
	{
		Play ("Num201", 178);
		// Adding 3 to 178 plus the 20 already stored would make 201, over 200, so the whole
		// addition is refused and the count stays 178.
		Assert.False (Info.addNum (201, 3));
		Assert.Equal ("Warehouse is full.", Label ("DialogInfo/LabelInfo"));
		Assert.Equal (178, Info.getItemNum (201));
		Assert.True (Info.addNum (201, 2));
		Assert.Equal ("[ff0000]200[-][000000]/200[-]", Label ("MainCapacity/LabelNum"));
		// Removing 50 when only 20 are held leaves 0, and the total falls from 200 to 180.
		Info.subNum (222, 50);
		Assert.Equal (0, Info.getItemNum (222));
		Assert.Equal (180, Info.itemTotalNum);
		Player.Tap ("HouseFunc/Storage");
		// At level 1 the storage building is locked.
		Assert.Equal ("The Building is locked, unlock at level 2", Label ("DialogInfo/LabelInfo"));
	}

	[Fact]
	public void PayDialogListsPacksAndBillingGrantsNothing ()
	{
		Play ();
		Click ("HeadBar/SpriteGold");
		// The dialog's labels come from the Cons arrays; tab 2 shows the cash packs.
		Assert.Equal ("x" + Cons.MONEY2_SELL_QUANTITY [0], Label ("DialogPay(Clone)/Item1/LabelNum"));
		Assert.Equal (Cons.MONEY2_PRICE [5], Label ("DialogPay(Clone)/Item6/LabelPrice"));
		Click ("DialogPay(Clone)/SpriteTab2");
		Assert.Equal ("x" + Cons.MONEY1_SELL_QUANTITY [5], Label ("DialogPay(Clone)/Item6/LabelNum"));
		// Clicking a pack only logs that there is no billing, and both balances stay at their
		// starting amounts.
		Assert.Contains ("OnGoodClick 5: no billing", Log (() => Click ("DialogPay(Clone)/Item6")));
		Assert.Equal (1000, Global.money1);
		Assert.Equal (20, Global.money2);
	}

	[Fact]
	public void MapOpensWithMarksAndClosesByTapOrBack ()
	{
		Play ("PREF_LEVEL", 4, "PREF_XP", 300);
		Click ("HeadBar/StoreSetBg/BtnMap");
		Assert.True (SmallPic.isOpen);
		// At level 4 building 102 is marked new and unlocked, while 103 is still locked.
		Assert.True (Find ("SmallPic/Icon102/SpriteNew").active);
		Assert.False (Find ("SmallPic/Icon102/SpriteLock").active);
		Assert.True (Find ("SmallPic/Icon103/SpriteLock").active);
		Click ("SmallPic");
		Assert.False (SmallPic.isOpen);
		Click ("HeadBar/StoreSetBg/BtnMap");
		// The map closes by tapping it or with the escape key.
		Player.Command ("key escape");
		Assert.False (SmallPic.isOpen);
		Click ("HeadBar/StoreSetBg/BtnMap");
		Click ("SmallPic/Icon117");
		Click ("SmallPic/BtnGo");
		// Going to icon 117 selects the storage building.
		Assert.Same (Storage1.instance, Global.curSelHouse);
	}

	[Fact]
	public void FocusLossSavesTheFarmAndSchedulesRemindersForTheNextStart ()
	{
		Play ();
		Global.money1 = 4321;
		Global.WareHouseLevel = 3;
		// Focus loss logs the reminders and saves cash and warehouse level, which the new boot
		// shows as 4321 and a capacity of 315 at level 3.
		Assert.Contains ("SetNotification", Log (() => Player.Focus (false)));
		Boot ();
		Player.Wait (6);
		Player.Click ("MainScene/PlayCollider");
		Player.Wait (1);
		Assert.Equal ("4321", Label ("HeadBar/SpriteCoin/Label"));
		Assert.Equal ("[000000]20/315[-]", Label ("MainCapacity/LabelNum"));
	}

	[Fact]
	public void ProductionReminderCountsItsSecondsInMilliseconds ()
	{
		Play ();
		MilkHouse.instance.CreateNewItemTo (211);
		Player.Wait (0.1f);
		// A product made in the dairy is scheduled 600 seconds ahead, logged as 600000 ms.
		Assert.Matches ("SetNotification 0 in 600000 ms: [^:]*: Cheese", Log (Global.SetNotification));
	}

	[Fact]
	public void HelpButtonShowsTheBuildingText ()
	{
		Play ("PREF_LEVEL", 2, "PREF_XP", 120);
		Click ("MainCapacity");
		Click ("DialogStorage(Clone)/Background/SpriteHelp");
		Assert.Equal ("Warehouse", Label ("PanelHelp(Clone)/LabelTitle"));
		// The help text is the description of building 117.
		Assert.Equal (Info.getBuildingInfoById (117).desc, Label ("PanelHelp(Clone)/LabelDesc"));
		Click ("PanelHelp(Clone)/Bg");
		Assert.Null (Find ("PanelHelp(Clone)"));
	}
}
