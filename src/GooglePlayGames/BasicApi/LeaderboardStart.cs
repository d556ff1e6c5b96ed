namespace GooglePlayGames.BasicApi
{
    /// <summary>
    /// Dictates where in the leaderboard the loaded scores
    /// should start from.
    /// </summary>
    public enum LeaderboardStart
    {
        /// <summary>
        /// Indicates that the scores should start from the top
        /// scores in the leaderboard.
        /// </summary>
        TopScores = 1,

        /// <summary>
        /// Indicates that the scores should start from the player's
        /// score and should include the player's score and scores
        /// above and below it.
        /// </summary>
        PlayerCentered = 2
    }
}
