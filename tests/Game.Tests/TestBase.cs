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
		Engine.rethrow = true;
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
}
