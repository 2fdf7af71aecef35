namespace GooglePlayGames.BasicApi.Events
{

    /// <summary>
    /// Defines the visibility for an event.
    /// </summary>
    public enum EventVisibility
    {
        /// <summary>
        /// The event visibility is hidden.
        /// </summary>
        Hidden = 1,

        /// <summary>
        /// The event visibility is revealed.
        /// </summary>
        Revealed = 2
    }

}
