namespace GooglePlayGames.BasicApi
{

    /// <summary>
    /// Determines where the APIs should get data from.
    /// </summary>
    public enum DataSource
    {
        /// <summary>
        /// Indicates that local cache should be checked
        /// first, and network should be used only if
        /// the data is not available locally (or is stale).
        /// </summary>
        ReadCacheOrNetwork = 0,

        /// <summary>
        /// Indicates that the API operation should
        /// only be performed against the server;
        /// local cache should be ignored and bypassed.
        /// </summary>
        ReadNetworkOnly = 1
    }
}
