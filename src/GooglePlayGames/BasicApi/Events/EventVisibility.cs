namespace GooglePlayGames.BasicApi.Events
{
    /// <summary>
    /// Visibility of an event.
    /// </summary>
    public enum EventVisibility
    {
        /// <summary>
        /// The event is not shown or accessible to the user.
        /// </summary>
        Hidden = 1,

        /// <summary>
        /// The event is shown normally to users.
        /// </summary>
        Revealed = 2
    }
}
