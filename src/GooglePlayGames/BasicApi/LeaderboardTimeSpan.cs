namespace GooglePlayGames.BasicApi
{

    /// <summary>
    /// Defines time range for which a leaderboard should be retrieved.
    /// </summary>

    public enum LeaderboardTimeSpan
    {
        /// <summary>
        /// Scores submitted within the real world past 24 hours.
        /// </summary>
        Daily = 1,

        /// <summary>
        /// Scores submitted in the real world past 7 days.
        /// </summary>
        Weekly = 2,

        /// <summary>
        /// All scores across time.
        /// </summary>
        AllTime = 3,
    }
}
