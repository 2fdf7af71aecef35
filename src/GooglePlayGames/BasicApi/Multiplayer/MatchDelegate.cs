namespace GooglePlayGames.BasicApi.Multiplayer
{
	/// <summary>
	/// Delegate to receive turn based match updates.
	/// </summary>

	public delegate void MatchDelegate(TurnBasedMatch match, bool shouldAutoLaunch);

}
