namespace GooglePlayGames.BasicApi.Quests
{
    /// <summary>
    /// Callback result codes for accept quest requests.
    /// </summary>
    public enum QuestAcceptStatus
    {
        /// <summary>
        /// The accept quest call succeeded.
        /// </summary>
        Success = 0,

        /// <summary>
        /// The accept quest call failed due to invalid input.
        /// </summary>
        BadInput = 1,

        /// <summary>
        /// The accept quest call failed due to an internal error.
        /// </summary>
        InternalError = 2,

        /// <summary>
        /// The accept quest call failed because the player is not signed in.
        /// </summary>
        NotAuthorized = 3,

        /// <summary>
        /// The accept quest call failed because of a network timeout.
        /// </summary>
        Timeout = 4,

        /// <summary>
        /// The accept quest call failed because the Quest is no longer available.
        /// </summary>
        /// <seealso cref="IQuest.IsEndingSoon"/>
        QuestNoLongerAvailable = 5,

        /// <summary>
        /// The accept quest call failed because the Quest has not started rotation.
        /// </summary>
        QuestNotStarted = 6
    }
}
