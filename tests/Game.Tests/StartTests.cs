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
}
