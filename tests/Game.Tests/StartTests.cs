/*
 * Follows the game from boot: a returning player's load screen and title, a first launch that goes
 * straight into the tutorial farm, and quitting from the farm back to the title with money saved.
 */
using UnityEngine;
using Xunit;

public class StartTests : GameTest
{
	[Fact]
	public void ReturningPlayerSeesTipAndBarThenTitle ()
	{
		Boot ();
		// A guide step of 600 sends the boot through the load screen to the title.
		PlayerPrefs.SetInt ("PREF_GUIDE_STEP", 600);
		Boot ();
		Player.Wait (2.5f);
		Assert.Equal (Cons.SceneType.LOAD, Global.curScene);
		Assert.NotEqual ("", Label ("Load/Tip"));
		// Midway through loading, the progress bar is 40 to 60 wide.
		int half = Find ("Load/Progress").GetComponent<UISprite> ().width;
		Assert.InRange (half, 40, 60);
		Player.Wait (3);
		Assert.Equal (Cons.SceneType.MAIN, Global.curScene);
		Assert.NotNull (MainScene.instance);
		Assert.True (Find ("MainScene/PlayCollider").active);
	}

	[Fact]
	public void FirstLaunchBootsTheFarmIntoTheTutorial ()
	{
		// With no saved guide step, the boot skips the title and starts and saves guide step 1.
		Boot ();
		Player.Wait (6);
		Assert.Equal (Cons.SceneType.GAME, Global.curScene);
		Assert.Null (Find ("FakeLoad"));
		Assert.Equal (1, Global.curGuideStep);
		Assert.NotNull (Machines.instance.getCurMachine ());
		Assert.Equal (2, Find ("Machines").transform.childCount);
		Assert.True (FarmGroupZx.lsActiveFarm.Count > 0);
		Assert.Equal ("1", Label ("HeadBar/SpriteExp/LabelLevel"));
		Assert.Equal (1, PlayerPrefs.GetInt ("PREF_GUIDE_STEP", 0));
	}

	[Fact]
	public void QuitToTitleSavesAndLoadsTheTitle ()
	{
		BootSaved (6);
		Player.Click ("MainScene/PlayCollider");
		Player.Wait (1);
		Assert.Equal (Cons.SceneType.GAME, Global.curScene);
		Global.money1 = 4321;
		Global.QuitGameDialog ();
		Player.Wait (1);
		Player.Click ("DialogComfirm(Clone)/BtnOK");
		Player.Wait (2);
		Assert.Equal (Cons.SceneType.MAIN, Global.curScene);
		Assert.NotNull (MainScene.instance);
		Assert.Equal (4321, PlayerPrefs.GetInt ("PREF_MONEY1", 0));
	}
}
