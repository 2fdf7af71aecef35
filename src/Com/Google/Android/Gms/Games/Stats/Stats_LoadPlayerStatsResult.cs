using Com.Google.Android.Gms.Common.Api;

namespace Com.Google.Android.Gms.Games.Stats
{
	/// <summary>
	/// The result returned when calling Stats.loadPlayerStats
	/// </summary>
	public interface Stats_LoadPlayerStatsResult : Result
	{
		/// <summary>
		/// If getStatus().isSuccess(), returns the player stats for the signed-in player.
		/// If not, returns null. </summary>
		/// <returns> playerstats for the signed-in player </returns>
		PlayerStats getPlayerStats();
	}
}
