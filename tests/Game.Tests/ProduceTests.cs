/*
 * Drives the dairy building (building 102) through the produce dialog and the MilkHouse model:
 * unlocking, queuing recipes, finishing early with gold, buying queue slots, upgrading, and saving
 * the queue to its JSON file. Each test first calls Farm, which writes a save into PlayerPrefs
 * between two boots and then plays into the farm. Open, Queue and Ok then tap, drag and confirm on
 * the dialog. The asserts read dialog labels found under D, the lists on MilkHouse.instance and
 * the saved JSON. Reopen moves the saved clock forward to check what production does while the
 * game is closed.
 */
using System.Globalization;
using System.IO;
using UnityEngine;
using Xunit;

public class ProduceTests : GameTest
{
	/// <summary>
	/// Root path of the cloned produce dialog; every dialog lookup here prefixes it.
	/// </summary>
	const string D = "DialogProduce(Clone)/";

	// A saved game past the tutorial at that level, dairy at that level (0: not bought) with that
	// save, played into the farm.
	void Farm (int level, int dairy, int money1, int money2, int milk, string json = null)
	{
		// The first boot gives PlayerPrefs a fresh save to write into; the second boot, after the
		// writes, is the one that loads them.
		Boot ();
		PlayerPrefs.SetInt ("PREF_GUIDE_STEP", 600);
		PlayerPrefs.SetInt ("PREF_LEVEL", level);
		PlayerPrefs.SetInt ("PREF_BUILDING_102", dairy);
		PlayerPrefs.SetInt ("PREF_MONEY1", money1);
		PlayerPrefs.SetInt ("PREF_MONEY2", money2);
		// Num plus an item id holds that item's stored count; the parameter calls item 205 milk.
		PlayerPrefs.SetInt ("Num205", milk);
		if (json != null) {
			// The optional json replaces the dairy's saved queue and output before the reloading
			// boot, so a test can start with finished items already waiting.
			File.WriteAllText (Global.getJsonPath ("MilkHouse"), json);
		}
		Boot ();
		Play ();
	}

	static void Play ()
	{
		Player.Wait (6);
		Player.Click ("MainScene/PlayCollider");
		Player.Wait (3);
	}

	static void Open ()
	{
		Player.Tap ("MilkHouse");
		Player.Wait (1);
	}

	// Drags the recipe onto the first slot (at -62, -199 with one big and one small slot).
	static void Queue (int recipe)
	{
		Player.Drag (D + "BgFrom/ItemFrom" + recipe, -62, -199);
	}

	static void Ok ()
	{
		Player.Click ("DialogComfirm(Clone)/BtnOK");
	}

	static MilkHouse House { get { return MilkHouse.instance; } }

	static string Json ()
	{
		return File.ReadAllText (Global.getJsonPath ("MilkHouse"));
	}

	// The game closes, its saved clock goes on, and it starts again (a start elsewhere in between
	// keeps the next one from saving the clock over the edit).
	void Reopen (int seconds)
	{
		// Fails early if the engine has logged any error before the restart.
		Assert.Equal (0, EngineHost.errors);
		Player.Focus (false);
		Player.Boot (save + "-x");
		string clock = Path.Combine (save, "clock.txt");
		// The clock file holds seconds as an invariant-culture number; adding, for example, 200
		// makes the next boot see 200 seconds gone by.
		double t = double.Parse (File.ReadAllText (clock), CultureInfo.InvariantCulture) + seconds;
		File.WriteAllText (clock, t.ToString (CultureInfo.InvariantCulture));
		Boot ();
		// The extra folder is deleted only after Boot has loaded save again.
		Directory.Delete (save + "-x", true);
		Play ();
	}

	[Fact]
	public void UnlockIsRefusedBelowItsLevelOpensPayWithoutCashAndPaysLv0Price ()
	{
		// At level 3 the dairy is refused; at level 4 its 400 price is above the 300 cash, so Pay
		// opens; with 1000 cash the purchase leaves 600 and sets the building to 1.
		Farm (3, 0, 300, 0, 0);
		Open ();
		Assert.Equal ("The Building is locked, unlock at level 4", Label ("DialogInfo/LabelInfo"));
		Global.curLevel = 4;
		Open ();
		Assert.Equal ("x400", Label ("DialogComfirm(Clone)/SpriteMoney/LabelPrice"));
		Ok ();
		Assert.NotNull (Find ("DialogPay(Clone)"));
		Global.money1 = 1000;
		Open ();
		Ok ();
		Player.Wait (1);
		Assert.Equal (600, PlayerPrefs.GetInt ("PREF_MONEY1", 0));
		Assert.Equal (1, PlayerPrefs.GetInt ("PREF_BUILDING_102", 0));
		Assert.Equal ("Dairy", Label (D + "Background/LabelTitle"));
	}

	[Fact]
	public void TwoRecipesQueueOneBoughtWithGoldAndTheNextStartsWhenTheFirstEnds ()
	{
		// Three milk and two gold: recipes 1 and 3 together use all three milk, and one of them is
		// bought for x2 gold, leaving 0 gold.
		Farm (8, 1, 0, 2, 3);
		Open ();
		Queue (1);
		Queue (3);
		Assert.Equal ("x2", Label ("DialogComfirm(Clone)/SpriteMoney/LabelPrice"));
		Ok ();
		Assert.Equal (0, Global.money2);
		Assert.Equal (0, Info.getItemNum (205));
		Assert.Equal ("UI_store_item_cheese", Find (D + "BgTo/ItemToSmall(Clone)/Item2").GetComponent<UISprite> ().spriteName);
		// The first item finishes between 119 and 122 seconds after queuing, and the next item's
		// start time equals its end time, so the queue runs with no gap.
		Player.Wait (119);
		Assert.Empty (House.getListItemFinished ());
		Player.Wait (3);
		Assert.Single (House.getListItemFinished ());
		Assert.Equal (Cons.ProduceState.Producing, House.getListItemTo () [0].getState ());
		Assert.Equal (House.getListItemFinished () [0].GetEndTime (), House.getListItemTo () [0].getStartTime ());
		Assert.Equal ("UI_store_item_cream", Find (D + "ItemFinished/ProduceFinishedItem(Clone)").GetComponent<UISprite> ().spriteName);
	}

	[Fact]
	public void AtLevelTwoTwoItemsProduceAtOnce ()
	{
		// At dairy level 2 both queued items are saved as status:1 at once and finish together
		// between 95 and 98 seconds.
		Farm (8, 2, 0, 0, 2);
		Open ();
		Queue (1);
		Queue (1);
		Assert.Matches ("status:1.*status:1", Json ());
		Player.Wait (95);
		Assert.Empty (House.getListItemFinished ());
		Player.Wait (3);
		Assert.Equal (2, House.getListItemFinished ().Count);
	}

	[Fact]
	public void ADropOnAFullQueueQueuesNothingAndUsesNothing ()
	{
		// The level-1 queue holds two items; the third drop is refused and milk stays at 1, so
		// each recipe 1 used exactly one milk.
		Farm (8, 1, 0, 0, 3);
		Open ();
		Queue (1);
		Queue (1);
		Queue (1);
		Assert.Equal (2, House.getListItemTo ().Count);
		Assert.Equal (1, Info.getItemNum (205));
	}

	[Fact]
	public void CollectIsRefusedByAFullWarehouseThenStoresTheItem ()
	{
		// 20 cow feed and 215 milk fill the 235 places of level 8.
		Farm (8, 1, 0, 0, 215, "{itemTo:[],finished:[{id:209},],}");
		// Item 209 cannot be collected while the warehouse is full; after one milk is removed it
		// goes to Num209 and the saved finished list empties.
		Open ();
		Player.Click (D + "ItemFinished/ProduceFinishedItem(Clone)");
		Assert.Equal ("Warehouse is full.", Label ("DialogInfo/LabelInfo"));
		Assert.Single (House.getListItemFinished ());
		Info.subNum (205, 1);
		Player.Click (D + "ItemFinished/ProduceFinishedItem(Clone)");
		Assert.Equal (1, PlayerPrefs.GetInt ("Num209", 0));
		Assert.Contains ("finished:[]", Json ());
	}

	[Fact]
	public void FinishNowWithoutGoldOpensPayAndWithGoldPaysAndFinishes ()
	{
		// With one item queued and no gold, Finish now opens Pay; with 5 gold it costs 1, and the
		// item is saved as finished.
		Farm (8, 1, 0, 0, 1);
		Open ();
		Queue (1);
		Player.Click (D + "BgTo/ItemToBig(Clone)/SpriteAccelerate");
		Assert.Equal ("Finish the production right now?", Label ("DialogComfirm(Clone)/LabelInfo"));
		Ok ();
		Assert.NotNull (Find ("DialogPay(Clone)"));
		Global.money2 = 5;
		Player.Click (D + "BgTo/ItemToBig(Clone)/SpriteAccelerate");
		Ok ();
		Player.Wait (0.1f);
		Assert.Equal (4, Global.money2);
		Assert.Single (House.getListItemFinished ());
		Assert.Contains ("finished:[{id:209},]", Json ());
	}

	[Fact]
	public void ExtraSlotsCostFourNineAndFourteenGoldUpToFive ()
	{
		// 27 gold is exactly 4 + 9 + 14, so three slot purchases leave 0 gold, raise the slot
		// count to 5 and hide the add button.
		Farm (8, 1, 0, 27, 0);
		Open ();
		foreach (string price in new string[] { "4", "9", "14" }) {
			Assert.Equal (price, Label (D + "BgTo/BtnAdd/LabelMoney"));
			Player.Click (D + "BgTo/BtnAdd");
			Ok ();
		}
		Assert.Equal (0, Global.money2);
		Assert.Equal (5, PlayerPrefs.GetInt ("PREF_PRODUCE_NUM_102", 0));
		Assert.False (Find (D + "BgTo/BtnAdd").active);
	}

	[Fact]
	public void UpgradesToLevelTwoAndThreeFromTheirUnlockLevels ()
	{
		// With 5500 cash, level 2 costs 1500; level 3 is locked until player level 14 and then
		// takes the remaining 4000.
		Farm (8, 1, 5500, 0, 0);
		Open ();
		Player.Click (D + "BtnOpenUpgrade");
		Assert.Equal ("1500", Label (D + "UpgradePanel/UpgradeBtn/LabelMoney"));
		Player.Click (D + "UpgradePanel/UpgradeBtn");
		Assert.Equal (2, PlayerPrefs.GetInt ("PREF_BUILDING_102", 0));
		Assert.True (Find ("MilkHouse/Body/Level2").active);
		Player.Wait (1);
		Open ();
		Player.Click (D + "BtnOpenUpgrade");
		Assert.Equal ("Unlock at level 14", Label (D + "UpgradePanel/LabelUnlock"));
		Global.curLevel = 14;
		Player.Click (D + "UpgradePanel");
		Player.Click (D + "BtnOpenUpgrade");
		Player.Click (D + "UpgradePanel/UpgradeBtn");
		Assert.Equal (3, PlayerPrefs.GetInt ("PREF_BUILDING_102", 0));
		Assert.Equal (0, Global.money1);
	}

	[Fact]
	public void TheQueueAndOutputAreSavedAndGoOnWhileTheGameIsClosed ()
	{
		// Recipes 1 and 2 queued, then 200 seconds closed: item 209 is finished and the second
		// item is producing with 190 to 220 seconds left.
		Farm (8, 1, 0, 0, 3);
		Open ();
		Queue (1);
		Queue (2);
		Player.Wait (1);
		Reopen (200);
		Assert.Equal (209, House.getListItemFinished () [0].getID ());
		BoardItemTo butter = House.getListItemTo () [0];
		Assert.Equal (Cons.ProduceState.Producing, butter.getState ());
		Assert.InRange (butter.getLeftTime (), 190, 220);
	}

	[Fact]
	public void ProductionTimeIsRequireTimeLessLv2SpeedFromLevelTwoAndTheStateFollowsTheClock ()
	{
		// Item 211 takes 600 seconds at dairy level 1 and 480 at level 2. A start 10 seconds ahead
		// reads Waiting, and a start 480 seconds back ends now and reads Finished.
		Farm (8, 1, 0, 0, 0);
		BoardItemTo item = new BoardItemTo (House);
		item.Create (102, 211);
		long now = TimeService.nowSec;
		item.setStartTime (now);
		Assert.Equal (now + 600, item.GetEndTime ());
		Assert.Equal (Cons.ProduceState.Producing, item.getState ());
		Global.dicBuildingLevel [102] = 2;
		item.setStartTime (now + 10);
		Assert.Equal (now + 490, item.GetEndTime ());
		Assert.Equal (Cons.ProduceState.Waiting, item.getState ());
		item.setStartTime (now - 480);
		Assert.Equal (Cons.ProduceState.Finished, item.getState ());
	}

	[Fact]
	public void FinishNowPriceIsSecondsLeftAtAcceleratePricePerHourAndAtLeastOne ()
	{
		// Item 211 with 600 seconds left costs x2; with 100 seconds left it shows x1, the one-gold
		// minimum.
		Farm (8, 1, 0, 0, 0);
		Open ();
		House.CreateNewItemTo (211);
		// CreateNewItemTo changes only the model; updateItemTo rebuilds the dialog's queue items
		// so that the cost label exists.
		ProduceDialog.instance.updateItemTo ();
		Player.Wait (0.1f);
		Assert.Equal ("x2", Label (D + "BgTo/ItemToBig(Clone)/SpriteAccelerate/cost"));
		House.getListItemTo () [0].setStartTime (TimeService.nowSec - 500);
		Player.Wait (0.1f);
		Assert.Equal ("x1", Label (D + "BgTo/ItemToBig(Clone)/SpriteAccelerate/cost"));
	}

	[Fact]
	public void ASlotIsRefusedWithoutGoldAndAtTheCap ()
	{
		// 3 gold is short of the 4 that the first slot costs. With 100 gold but the count forced
		// to 5, BuyItemTo refuses and takes no gold.
		Farm (8, 1, 0, 3, 0);
		Open ();
		Player.Click (D + "BgTo/BtnAdd");
		Ok ();
		Assert.Equal ("Not enough gold.", Label ("DialogInfo/LabelInfo"));
		Global.money2 = 100;
		Global.dicProduceToNum [102] = 5;
		ProduceDialog.instance.BuyItemTo ();
		Assert.Equal ("Reach max limit", Label ("DialogInfo/LabelInfo"));
		Assert.Equal (100, Global.money2);
	}

	[Fact]
	public void TheQueueIsSavedWithStartTimesAndAPaidFinishIsSavedAsOutput ()
	{
		// In the expected JSON, 209 has moved from itemTo to finished after the paid finish. 210
		// keeps a startTime of the first start plus 120, the end of 209's 120 seconds. Keys are
		// unquoted, list entries end in commas and sections are split by newlines.
		Farm (8, 1, 0, 0, 0);
		House.CreateNewItemTo (209);
		House.CreateNewItemTo (210);
		long start = House.getListItemTo () [0].getStartTime ();
		House.getListItemTo () [0].setAccFinish ();
		Assert.Equal ("{\nitemTo:[{id:210,status:0,startTime:" + (start + 120) + "},],\nfinished:[{id:209},],\n}", Json ());
	}
}
