using System;
using System.IO;
using UnityEngine;
using Xunit;

// The game keeps its state in statics, as a Unity player does: one test at a time.
[assembly: CollectionBehavior (DisableTestParallelization = true)]

/// <summary>
/// A test plays the game through the start's player on a save folder of its own.
/// </summary>
public abstract class GameTest : IDisposable
{
	protected readonly string save = Path.Combine (Path.GetTempPath (), "gametest-" + Guid.NewGuid ().ToString ("N"));

	/// <summary>
	/// Starts the game as a new process on this test's save.
	/// </summary>
	protected void Boot ()
	{
		Player.Boot (save);
	}

	/// <summary>
	/// A saved game past the tutorial, started again and played into the scene it loads.
	/// </summary>
	protected void BootSaved (float seconds)
	{
		Boot ();
		PlayerPrefs.SetInt ("PREF_GUIDE_STEP", 600);
		Boot ();
		Player.Wait (seconds);
	}

	protected static GameObject Find (string path)
	{
		return Player.Find (path);
	}

	protected static string Label (string path)
	{
		return Find (path).GetComponent<UILabel> ().text;
	}

	public void Dispose ()
	{
		Assert.Equal (0, EngineHost.errors);
		if (Directory.Exists (save)) {
			Directory.Delete (save, true);
		}
	}
}
