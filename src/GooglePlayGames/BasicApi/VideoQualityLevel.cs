namespace GooglePlayGames.BasicApi
{

    /// <summary>
    /// Video Quality level.
    /// </summary>
    public enum VideoQualityLevel
    {
        /// <summary>
        /// The quality level is unknown.
        /// Used internally.
        /// </summary>
        Unknown = -1,

        /// <summary>
        /// Video quality level - 480p
        /// </summary>
        SD = 0,

        /// <summary>
        /// Video quality level - 720p
        /// </summary>
        HD = 1,

        /// <summary>
        /// Video quality level - 1080p
        /// </summary>
        XHD = 2,

        /// <summary>
        /// Video quality level - 2160p
        /// </summary>
        FullHD = 3
    }
}
