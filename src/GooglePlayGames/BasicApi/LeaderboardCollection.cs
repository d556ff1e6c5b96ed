namespace GooglePlayGames.BasicApi
{

    /// <summary>
    /// Leaderboard collection.
    /// </summary>
    public enum LeaderboardCollection
    {
        /// <summary>
        /// The public leaderboard collection, shown to all players.
        /// </summary>
        Public = 1,

        /// <summary>
        /// The social leaderboard collection, which consists of only this player's 
        /// friends and themselves.
        /// </summary>
        Social = 2
    }
}
