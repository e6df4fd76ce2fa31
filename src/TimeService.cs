using UnityEngine;

/// <summary>
/// The game clock in seconds: the wall clock at first use, then advanced by the engine's real time.
/// </summary>
public static class TimeService
{
	private static long startSec = -1;

	public static long nowSec
	{
		get
		{
			if(startSec < 0)
			{
				startSec = System.DateTimeOffset.UtcNow.ToUnixTimeSeconds();
			}
			return startSec + (long)Time.realtimeSinceStartup;
		}
	}

	private static System.DateTime now()
	{
		return System.DateTimeOffset.FromUnixTimeSeconds(nowSec).LocalDateTime;
	}

	public static int getHour()
	{
		return now().Hour;
	}

	public static int getMinite()
	{
		return now().Minute;
	}

	/// <summary>
	/// Seconds from now until that clock time today (negative when it has passed).
	/// </summary>
	public static long GetSpanTimeFromNow(int hour, int minute, int second)
	{
		System.DateTime n = now();
		System.DateTime target = new System.DateTime(n.Year, n.Month, n.Day, hour, minute, second);
		return (long)(target - n).TotalSeconds;
	}
}
