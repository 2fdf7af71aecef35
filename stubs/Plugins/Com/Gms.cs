// Stand-in of the games-service Java bindings: the types that src/Com names only in declarations.
namespace Com.Google.Android.Gms.Common.Api
{
    public class Status { }
    public class GoogleApiClient { }
    public interface PendingResult<R> where R : Result { }
}

namespace Com.Google.Android.Gms.Games.Stats
{
    public interface PlayerStats { }
    public interface Stats_LoadPlayerStatsResultObject : Stats_LoadPlayerStatsResult { }
}
