namespace GooglePlayGames.BasicApi
{

    /// <summary>
    /// Defines where to start a leaderboard data retrieval.
    /// </summary>

    public enum LeaderboardStart
    {
        /// <summary>
        /// Specifies to retrieve scores starting with the top score.
        /// </summary>
        TopScores = 1,

        /// <summary>
        /// Specifies to retrieve scores starting the the currently logged in player's score.
        /// </summary>
        PlayerCentered = 2,
    }

}
