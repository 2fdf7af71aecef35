using Com.Google.Android.Gms.Common.Api;

namespace Com.Google.Android.Gms.Games.Stats
{
	/// <summary>
	/// An interface for interacting with player stats.
	/// </summary>
	public interface Stats
	{
		/// <summary>
		/// Loads the player stats for the currently signed-in player.
		/// </summary>
		/// <param name="apiClient"> the client for an authenticated user </param>
		/// <param name="forceReload"> if true, this call will clear any locally cached data and
		///                    attempt to fetch the latest data from the server. This would
		///                    commonly be used for something like a pull-to-refresh. Normally, if
		///                    player stats are locally cached, the data will be returned
		///                    immediately without actually fetching data from the server. </param>
		/// <returns> a pending result with the player's stats </returns>
		PendingResult<Stats_LoadPlayerStatsResultObject> loadPlayerStats(GoogleApiClient apiClient, bool forceReload);
	}
}
