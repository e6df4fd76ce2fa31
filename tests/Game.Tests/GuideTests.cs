/*
 * Walks the tutorial guide by chapters. Resume saves a guide step and prefs, boots again and
 * enters the farm. Go runs Player text commands and then checks Global.curGuideStep. Field applies
 * one machine action to every cell of the first farm, so a step can be reached without driving.
 * Each chapter test starts from the step where the previous one ended. The theories check where a
 * restarted save resumes and which steps let input through, and the last test checks that a guide
 * notification moves only the step waiting for it.
 */
using System;
using System.IO;
using UnityEngine;
using Xunit;

public class GuideTests : GameTest
{
	/// <summary>
	/// A saved game at the guide step (and prefs), started again and played from the title into the farm.
	/// </summary>
	void Resume (int step, params object[] prefs)
	{
		// PlayerPrefs can only be set after a Boot, and the second Boot loads them, as in the
		// other test classes.
		Boot ();
		PlayerPrefs.SetInt ("PREF_GUIDE_STEP", step);
		for (int i = 0; i < prefs.Length; i += 2) {
			PlayerPrefs.SetInt ((string)prefs [i], (int)prefs [i + 1]);
		}
		Boot ();
		Player.Wait (6);
		Player.Click ("MainScene/PlayCollider");
		Player.Wait (3);
	}

	/// <summary>
	/// The player's commands, then the guide step they lead to.
	/// </summary>
	static void Go (int step, params string[] commands)
	{
		// All commands run before the single check, so the steps they pass through along the way
		// are not asserted.
		foreach (string c in commands) {
			Player.Command (c);
		}
		// When no commands are given this only checks the current step, which is how the tests
		// confirm a step that Field or a direct call reached.
		Assert.Equal (step, Global.curGuideStep);
	}

	static void Field (Action<Wheat> work)
	{
		// Every cell gets the action at once; the 0.1-second wait lets the guide react to the
		// result.
		FarmGroupZx.lsActiveFarm [0].getListWheat ().ForEach (work);
		Player.Wait (0.1f);
	}

	/// <summary>
	/// Each command is a verb followed by an object path, the form Player.Command takes.
	/// </summary>
	const string Npc = "click PanelGuide(Clone)/Widget", Ok = "click DialogComfirm(Clone)/BtnOK", Map = "click HeadBar/StoreSetBg/BtnMap";

	[Fact]
	public void BasicsGoFromTheFirstHarvestThroughTheStoreToSowing ()
	{
		// A fresh save with no guide step set, so the tutorial begins and one NPC click reaches
		// step 2.
		Boot ();
		Player.Wait (6);
		Go (2, Npc);
		Assert.False (DialogGuide.instance.trLabel.gameObject.activeInHierarchy);
		Go (3, "drag Control/VSlider/SpriteMove 0 100");
		Go (4, "click Control/Steel/SpriteLeft");
		Go (5, "click Control/BtnWork", "wait 4");
		Assert.NotNull (Find ("Guide/FarmArrowCube1/FarmArrow(Clone)"));
		// Harvesting every cell directly completes step 5's field goal, and Go(6) then only
		// confirms the step.
		Field (w => w.cutByHarvester (true));
		Go (6);
		Assert.Equal (1, Global.curLevel);
		Go (9, Npc, Npc, "click Control/BtnMachine");
		Assert.NotNull (Find ("Guide/FarmCollider2(Clone)"));
		Field (w => w.cutByCultivator ());
		Go (12, Npc, "click HeadBar/StoreSetBg/BtnStore");
		Go (13, "click SpriteSelectionBg/SpriteStoreTypeBg3");
		Go (15, "click SpriteButton/MachineButton");
		Go (17, "click ToolsEquipGroup/BtnTractorGreen", "click StorePanel(Clone)/Background/SpriteClose");
		Go (18, Npc);
		Field (w => w.cutBySeeder (Cons.ProType.Wheat));
		Go (19);
		Assert.Equal (2, Find ("Guide").transform.childCount);
		Go (51, Npc);
		// Step 51 is also written to prefs, so a restart would start from it.
		Assert.Equal (51, PlayerPrefs.GetInt ("PREF_GUIDE_STEP", 0));
	}

	[Fact]
	public void MissionsChapterDeliversTheFirstOrderAndEndsWithTheRatePrompt ()
	{
		Resume (19, "Num201", 10);
		Go (52, Npc);
		Go (53, "click HeadBar/StoreSetBg/BtnMission", "wait 1");
		Go (56, "click MissionNote/Note1", "click MissionBoard(Clone)/BtnGet", "click SpriteNPC/Widget");
		Go (58, "click MissionBoard(Clone)/Background/SpriteClose");
		Assert.True (UIEventListener.isGuideEnable);
		// Console output is captured to check the rate call; finally puts the real writer back
		// even if Go throws.
		StringWriter log = new StringWriter ();
		TextWriter console = Console.Out;
		Console.SetOut (log);
		try {
			Go (58, Npc, "click RatePanel(Clone)/BtnYes");
		} finally {
			Console.SetOut (console);
		}
		Assert.Contains ("[bridge] Rate", log.ToString ());
	}

	[Fact]
	public void CattleRanchChapterOpensAtLevelThreeAndEndsInTheDairy ()
	{
		// 199 xp plus 1 reaches 200, the level-3 threshold, which opens the upgrade dialog this
		// chapter starts from.
		Resume (58, "PREF_LEVEL", 2, "PREF_XP", 199);
		Global.AddXp (1);
		Go (103, "click DialogUpgrade(Clone)/BtnOK", Npc, Map, "wait 1");
		Go (105, "click SmallPic/Icon104", "click SmallPic/BtnGo", "wait 1");
		Go (107, "tap CowshedHouseCube", Ok, "wait 1");
		Go (110, Npc, "click PanelMission/SpriteAdd", Ok, "wait 1");
		Go (112, Npc, "drag PanelMission/SpriteFeed -120 240");
		Go (114, "click RanchItem1/SpriteAccelerate", Ok, "wait 1");
		Go (116, "click ItemRight/SpriteClick", "wait 1");
		Go (118, "click DialogUpgrade(Clone)/BtnOK", "click DialogRanch(Clone)/Background/SpriteClose");
		Go (201, "click Control/BtnClose");
	}

	[Fact]
	public void DairyChapterUnlocksTheDairyFreeAndMakesTheFirstCream ()
	{
		Resume (116, "PREF_LEVEL", 4, "PREF_XP", 210, "Num205", 1);
		Go (203, Npc, Map, "wait 1");
		Go (205, "click SmallPic/Icon102", "click SmallPic/BtnGo", "wait 1");
		Go (206, "tap MilkHouse");
		// Cash remains at 1000, the starting amount, after the dairy is opened.
		Assert.Equal (1000, Global.money1);
		Go (209, "drag BgFrom/ItemFrom1 -62 -199", "click ItemToBig(Clone)/SpriteAccelerate", Ok);
		Go (213, "click ItemFinished/ProduceFinishedItem(Clone)");
		Assert.True (UIEventListener.isGuideEnable);
	}

	[Fact]
	public void FarmChapterOpensWithTheSecondFieldAndEndsAtItsPlot ()
	{
		Resume (213, "PREF_LEVEL", 5, "PREF_XP", 499);
		// 499 plus 1 crosses into the level that opens this chapter.
		Global.AddXp (1);
		Go (501, "click DialogUpgrade(Clone)/BtnOK", Ok, "wait 1");
		Go (503, Npc, Map, "wait 1");
		Go (505, "click SmallPic/Icon0", "click SmallPic/BtnGo", "wait 1");
		Go (506, "tap CubeBuy2");
		Assert.True (UIEventListener.isGuideEnable);
	}

	[Fact]
	public void TrainChapterOpensAtTheStationAndEndsWithTheDelivery ()
	{
		Resume (506, "PREF_LEVEL", 6, "PREF_XP", 699);
		// 699 plus 1 raises the level and opens the station chapter.
		Global.AddXp (1);
		Go (403, "click DialogUpgrade(Clone)/BtnOK", Npc, Map, "wait 1");
		Go (405, "click SmallPic/Icon115", "click SmallPic/BtnGo", "wait 1");
		Go (407, "tap BoardB", Npc);
		Go (409, "click Crate1/Box", "click BoardRight/ButtonGain");
		Go (411, Npc, "click OpenGroup/ButtonDeliver");
		Assert.True (UIEventListener.isGuideEnable);
	}

	[Theory]
	[InlineData (3, 4)]
	[InlineData (9, 7)]
	[InlineData (12, 11)]
	[InlineData (18, 17)]
	[InlineData (54, 51)]
	[InlineData (58, 58)]
	[InlineData (115, 101)]
	[InlineData (209, 201)]
	[InlineData (406, 401)]
	[InlineData (504, 501)]
	public void ANewStartResumesAtTheChapterStartOrNotAtAll (int saved, int resumed)
	{
		// A saved step resumes either at itself or at another step; for example 115 resumes at 101
		// and 3 moves on to 4.
		Resume (saved);
		Assert.Equal (resumed, Global.curGuideStep);
		// Guide input is enabled only when the step did not move, which in this data is the case
		// only for 58.
		Assert.Equal (saved == resumed, UIEventListener.isGuideEnable);
	}

	[Theory]
	[InlineData (52, false)]
	[InlineData (58, true)]
	public void OnlyTheFinishingStepsUnlockInput (int step, bool unlocked)
	{
		Boot ();
		Player.Wait (6);
		// Jumps straight to a step with no restart; at 52 the store click is blocked, at 58 it
		// opens the store.
		Guide.instance.SendMessage (step);
		Player.Click ("HeadBar/StoreSetBg/BtnStore");
		Assert.Equal (unlocked, UIEventListener.isGuideEnable);
		Assert.Equal (unlocked, Find ("StorePanel(Clone)") != null);
	}

	[Fact]
	public void ANotificationMovesOnlyTheStepWaitingForIt ()
	{
		Boot ();
		Player.Wait (6);
		Guide.instance.SendMessage (3);
		// At step 3 the VSlider notification leaves the step at 3.
		Guide.instance.SendGuideNotification (Guide.GUIDE_NOTIFICATION_VSLIDER);
		Go (3);
		Guide.instance.SendGuideNotification (Guide.GUIDE_NOTIFICATION_STEEL);
		// The first steel notification moves step 3 to 4; the second one is not the one step 4
		// waits for, so the step stays at 4.
		Guide.instance.SendGuideNotification (Guide.GUIDE_NOTIFICATION_STEEL);
		Go (4);
		// Owning vehicle 122 lets the store's seeder choice move step 12 on to 15.
		Global.dicMachineOwn [122] = 1;
		Guide.instance.SendMessage (12);
		Guide.instance.SendGuideNotification (Guide.GUIDE_NOTIFICATION_STORE_CHOOSE_SEEDER);
		Go (15);
		Machines.instance.SwitchToMachine (102);
		Guide.instance.SendMessage (56);
		Guide.instance.SendGuideNotification (Cons.GuideType.DelelteOpenDialog);
		Go (57);
	}
}
