/*
 * Plays the farm scene end to end through Player and checks crops, stock, labels, prefs and save
 * files. Play writes prefs into this test's save and can also overwrite Farm1's save with 64
 * copies of one cell string. Restart then boots again so the game reads that save, enters the farm
 * and caches its first active farm in farm. Throttle and AutoWork drive whatever machine is
 * current, and Cells counts the matching cells of farm. Any test has to call Play first, because
 * farm stays unset until Restart runs.
 */
using System.IO;
using UnityEngine;
using Xunit;

public class FarmTests : GameTest
{
	/// <summary>
	/// Prefix for object paths inside the instantiated store panel; the store tests add the child
	/// path to it.
	/// </summary>
	const string Store = "StorePanel(Clone)/";
	FarmZx farm;

	/// <summary>
	/// Looked up on each read, so after BtnMachine or Hint switches the machine, Cur already
	/// returns the new one.
	/// </summary>
	static BaseMachine Cur { get { return Machines.instance.getCurMachine (); } }

	// A saved game played from the title into the farm: Farm1's cells saved as the given cell text
	// ({0}: the clock now), prefs as key, value pairs.
	void Play (string cell = null, params object[] prefs)
	{
		// The first Boot starts a game on this test's save so that the PlayerPrefs writes below go
		// into it; Restart boots a second time so the game loads them.
		Boot ();
		// Marks the save as past the tutorial, the same value GameTest.BootSaved uses.
		PlayerPrefs.SetInt ("PREF_GUIDE_STEP", 600);
		// prefs is read as key, value pairs, so an odd count or a non-string key or non-int value
		// throws here.
		for (int i = 0; i < prefs.Length; i += 2) {
			PlayerPrefs.SetInt ((string)prefs [i], (int)prefs [i + 1]);
		}
		if (cell != null) {
			// {0} becomes the current second, so a cell text such as "1,0,{0},120,0" is planted at
			// the moment of the test; the quotes make the cell a JSON string.
			string c = "\"" + string.Format (cell, TimeService.nowSec) + "\"";
			// All 64 cells get the same state, which is why the tests compare their counts against
			// 64.
			File.WriteAllText (Global.getJsonPath ("Farm1"), "{cells:[" + string.Join (",", System.Linq.Enumerable.Repeat (c, 64)) + "]}");
		}
		Restart ();
	}

	void Restart ()
	{
		Boot ();
		// The title needs 6 seconds before PlayCollider responds; the 2 seconds afterwards let the
		// farm scene load before lsActiveFarm is read.
		Player.Wait (6);
		Player.Click ("MainScene/PlayCollider");
		Player.Wait (2);
		// Only the first active farm is cached, even in tests that buy a second plot later.
		farm = FarmGroupZx.lsActiveFarm [0];
	}

	// The throttle lever dragged to full forward, where it stays when let go.
	static void Throttle ()
	{
		GameObject knob = Find ("VSlider/SpriteMove");
		knob.SendMessage ("OnPress", true);
		// The knob is pressed, the mouse raised by 164 and a drag sent with a zero delta; with
		// this offset the first test reads a speed of 5 six seconds later.
		EngineHost.mousePosition += new Vector3 (0, 164, 0);
		knob.SendMessage ("OnDrag", Vector2.zero);
		knob.SendMessage ("OnPress", false);
	}

	// Auto-work from Farm1's south-east corner, heading north, until the machine stops by itself.
	static void AutoWork ()
	{
		// Every auto run starts from the same spot, so the counts after it do not depend on where
		// the machine was before.
		Cur.transform.position = new Vector3 (6, 0, 4);
		Player.Wait (1);
		Player.Click ("Control/BtnAuto");
		Assert.True (Cur.IsAutoWork ());
		// The loop stops after 400 one-second waits, so a machine that never stops fails the
		// assert below instead of hanging the run.
		for (int i = 0; i < 400 && Cur.IsAutoWork (); i++) {
			Player.Wait (1);
		}
		Assert.False (Cur.IsAutoWork ());
	}

	/// <summary>
	/// Counts over farm only, which is the first active field.
	/// </summary>
	int Cells (System.Predicate<Wheat> match)
	{
		return farm.getListWheat ().FindAll (match).Count;
	}

	[Fact]
	public void WorkingHarvesterDrivenOverRipeWheatStoresAStripWithXp ()
	{
		Play ();
		Player.Click ("Control/BtnWork");
		Throttle ();
		Player.Wait (6);
		Assert.Equal (5, Cur.getSpeed (), 2);
		// 16 cells harvested while driving give 32 of item 201 and 32 xp, which is two of each per
		// cell.
		Assert.Equal (16, Cells (w => w.getWheatLevel () == Wheat.WheatLevel.Harvest));
		Assert.Equal (32, Info.getItemNum (201));
		Assert.Equal (32, Global.xp);
		// Holding right steering for a second turns the yaw into the range 20 to 90 degrees.
		Find ("Steel/SpriteRight").SendMessage ("OnPress", true);
		Player.Wait (1);
		Assert.InRange (Cur.transform.eulerAngles.y, 20, 90);
	}

	[Fact]
	public void AFullWarehouseLeavesTheCropStanding ()
	{
		// With 196 items already stored, two cells at two items each fill the 200 capacity shown
		// in HudTests, so 62 cells stay ripe and the full-warehouse message appears.
		Play (null, "Num222", 196);
		Player.Click ("Control/BtnWork");
		Throttle ();
		Player.Wait (6);
		Assert.Equal (62, Cells (w => w.isRipe ()));
		Assert.Equal ("Warehouse is full.", Label ("DialogInfo/LabelInfo"));
	}

	[Fact]
	public void AutoWorkHarvestsTheWholeFieldRowByRow ()
	{
		Play (null, "PREF_XP", 2000, "PREF_LEVEL", 11);
		AutoWork ();
		Assert.Equal (64, Cells (w => w.getWheatLevel () == Wheat.WheatLevel.Harvest));
		// Finishing west of minX shows the machine drove past the last row.
		Assert.True (Cur.transform.position.x < farm.minX);
	}

	[Fact]
	public void AutoWorkWithTheWidestHeaderHarvestsTheWholeFieldPastItsSides ()
	{
		// Same run as the previous test, but machine 104 has equipment 107 fitted.
		Play (null, "PREF_XP", 2000, "PREF_LEVEL", 11, "PREF_EQUIP_104", 107);
		AutoWork ();
		Assert.Equal (64, Cells (w => w.getWheatLevel () == Wheat.WheatLevel.Harvest));
	}

	[Fact]
	public void CultivatorThenSeederSowOneSeedACellUntilNoneIsLeft ()
	{
		// Cells start in state 2, with 20 of item 201 in stock and vehicle 122 owned; BtnMachine
		// switches to the tractor.
		Play ("2,0,0,0,0", "Num201", 20, "PREF_VEHICLE_122", 1);
		Player.Click ("Control/BtnMachine");
		AutoWork ();
		Assert.Equal (64, Cells (w => w.isCultivateState ()));
		// BtnUnload changes the hitched tool; the next line checks that it became the seeder.
		Player.Click ("Control/BtnUnload");
		Assert.True (Cur.GetTool ().isSeeder ());
		AutoWork ();
		// Each sown cell uses one seed, so 20 seeds sow 20 cells, then the stock runs out and the
		// message appears.
		Assert.Equal (20, Cells (w => w.isAlreadySeeder ()));
		Assert.Equal (0, Info.getItemNum (201));
		Assert.Equal ("Not enough seeds.", Label ("DialogInfo/LabelInfo"));
		// Sown cells are saved with "1,0," in front, while the cells as seeded here start with
		// "2,".
		Assert.Contains ("\"1,0,", File.ReadAllText (Global.getJsonPath ("Farm1")));
	}

	[Fact]
	public void SpreaderFertilizesGrowingCropsUntilItRunsOut ()
	{
		// Growing cells planted now with 300 seconds left, 5 of item 234 in stock and vehicle 125
		// owned.
		Play ("1,1,{0},300,0", "Num234", 5, "PREF_VEHICLE_125", 1);
		Player.Click ("Control/BtnMachine");
		Player.Click ("Control/BtnUnload");
		Assert.Equal ("5", Label ("Control/BtnChooseFert/LabelNum"));
		AutoWork ();
		// A fertilized cell's JSON ends in ",1"; only 5 cells get it, one for each unit in stock.
		Assert.Equal (5, Cells (w => w.getJson ().EndsWith (",1")));
		Assert.Equal ("Not enough fertilizer.", Label ("DialogInfo/LabelInfo"));
	}

	[Fact]
	public void CropsRipenOnTheClockAcrossARestartATapTellsTimeLeft ()
	{
		Play ("1,0,{0},120,0");
		Player.Tap ("Farm1/Wheat1");
		// A 120-second crop tapped right away shows between one and two minutes left, hence
		// "00:01:".
		Assert.StartsWith ("00:01:", Label ("DialogWheat/LabelInfo"));
		// Losing focus before Restart saves the farm, as HudTests shows, so the grow clock carries
		// on across the restart.
		Player.Focus (false);
		Restart ();
		Assert.False (farm.isAnyWheatYellow ());
		// Since the cells were planted, the boots and waits have used up between 5 and 30 of the
		// 120 seconds.
		Assert.InRange (farm.getListWheat () [0].GetGrowLeftTime (), 90, 115);
		Player.Wait (120);
		Assert.Equal (64, Cells (w => w.isRipe ()));
	}

	[Fact]
	public void SwitchedMachineAndToolAreRestoredOnTheNextStart ()
	{
		// Vehicle 122 is owned, so BtnMachine can switch to machine 102.
		Play (null, "PREF_VEHICLE_122", 1);
		Player.Click ("Control/BtnMachine");
		Assert.Equal (102, Cur.machineID);
		Player.Click ("Control/BtnUnload");
		Throttle ();
		Player.Wait (2);
		Vector3 at = Cur.transform.position;
		Player.Focus (false);
		Restart ();
		BaseMachine tractor = Machines.instance.getMachineById (102);
		// The precision of 1 compares the z positions rounded to one decimal place.
		Assert.Equal (at.z, tractor.transform.position.z, 1);
		Assert.True (tractor.GetTool ().isSeeder ());
	}

	[Fact]
	public void StoreSellsAHeaderAndAToolAndHitchesIt ()
	{
		// From 1200 cash the header and the tool together bring the balance down to 100; the final
		// machine purchase from tab 1 costs more than that, so the pay dialog opens.
		Play (null, "PREF_MONEY1", 1200);
		Player.Click ("HeadBar/StoreSetBg/BtnStore");
		Player.Click (Store + "SpriteSelectionBg/SpriteStoreTypeBg2");
		Player.Click (Store + "LabelPartName/SpritePartRightButton");
		Player.Click (Store + "SpriteDescBg/SpriteButton/MachineButton");
		Player.Click (Store + "SpriteDescBg/SpriteButton/PartButton");
		Assert.NotNull (Find ("HarvesterYellow(Clone)/HeadYellow2(Clone)"));
		Player.Click (Store + "SpriteSelectionBg/SpriteStoreTypeBg3");
		Player.Click (Store + "SpriteDescBg/SpriteButton/MachineButton");
		Player.Click (Store + "ToolsEquipGroup/BtnTractorGreen");
		Assert.True (Machines.instance.getMachineById (102).GetTool ().isSeeder ());
		Assert.Equal (100, Global.money1);
		Assert.Equal (1, PlayerPrefs.GetInt ("PREF_VEHICLE_122", 0));
		Player.Click (Store + "SpriteSelectionBg/SpriteStoreTypeBg1");
		Player.Click (Store + "SpriteDescBg/SpriteButton/MachineButton");
		Assert.NotNull (Find ("DialogPay(Clone)"));
	}

	[Fact]
	public void FieldPlotIsSoldWithinTheLevelLimitAtAGrowingPrice ()
	{
		// The first tap is refused at the starting level; after 10000 xp plot 2 costs 1000, which
		// leaves 1500, less than the 2000 plot 3 costs, so that purchase opens the pay dialog and
		// only two farms stay active.
		Play (null, "PREF_MONEY1", 2500);
		Player.Tap ("FarmGroup/CubeBuy2");
		Assert.Equal ("Level up to buy more fields.", Label ("DialogInfo/LabelInfo"));
		Global.AddXp (10000);
		Player.Tap ("FarmGroup/CubeBuy2");
		Assert.Equal ("x1000", Label ("DialogComfirm(Clone)/SpriteMoney/LabelPrice"));
		Player.Click ("DialogComfirm(Clone)/BtnOK");
		Assert.Equal (2, FarmGroupZx.lsActiveFarm.Count);
		// The FarmGroup save records the newly bought plot.
		Assert.Contains ("1,1,0", File.ReadAllText (Global.getJsonPath ("FarmGroup")));
		Player.Tap ("FarmGroup/CubeBuy3");
		Assert.Equal ("x2000", Label ("DialogComfirm(Clone)/SpriteMoney/LabelPrice"));
		Player.Click ("DialogComfirm(Clone)/BtnOK");
		Assert.NotNull (Find ("DialogPay(Clone)"));
		Assert.Equal (2, FarmGroupZx.lsActiveFarm.Count);
	}

	[Fact]
	public void HintPicksHarvesterForRipeCropsSeederForStockedSeed ()
	{
		// With the default ripe field the hint chooses machine 104.
		Play ();
		Player.Click ("Control/BtnMachine");
		Player.Click ("Container/Hint");
		Assert.Equal (104, Cur.machineID);
		// The second Play boots the same save again, with empty cells, no item 201 and 3 of item
		// 203; the hint then picks tractor 102 with the seeder and Pea as the crop.
		Play ("0,0,0,0,0", "Num201", 0, "Num203", 3);
		Player.Click ("Container/Hint");
		Assert.Equal (102, Cur.machineID);
		Assert.True (Cur.GetTool ().isSeeder ());
		Assert.Equal (Cons.ProType.Pea, Global.curChooseCrop);
		Assert.NotNull (Find ("PanelGuide(Clone)"));
	}

	[Fact]
	public void AutoMoveDrivesTheRouteToTheFieldsDropOffWaypoint ()
	{
		Play ();
		Transform plot = FarmGroupZx.instance.lsTrCubeBuy [12];
		Transform end = CubePos1.instance.dicEnd [plot];
		// For plot 12 the shortest path from its drop-off point is that point alone, so autoMoveTo
		// drives straight to it.
		Assert.Equal (new[] { end }, CubePos1.getMinDisPath (end, plot));
		Cur.autoMoveTo (plot);
		Player.Wait (40);
		Assert.InRange (Vector3.Distance (Cur.transform.position, end.position), 0, 4);
	}

	[Fact]
	public void SowingUsesASeedFertilizingCutsTimeOnceRipeYieldsTwo ()
	{
		// Cell 0 starts empty, with one of item 202 and two of item 235 in stock.
		Play ("0,0,0,0,0", "Num202", 1, "Num235", 2);
		Wheat cell = farm.getListWheat () [0];
		// On an uncultivated cell the first seeder pass only cultivates, so none of item 202 is
		// used.
		cell.cutBySeeder (Cons.ProType.Pea);
		Assert.True (cell.isCultivateState ());
		cell.cutBySeeder (Cons.ProType.Corn);
		Assert.Equal (0, Info.getItemNum (202));
		// The second pass sows Corn using the one seed of item 202, which gives 300 seconds to
		// grow.
		Assert.Equal (300, cell.GetGrowLeftTime ());
		Global.curChooseFert = 2;
		cell.cutBySpreader ();
		// A second spreader pass changes nothing: time goes from 300 to 150 once, and only one of
		// the two units of item 235 is used.
		cell.cutBySpreader ();
		Assert.Equal (150, cell.GetGrowLeftTime ());
		Assert.Equal (1, Info.getItemNum (235));
		Player.Wait (150);
		// Called with false, the harvester leaves the ripe crop standing; called with true, it
		// adds two of item 202, from 0 to 2.
		cell.cutByHarvester (false);
		Assert.True (cell.isRipe ());
		cell.cutByHarvester (true);
		Assert.Equal (2, Info.getItemNum (202));
	}
}
