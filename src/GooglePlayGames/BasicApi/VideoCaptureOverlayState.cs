namespace GooglePlayGames.BasicApi
{
    /// <summary>
    /// Video Capture Overlay state.
    /// </summary>
    public enum VideoCaptureOverlayState
    {
        /// <summary>
        /// The state of the capture overlay is unknown.
        /// Used internally.
        /// </summary>
        Unknown = -1,

        /// <summary>
        /// Indicates that the capture overlay is drawn, but video
        /// capture has not begun.
        /// </summary>
        Shown = 1,

        /// <summary>
        /// Indicates that the overlay has started.
        /// </summary>
        Started = 2,

        /// <summary>
        /// Indicates that the overlay has stopped.
        /// </summary>
        Stopped = 3,

        /// <summary>
        /// Indicates that the overlay has been dismissed.
        /// </summary>
        Dismissed = 4
    }
}
