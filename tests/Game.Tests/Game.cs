using System;
using System.Globalization;
using System.IO;
using System.Threading;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// A fresh start of the game for each test: an empty save folder, the engine cleared, and the
/// scenes registered as the start registers them.
/// </summary>
public abstract class GameTest : IDisposable
{
	protected readonly string saveFolder = Path.Combine(Path.GetTempPath(), "cricket-tests-" + Guid.NewGuid().ToString("N"));

	protected GameTest()
	{
		Thread.CurrentThread.CurrentCulture = CultureInfo.InvariantCulture;
		Directory.CreateDirectory(saveFolder);
		Environment.SetEnvironmentVariable("PERSISTENT_DATA_PATH", saveFolder);
		Host.Reset();
		GooglePlayGames.PlayGamesPlatform.Reset();
		Host.output = new StringWriter();
	}

	/// <summary>Starts the game as Program.Main does and runs frames until the main menu is up.</summary>
	protected static void StartGame()
	{
		Program.Start();
		Host.Frames(3);
	}

	/// <summary>What a button press does, then a frame.</summary>
	protected static void Click(string method, string arg = null)
	{
		Host.Click(null, method, arg);
		Host.Frame();
	}

	protected static string Screen { get { return Host.Show(); } }

	public void Dispose()
	{
		Directory.Delete(saveFolder, true);
	}
}
