namespace GooglePlayGames.BasicApi
{
    /// <summary>
    /// Defines the set of leaderboard collections that can be retrieved from Play Games
    /// services.
    /// </summary>

    public enum LeaderboardCollection
    {
        /// <summary>
        /// Represents the collection of leaderboards that all players in the game can see.
        /// </summary>
        Public = 1,
        /// <summary>
        /// Represents the collection of leaderboards only visible to players’ social circles.
        /// </summary>
        Social = 2
    }
}
