namespace GooglePlayGames.BasicApi
{
    /// <summary>
    /// Leaderboard time span.
    /// </summary>
    public enum LeaderboardTimeSpan
    {
        /// <summary>
        /// The daily time span. This causes only scores from the last day to be shown.
        /// </summary>
        Daily = 1,

        /// <summary>
        /// The weekly time span. This causes only scores from the last week to be shown.
        /// </summary>
        Weekly = 2,

        /// <summary>
        /// The all time time span. This shows all^H^H^H^H most scores.
        /// </summary>
        AllTime = 3
    }
}
