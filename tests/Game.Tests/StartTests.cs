using System;
using UnityEngine;
using Xunit;

public class StartTests : GameTest
{
	[Fact]
	public void MainMenuShowsTheSavedCoins()
	{
		RmsManager.SaveData("UserData", new RmsManager.UserData { coinsEarned = 1234 });
		StartGame();
		Assert.Contains("panel main_menu", Screen);
		Assert.Contains("coins_label: 1234", Screen);
		Assert.Empty(Host.Errors);
	}

	/// <summary>The game scene's first frame sets the mode and asks for sign-in again, after the splash's was turned down.</summary>
	[Fact]
	public void GameStartSignsInAfterTheSplashsWasDeclined()
	{
		Environment.SetEnvironmentVariable("PLAY_GAMES_DECLINE", "1");
		try
		{
			StartGame();
		}
		finally
		{
			Environment.SetEnvironmentVariable("PLAY_GAMES_DECLINE", null);
		}
		Assert.True(GooglePlayGames.PlayGamesPlatform.Instance.IsAuthenticated());
		Assert.Equal(GameManager.GameModes.IPL_2017, GameManager.getInstance().getGameMode());
		Assert.Contains("panel main_menu", Screen);
		Assert.Empty(Host.Errors);
	}
}
