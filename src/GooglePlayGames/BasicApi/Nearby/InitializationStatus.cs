/*
 * Lists the outcomes of Nearby connections setup: success, a required version update, or an
 * internal error. With no explicit values, they are numbered 0, 1 and 2 in that order.
 */
namespace GooglePlayGames.BasicApi.Nearby
{
    /// <summary>
    /// Internal status codes to map to error codes in INearbyConnectionClientFactory.
    /// See <c>NearbyConnectionClientFactory</c> for documentation of the exact meaning of each
    /// status code.
    /// </summary>

    public enum InitializationStatus {
        Success,
        VersionUpdateRequired,
        InternalError
    }

}
