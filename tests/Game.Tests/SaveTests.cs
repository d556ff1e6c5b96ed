/*
 * Round-trips data through RmsManager.SaveData and loadUserGameData under a key. It checks that
 * plain fields, a list and an array of player data come back equal, and that a key holding an
 * object outside the game's save types loads as null.
 */
using System;
using System.Collections.Generic;
using Xunit;

public class SaveTests : GameTest
{
	[Fact]
	public void SavedUserDataLoadsBackEqual()
	{
		RmsManager.UserData data = new RmsManager.UserData { coinsEarned = 1234, asianUnlockstatus = 999, fieldSettings = new List<int> { 3, 4 } };
		data.multiplayerPlayers = new GameManager.TeamPlayersData[1];
		data.multiplayerPlayers[0].playerName = "Player 1";
		data.multiplayerPlayers[0].bowlingSkill = 2.5f;
		RmsManager.SaveData("UserData", data);

		RmsManager.UserData again = (RmsManager.UserData)RmsManager.loadUserGameData("UserData");
		Assert.Equal(1234, again.coinsEarned);
		Assert.Equal(999, again.asianUnlockstatus);
		Assert.Equal(new[] { 3, 4 }, again.fieldSettings);
		Assert.Equal("Player 1", again.multiplayerPlayers[0].playerName);
		Assert.Equal(2.5f, again.multiplayerPlayers[0].bowlingSkill);
	}

	[Fact]
	public void SaveHoldingAnOutsideTypeIsRefused()
	{
		// System.Version is not a game save type, so loading this key must give null instead of
		// the object.
		RmsManager.SaveData("quick_play", new Version(1, 2));
		Assert.Null(RmsManager.loadUserGameData("quick_play"));
	}
}
