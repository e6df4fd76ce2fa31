/*
 * Exercises the title scene: Play, the daily sign-in bonus and its seven-day run, settings, the
 * limited offer and its countdown, the more-games mark and the back key. Most tests start from
 * BootSaved and read sprites, labels and Global values. Restart reboots the same save and waits,
 * so any check after it shows what was kept. LastClaim writes the sign-in state directly so that a
 * test can choose which day is offered.
 */
using System;
using System.IO;
using UnityEngine;
using Xunit;

public class TitleTests : GameTest
{
	const string Day = "SignPanel(Clone)/Container/Open/SpriteSignBg";
	const string Set = "SettingPanel(Clone)/Container/";

	/// <summary>
	/// The bridge's login count: the last claimed day, daysAgo before today, was index run of the run.
	/// </summary>
	static void LastClaim (int daysAgo, int run)
	{
		// Ticks over TicksPerDay gives a whole-day number; subtracting daysAgo sets the day of the
		// last claim.
		PlayerPrefs.SetInt ("BRIDGE_LOGIN_LAST", (int)(DateTime.Now.Date.Ticks / TimeSpan.TicksPerDay) - daysAgo);
		PlayerPrefs.SetInt ("BRIDGE_LOGIN_RUN", run);
	}

	static string Sprite (string path)
	{
		return Find (path).GetComponent<UISprite> ().spriteName;
	}

	void Restart ()
	{
		Boot ();
		Player.Wait (6);
	}

	[Fact]
	public void PlayLoadsTheSavedFarm ()
	{
		BootSaved (6);
		Player.Click ("MainScene/PlayCollider");
		Player.Wait (1);
		Assert.Equal ("sceneGame", Application.loadedLevelName);
		Assert.Equal (Cons.SceneType.GAME, Global.curScene);
	}

	[Fact]
	public void DailyBonusPaysTodayOnceAndIsKeptOnRestart ()
	{
		BootSaved (6);
		int money = Global.money1;
		Assert.Equal ("UI_mostly_forDailyBonus", Sprite (Day + "1"));
		// The second click on the same day pays nothing, so money rises by 200 only once.
		Player.Click (Day + "1");
		Player.Click (Day + "1");
		Assert.Equal (money + 200, Global.money1);
		Assert.True (Find (Day + "1/SpriteYes").active);
		Restart ();
		// After a claim the sign panel no longer opens by itself at start, but its button still
		// shows the claimed day.
		Assert.Null (Find ("SignPanel(Clone)"));
		Assert.Equal (money + 200, Global.money1);
		Player.Click ("MainScene/SpriteBtnSign");
		Assert.True (Find (Day + "1/SpriteYes").active);
		// Moving the saved clock one day forward makes the next boot offer day 2.
		File.WriteAllText (Path.Combine (save, "clock.txt"), (TimeService.nowSec + 86400).ToString ());
		Restart ();
		Assert.Equal ("UI_mostly_forDailyBonus", Sprite (Day + "2"));
	}

	[Fact]
	public void NextDayMovesOnAndMissedDayStartsAgain ()
	{
		Boot ();
		PlayerPrefs.SetInt ("PREF_GUIDE_STEP", 600);
		// Claimed yesterday at run index 2 (day 3): day 3 shows claimed and day 4 is offered.
		// Claimed two days ago: the run starts again at day 1.
		LastClaim (1, 2);
		Restart ();
		Assert.True (Find (Day + "3/SpriteYes").active);
		Assert.Equal ("UI_mostly_forDailyBonus", Sprite (Day + "4"));
		LastClaim (2, 2);
		Restart ();
		Assert.Equal ("UI_mostly_forDailyBonus", Sprite (Day + "1"));
		Assert.False (Find (Day + "3/SpriteYes").active);
	}

	[Fact]
	public void SettingsSwitchMusicSoundNotificationsAndAreKept ()
	{
		BootSaved (6);
		// Music off stops the background audio and music on starts it again. Sound and
		// notifications are left off, so the restart keeps 1, 0, 0.
		AudioSource bgm = SoundManager.instance.trBgm.audio;
		Assert.True (bgm.isPlaying);
		Player.Click ("MainScene/SpriteBtnSetting");
		Player.Click (Set + "SpriteMusicBg");
		Assert.False (bgm.isPlaying);
		Assert.Equal ("OFF", Label (Set + "SpriteMusicBg/LabelSwitch"));
		Player.Click (Set + "SpriteMusicBg");
		Assert.True (bgm.isPlaying);
		Player.Click (Set + "SpriteSoundBg");
		Player.Click (Set + "SpriteNotificationBg");
		Player.Click (Set + "SpriteBtnCred");
		Player.Click ("CredictsPanel(Clone)/SpriteBtnClose");
		Player.Wait (0.2f);
		Assert.Null (Find ("CredictsPanel(Clone)"));
		Restart ();
		Assert.Equal (new int[] { 1, 0, 0 }, new int[] { Global.isMusicOn, Global.isSoundOn, Global.isNtfOn });
		Player.Click ("MainScene/SpriteBtnSetting");
		Assert.Equal ("ON", Label (Set + "SpriteMusicBg/LabelSwitch"));
		Assert.Equal ("OFF", Label (Set + "SpriteSoundBg/LabelSwitch"));
		Assert.Equal ("OFF", Label (Set + "SpriteNotificationBg/LabelSwitch"));
	}

	[Fact]
	public void LimitedOfferBuyIsUnpaidAndGrantsNothing ()
	{
		BootSaved (6);
		int money1 = Global.money1, money2 = Global.money2;
		Player.Click ("MainScene/SpriteBtnLimitSell");
		// The countdown starts just under 72 hours. Buying changes no money and sets neither
		// LimitBuy nor adFree, and the button stays shown.
		Assert.StartsWith ("71:59:", Label ("LimitSellPanel(Clone)/Container/Time"));
		Player.Click ("LimitSellPanel(Clone)/Container/SpriteBtnBuy");
		Assert.Equal (new int[] { money1, money2, 0, 0 }, new int[] { Global.money1, Global.money2, Global.LimitBuy, Global.adFree });
		Assert.True (Find ("MainScene/SpriteBtnLimitSell").active);
		Player.Click ("LimitSellPanel(Clone)/Container/Close");
		Player.Wait (0.2f);
		Assert.Null (Find ("LimitSellPanel(Clone)"));
	}

	[Fact]
	public void MoreGamesClearsItsRedMarkForGood ()
	{
		BootSaved (6);
		// Clicking more games hides the red mark, and it stays hidden after a restart.
		Assert.True (Find ("MainScene/SpriteMoreGameRed").active);
		Player.Click ("MainScene/MoreGameCollider");
		Assert.False (Find ("MainScene/SpriteMoreGameRed").active);
		Restart ();
		Assert.False (Find ("MainScene/SpriteMoreGameRed").active);
	}

	[Fact]
	public void BackKeyClosesTheTopDialogThenAsksToQuit ()
	{
		BootSaved (6);
		// The first escape closes the sign panel shown at start. The next one opens the quit
		// dialog, where cancel keeps the game running and OK sets quit.
		Player.Command ("key escape");
		Player.Wait (0.2f);
		Assert.Null (Find ("SignPanel(Clone)"));
		Player.Command ("key escape");
		Player.Click ("DialogQuit(Clone)/SpriteBtnCancel");
		Assert.Null (Find ("DialogQuit(Clone)"));
		Assert.False (EngineHost.quit);
		Player.Command ("key escape");
		Player.Click ("DialogQuit(Clone)/SpriteBtnOk");
		Assert.True (EngineHost.quit);
	}

	[Fact]
	public void BonusTableDaysOneToSevenPigOnceThenEightGold ()
	{
		BootSaved (6);
		Player.Click ("SignPanel(Clone)/Container/SpriteBtnOK");
		// Expected pay per pass: coins for days 1 to 5, five gold on day 6, the pig and nothing
		// else on day 7, then a repeat of day 7 that pays 8 gold.
		int[] coins = { 200, 250, 300, 350, 400, 0, 0, 0 };
		int[] gold = { 0, 0, 0, 0, 0, 5, 0, 8 };
		for (int d = 0; d < 8; d++) {
			int day = Math.Min (d, 6);
			// day stays 6 for the last two passes. Pass 0 dates the last claim two days back so
			// the run restarts; later passes claim yesterday at index day - 1, so today is day +
			// 1.
			LastClaim (day == 0 ? 2 : 1, day - 1);
			int money1 = Global.money1, money2 = Global.money2;
			Player.Click ("MainScene/SpriteBtnSign");
			// The day-7 label shows x1 until the pig has been given, then x8.
			Assert.Equal (d < 7 ? "x1" : "x8", Label (Day + "7/LabelNum"));
			Player.Click (Day + (day + 1));
			Assert.Equal (money1 + coins [d], Global.money1);
			Assert.Equal (money2 + gold [d], Global.money2);
			Player.Click ("SignPanel(Clone)/Container/SpriteBtnOK");
			Player.Wait (0.2f);
		}
		Assert.Equal (1, PlayerPrefs.GetInt ("PREF_SIGN_SEVEN", 0));
		Assert.Equal (1, PlayerPrefs.GetInt ("PREF_SIGN_PIG", 0));
	}

	[Fact]
	public void OfferTimeLeftCountsThreeDaysFromStartThenExpires ()
	{
		BootSaved (6);
		// A start 2 days and 1 hour ago leaves 23 of the 72 hours, with 2 seconds allowed for the
		// wait.
		Global.StartGameTime = TimeService.nowSec - 2 * 86400 - 3600;
		Player.Wait (1);
		long left = MainScene.instance.GetLimitTimeLeft ();
		Assert.InRange (left, 23 * 3600 - 2, 23 * 3600);
		Assert.Equal (Mh.formatTimeWithHour ((int)left), Label ("SpriteBtnLimitSell/LabelLimitTime"));
		// Moving the start 23 more hours back ends the offer: time left is 0 and the button hides.
		Global.StartGameTime -= 23 * 3600;
		Player.Wait (1);
		Assert.Equal (0, MainScene.instance.GetLimitTimeLeft ());
		Assert.False (Find ("MainScene/SpriteBtnLimitSell").active);
		// A saved start 3 days and 1 hour back keeps the button hidden after a restart, with the
		// label at 00:00:00.
		PlayerPrefs.SetString ("PREF_START_TIME", (TimeService.nowSec - 3 * 86400 - 3600).ToString ());
		Restart ();
		Assert.False (Find ("MainScene/SpriteBtnLimitSell").active);
		Assert.Equal ("00:00:00", Label ("SpriteBtnLimitSell/LabelLimitTime"));
	}
}
