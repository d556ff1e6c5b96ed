namespace GooglePlayGames.BasicApi
{
    /// <summary>
    /// Video Capture mode.
    /// </summary>
    public enum VideoCaptureMode
    {
        /// <summary>
        /// The capture mode is unknown.
        /// Used internally.
        /// </summary>
        Unknown = -1,

        /// <summary>
        /// Capture mode to write to a file.
        /// </summary>
        File = 0,

        /// <summary>
        /// Capture mode to stream.
        /// </summary>
        Stream = 1
    }
}
