using UnityEngine;

/// <summary>Scene 1: the game.</summary>
public static class GameScene
{
	public static void Build()
	{
	}
}
