/*
 * Checks the cattle ranch (building 104) through its dialog and the RanchController of each
 * cowshed slot: buying cows, feeding, finishing early with gold, collecting milk, restarts and the
 * saved JSON. Farm writes a level-3 save with the ranch bought between two boots, then plays into
 * the farm; OpenCowshed also taps the cowshed to open its dialog. The saved slots form a JSON list
 * whose status numbers the tests compare: 0 empty, 1 hungry, 2 eating, 3 full and 4 collecting.
 * Cow takes a zero-based slot index, while the RanchItem objects are numbered from 1.
 */
using System;
using System.IO;
using UnityEngine;
using Xunit;
using Status = RanchController.RanchStatus;

public class RanchTests : GameTest
{
	// A saved game past the tutorial with the cattle ranch bought, played into the farm.
	void Farm (int money1, int cowFeed)
	{
		Boot ();
		PlayerPrefs.SetInt ("PREF_GUIDE_STEP", 600);
		PlayerPrefs.SetInt ("PREF_LEVEL", 3);
		PlayerPrefs.SetInt ("PREF_MONEY1", money1);
		PlayerPrefs.SetInt ("PREF_BUILDING_104", 1);
		// Num222 holds the cow feed count.
		PlayerPrefs.SetInt ("Num222", cowFeed);
		Boot ();
		Player.Wait (6);
		Player.Click ("MainScene/PlayCollider");
		Player.Wait (3);
	}

	void OpenCowshed (int money1 = 1000, int cowFeed = 20)
	{
		Farm (money1, cowFeed);
		Player.Tap ("CowshedHouseCube");
		Player.Wait (1);
	}

	static void Buy ()
	{
		// Each call confirms one purchase, filling the slots in order from index 0.
		Player.Click ("PanelMission/SpriteAdd");
		Player.Click ("DialogComfirm(Clone)/BtnOK");
	}

	// The feed icon sits under slot 5; slot 1 is up-left of it, slot 2 straight up.
	static void FeedSlot (int slot)
	{
		// Slot 1 gets x -120 and every other slot gets x 0, so this helper can reach only slots 1
		// and 2.
		Player.Drag ("PanelMission/SpriteFeed", slot == 1 ? -120 : 0, 240);
	}

	static RanchController Cow (int i)
	{
		return CowshedHouse.instance.getController (i);
	}

	static string Json ()
	{
		return File.ReadAllText (Global.getJsonPath ("CowshedHouse"));
	}

	[Fact]
	public void TheRanchShowsSixEmptySlotsItsCountsAndTheModelStage ()
	{
		// Before any purchase, each of the MAX_COUNT slots shows its lock and no animal, and the
		// model stage shows only its background.
		OpenCowshed ();
		Assert.Equal ("Cattle Ranch", Label ("DialogRanch(Clone)/Background/LabelTitle"));
		Assert.Equal ("x0", Label ("PanelMission/LabelProductNum"));
		Assert.Equal ("x20", Label ("PanelMission/LabelFeedNum"));
		Assert.Equal ("UI_passture_cow", Find ("PanelMission/IconAnimal").GetComponent<UISprite> ().spriteName);
		for (int i = 1; i <= BaseRanchHouse.MAX_COUNT; i++) {
			Assert.True (Find ("PanelMission/RanchItem" + i + "/SpriteLock").active);
			Assert.False (Find ("PanelMission/RanchItem" + i + "/SpriteAnimal").active);
		}
		Assert.True (Find ("UIModelShow/Bg").active);
		Assert.False (Find ("UIModelShow/Cow/Body").active);
	}

	[Fact]
	public void BuyingTwoCowsPaysCashAndSavesThemHungryThenTooLittleCashOpensPay ()
	{
		// 250 cash buys two cows at 100 each, leaving 50; the third buy opens Pay, and slot index
		// 2 stays Empty.
		OpenCowshed (250);
		Buy ();
		Buy ();
		Assert.Equal (50, Global.money1);
		Assert.Equal ("UI_passture_hungry", Find ("RanchItem2/SpriteAnimal").GetComponent<UISprite> ().spriteName);
		Assert.True (Find ("UIModelShow/Cow/Body").active);
		Assert.Contains ("{status:1,eatStartTime:0},{status:1,eatStartTime:0},{status:0,", Json ());
		Buy ();
		Assert.NotNull (Find ("DialogPay(Clone)"));
		Assert.Equal (50, Global.money1);
		Assert.Equal (Status.Empty, Cow (2).GetStatus ());
	}

	[Fact]
	public void DraggingFeedOntoAHungryCowUsesOneFeedAndWithoutFeedNothingHappens ()
	{
		// With one feed the first cow starts eating and the count drops to x0; the second drag
		// finds no feed, so that cow stays Hungry.
		OpenCowshed (1000, 1);
		Buy ();
		Buy ();
		FeedSlot (1);
		Assert.Equal (Status.Eating, Cow (0).GetStatus ());
		Assert.Equal ("x0", Label ("PanelMission/LabelFeedNum"));
		Assert.Equal ("UI_passture_eat1", Find ("RanchItem1/SpriteAnimal").GetComponent<UISprite> ().spriteName);
		FeedSlot (2);
		Assert.Equal (Status.Hungry, Cow (1).GetStatus ());
		// Split(':')[2] takes getJson's text after its second colon, the eat start time, which the
		// saved file must also hold.
		Assert.Contains ("{status:2,eatStartTime:" + Cow (0).getJson ().Split (':') [2], Json ());
	}

	[Fact]
	public void FinishNowPaysGoldForTheLeftTimeAndMakesTheCowFull ()
	{
		OpenCowshed ();
		Buy ();
		FeedSlot (1);
		// The price is 12 gold per hour of eating left, at least 1: 1200 seconds gives 4. The 20
		// in the money check is the gold the save starts with.
		long cost = Math.Max (1, Cow (0).GetEatLeftTime () * 12 / 3600);
		Player.Click ("RanchItem1/SpriteAccelerate");
		Assert.Equal ("x" + cost, Label ("DialogComfirm(Clone)/SpriteMoney/LabelPrice"));
		Player.Click ("DialogComfirm(Clone)/BtnOK");
		Assert.Equal (20 - cost, Global.money2);
		Assert.Equal (Status.Full, Cow (0).GetStatus ());
		Assert.Contains ("{status:3,", Json ());
	}

	[Fact]
	public void TappingAFullCowCollectsMilkUnlessTheWarehouseIsFull ()
	{
		OpenCowshed ();
		Buy ();
		Buy ();
		FeedSlot (1);
		FeedSlot (2);
		// setFull skips the eating time so that both cows can be collected at once.
		Cow (0).setFull ();
		Cow (1).setFull ();
		Player.Click ("RanchItem1");
		Player.Click ("PanelMission/ItemRight/SpriteClick");
		Assert.Equal (1, Info.getItemNum (205));
		Assert.Equal ("x1", Label ("PanelMission/LabelProductNum"));
		Assert.Equal (Status.Collecting, Cow (0).GetStatus ());
		// Collecting lasts under 1.5 seconds before the cow turns Hungry again.
		Player.Wait (1.5f);
		Assert.Equal (Status.Hungry, Cow (0).GetStatus ());
		// Adding item 201 up to the remaining capacity fills the warehouse, so the second collect
		// is refused and that cow stays Full.
		Info.addNum (201, Info.GetCapacityRemain ());
		Player.Click ("RanchItem2");
		Player.Click ("PanelMission/ItemRight/SpriteClick");
		Assert.Equal ("Warehouse is full.", Label ("DialogInfo/LabelInfo"));
		Assert.Equal (1, Info.getItemNum (205));
		Assert.Equal (Status.Full, Cow (1).GetStatus ());
	}

	[Fact]
	public void AfterARestartTheCowGoesOnEatingAndFeedsTheReminder ()
	{
		// Ten seconds of eating plus the restart and load waits leave 1100 to 1190 of the 1200
		// seconds. GetNtfRanchInfo then reports item 205 with that same time in milliseconds.
		OpenCowshed ();
		Buy ();
		FeedSlot (1);
		Player.Wait (10);
		Player.Focus (false);
		Boot ();
		Player.Wait (6);
		Player.Click ("MainScene/PlayCollider");
		Player.Wait (3);
		Assert.Equal (Status.Eating, Cow (0).GetStatus ());
		long left = Cow (0).GetEatLeftTime ();
		Assert.InRange (left, 1100, 1190);
		HouseFunc.instance.GetNtfRanchInfo ();
		Assert.True (Global.ntf_ranch);
		Assert.Equal (205, Global.ntf_ranch_type);
		Assert.Equal (left * 1000, Global.ntf_ranch_time);
	}

	[Fact]
	public void TheDaySevenSignInPigArrivesOnce ()
	{
		Boot ();
		PlayerPrefs.SetInt ("PREF_GUIDE_STEP", 600);
		// Ticks over TicksPerDay gives a whole-day number. A last claim yesterday at run index 5
		// makes today the seventh day.
		PlayerPrefs.SetInt ("BRIDGE_LOGIN_LAST", (int)(DateTime.Now.Date.Ticks / TimeSpan.TicksPerDay) - 1);
		PlayerPrefs.SetInt ("BRIDGE_LOGIN_RUN", 5);
		Boot ();
		Player.Wait (6);
		Player.Click ("Open/SpriteSignBg7");
		Player.Click ("Container/SpriteBtnOK");
		Player.Wait (1);
		Player.Click ("MainScene/PlayCollider");
		Player.Wait (3);
		// The pig arrives Hungry in the first pig slot and PREF_SIGN_PIG drops to 0; the restart
		// must not add a second pig.
		Assert.Equal (Status.Hungry, PigHouse.instance.getController (0).GetStatus ());
		Assert.Equal (0, PlayerPrefs.GetInt ("PREF_SIGN_PIG", -1));
		Player.Focus (false);
		Boot ();
		Player.Wait (6);
		Player.Click ("MainScene/PlayCollider");
		Player.Wait (3);
		Assert.Equal (Status.Hungry, PigHouse.instance.getController (0).GetStatus ());
		Assert.Equal (Status.Empty, PigHouse.instance.getController (1).GetStatus ());
	}

	[Fact]
	public void ACowEatsForItsEatTimeThenIsFullAndGivesOneMilk ()
	{
		// Works on slot index 5 directly, with no dialog open.
		Farm (1000, 20);
		RanchController cow = Cow (5);
		// press returns false for an empty slot and for an eating cow; it collects only when the
		// cow is Full.
		Assert.False (cow.press ());
		cow.SetHungry ();
		cow.feed ();
		Assert.Equal (1200, cow.GetEatLeftTime ());
		Player.Wait (60);
		Assert.InRange (cow.GetEatLeftTime (), 1139, 1141);
		// After 60 of 1200 seconds, the rate is 60 / 1200 = 0.05.
		Assert.Equal (0.05f, cow.getEatRate (), 2);
		Assert.False (cow.press ());
		// A start 1200 seconds back has used up the whole eat time, so reading it gives Full with
		// a rate of 1.
		cow.readJson (JSONNode.Parse ("{status:2,eatStartTime:" + (TimeService.nowSec - 1200) + "}"));
		Assert.Equal (Status.Full, cow.GetStatus ());
		Assert.Equal (1f, cow.getEatRate ());
		Assert.True (cow.press ());
		Assert.Equal (Status.Hungry, cow.GetStatus ());
		Assert.Equal (1, Info.getItemNum (205));
	}

	[Fact]
	public void FinishNowCostsAtLeastOneGoldAndNeedsTheGold ()
	{
		OpenCowshed ();
		Buy ();
		// One second left gives 1 * 12 / 3600 = 0, which is raised to the one-gold minimum; with
		// no gold the confirm is refused and the cow keeps eating.
		Cow (0).readJson (JSONNode.Parse ("{status:2,eatStartTime:" + (TimeService.nowSec - 1199) + "}"));
		Global.money2 = 0;
		Player.Click ("RanchItem1/SpriteAccelerate");
		Assert.Equal ("x1", Label ("DialogComfirm(Clone)/SpriteMoney/LabelPrice"));
		Player.Click ("DialogComfirm(Clone)/BtnOK");
		Assert.Equal ("Not enough gold.", Label ("DialogInfo/LabelInfo"));
		Assert.Equal (Status.Eating, Cow (0).GetStatus ());
	}

	[Fact]
	public void EverySlotIsSavedAndReadBackAndACollectingCowComesBackHungry ()
	{
		Farm (1000, 20);
		// Slots 0 to 2 are saved as hungry, eating and full; slot index 3 is still empty.
		Cow (0).SetHungry ();
		Cow (1).feed ();
		Cow (2).setFull ();
		CowshedHouse.instance.WriteJson ();
		// slot 4 was saved while its milk showed (Collecting)
		string json = Json ();
		// The first status:0 belongs to slot index 3. Replacing those 10 characters with status:4
		// makes it look saved while its milk showed.
		int k = json.IndexOf ("{status:0,");
		File.WriteAllText (Global.getJsonPath ("CowshedHouse"), json.Substring (0, k) + "{status:4," + json.Substring (k + 10));
		long left = Cow (1).GetEatLeftTime ();
		Boot ();
		Player.Wait (6);
		Player.Click ("MainScene/PlayCollider");
		Player.Wait (3);
		// A collecting slot loads back as Hungry. The eating cow's time left falls by about the 9
		// seconds of waits, allowing 8 to 12.
		Assert.Equal (new[] { Status.Hungry, Status.Eating, Status.Full, Status.Hungry, Status.Empty },
			new[] { Cow (0).GetStatus (), Cow (1).GetStatus (), Cow (2).GetStatus (), Cow (3).GetStatus (), Cow (4).GetStatus () });
		Assert.InRange (Cow (1).GetEatLeftTime (), left - 12, left - 8);
	}
}
