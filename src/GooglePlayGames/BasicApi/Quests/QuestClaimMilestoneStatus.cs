namespace GooglePlayGames.BasicApi.Quests
{
    /// <summary>
    /// Callback result codes for claim milestone requests.
    /// </summary>
    public enum QuestClaimMilestoneStatus
    {
        /// <summary>
        /// The claim milestone call succeeded.
        /// </summary>
        Success = 0,

        /// <summary>
        /// The claim milestone call failed due to invalid input.
        /// </summary>
        BadInput = 1,

        /// <summary>
        /// The claim milestone call failed due to an internal error.
        /// </summary>
        InternalError = 2,

        /// <summary>
        /// The claim milestone call failed because the player is not signed in.
        /// </summary>
        NotAuthorized = 3,

        /// <summary>
        /// The claim milestone call failed because of a network timeout.
        /// </summary>
        Timeout = 4,

        /// <summary>
        /// The claim milestone call failed because the milestone has already been claimed.
        /// </summary>
        MilestoneAlreadyClaimed = 5,

        /// <summary>
        /// The claim milestone call failed because no milestones were available to be claimed.
        /// </summary>
        MilestoneClaimFailed = 6,
    }
}
