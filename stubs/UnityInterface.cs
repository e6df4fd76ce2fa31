// The native device bridge stand-in: billing never completes, ads/rate/more games/analytics/notifications are only logged, login days come from the calendar date of the game clock.
using System;
using UnityEngine;

public static class UnityInterface
{
	const string KEY_LOGIN_LAST = "BRIDGE_LOGIN_LAST";
	const string KEY_LOGIN_RUN = "BRIDGE_LOGIN_RUN";

	public static void Init() { Debug.Log("[bridge] Init"); }

	public static void HideFakeLoading() { Debug.Log("[bridge] HideFakeLoading"); }

	public static bool IsHighScene() { return true; }

	public static bool IsNetWorkAvailable() { return true; }

	public static void logEvent(string category, string action, string label)
	{
		Debug.Log("[bridge] logEvent " + category + " " + action + " " + label);
	}

	// Index 0-6 of today's unclaimed day in the run of consecutive days, -1 when today is claimed.
	public static int GetLogindays()
	{
		int last = PlayerPrefs.GetInt(KEY_LOGIN_LAST, 0);
		int run = PlayerPrefs.GetInt(KEY_LOGIN_RUN, 0);
		if (last == Today()) return -1;
		if (last == Today() - 1 && run < 6) return run + 1;
		return 0;
	}

	// Index of the last claimed day of the current run, -1 when none.
	public static int GetLogindaysAlready()
	{
		int last = PlayerPrefs.GetInt(KEY_LOGIN_LAST, 0);
		int run = PlayerPrefs.GetInt(KEY_LOGIN_RUN, 0);
		if (last == Today() || (last == Today() - 1 && run < 6)) return run;
		return -1;
	}

	public static void SetLoginBonus()
	{
		int day = GetLogindays();
		if (day < 0) return;
		PlayerPrefs.SetInt(KEY_LOGIN_RUN, day);
		PlayerPrefs.SetInt(KEY_LOGIN_LAST, Today());
		PlayerPrefs.Save();
	}

	static int Today()
	{
		return (int)(DateTimeOffset.FromUnixTimeSeconds((long)EngineHost.Clock).LocalDateTime.Date.Ticks / TimeSpan.TicksPerDay);
	}

	public static void CloseFeatureView() { Debug.Log("[bridge] CloseFeatureView"); }

	public static void ShowFeatherView() { Debug.Log("[bridge] ShowFeatherView: nothing shown"); }

	public static void ShowFullScreenExt() { Debug.Log("[bridge] ShowFullScreenExt: nothing shown"); }

	public static void CloseFullScreen() { Debug.Log("[bridge] CloseFullScreen"); }

	public static bool isFullScreenShowing() { return false; }

	public static void ShowMoreGames() { Debug.Log("[bridge] ShowMoreGames: nothing shown"); }

	public static void Rate() { Debug.Log("[bridge] Rate: nothing shown"); }

	// No store here: the purchase never completes and nothing is granted.
	public static void OnGoodClick(int goodIndex)
	{
		Debug.Log("[bridge] OnGoodClick " + goodIndex + ": no billing, nothing granted");
	}

	public static void SetNotification(int id, string title, string text, long delayMs)
	{
		Debug.Log("[bridge] SetNotification " + id + " in " + delayMs + " ms: " + title + ": " + text);
	}

	public static void CancelNotification(int count)
	{
		Debug.Log("[bridge] CancelNotification " + count);
	}
}
