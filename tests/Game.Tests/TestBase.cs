using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test starts a fresh engine stand-in with its own save folder.
/// </summary>
public abstract class TestBase : IDisposable
{
	protected readonly string dataDir;

	protected TestBase()
	{
		Engine.Reset();
		FigGame.paused = false;
		PlayGameServices.signedIn = false;
		Swarm.loggedIn = false;
		Engine.rethrow = true;
		// A new run of the app starts with no menu-key repeat times; the game time starts at 0 again.
		((System.Collections.IDictionary)typeof(FigInputManager).GetField("axisAsButtonDict", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static).GetValue(null)).Clear();
		dataDir = Path.Combine(Path.GetTempPath(), "gametest-" + Guid.NewGuid().ToString("N"));
		Directory.CreateDirectory(dataDir);
		Application.persistentDataPath = dataDir;
	}

	public virtual void Dispose()
	{
		Engine.Reset();
		try { Directory.Delete(dataDir, true); } catch (IOException) { }
	}

	protected static void Frames(int n) { for (int i = 0; i < n; ++i) Engine.Step(); }

	/// <summary>Starts the game as the start does: the menu scene, with the save folder of this test.</summary>
	protected static void StartGame()
	{
		Program.Start();
		Engine.rethrow = true;
	}

	/// <summary>Runs start commands; fails on one the start cannot run.</summary>
	protected static void Do(params string[] inLines)
	{
		foreach (string line in inLines)
		{
			string result = Program.Run(line);
			Assert.True(result == null, line + ": " + result);
		}
	}

	protected static string Screen() { return Program.Run("screen"); }

	protected static bool Logged(string inText) { return Debug.history.Exists(l => l.Contains(inText)); }

	/// <summary>Changes the saved data through the data manager and restarts the game on it.</summary>
	protected static void Restart(System.Action<DORDANOR_DataManager> inChange)
	{
		inChange(DORDANOR_DataManager.instance);
		DORDANOR_DataManager.instance.Save();
		StartGame();
	}
}
