using System;
using System.Globalization;
using System.Threading;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// The game's start: registers the two scenes built in code, loads the splash scene and runs the
/// engine's frame loop on the commands read from standard input.
/// </summary>
public static class Program
{
	public static void Main(string[] args)
	{
		CultureInfo.DefaultThreadCurrentCulture = CultureInfo.InvariantCulture;
		Thread.CurrentThread.CurrentCulture = CultureInfo.InvariantCulture;
		Start();
		Host.Run(Console.In);
	}

	/// <summary>Registers the scenes and loads scene 0, as the player does at launch.</summary>
	public static void Start()
	{
		SceneManager.Register(0, SplashScene.Build);
		SceneManager.Register(1, GameScene.Build);
		SceneManager.LoadScene(0);
	}
}
