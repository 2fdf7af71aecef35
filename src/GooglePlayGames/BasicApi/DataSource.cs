namespace GooglePlayGames.BasicApi
{

    /// <summary>
    /// Source from which to obtain data, local or remote.  Local data is
    /// obtained from a cache that may return data older than last acquired
    /// from a remote service.  Use the remote service to get current data.
    /// </summary>
    public enum DataSource
    {
        /// <summary>
        /// Get the data from cache if it is available in the cache,
        /// otherwise get the data from the network.
        /// </summary>
        ReadCacheOrNetwork = 0,
        /// <summary>
        /// Get the data from the network only.
        /// </summary>
        ReadNetworkOnly = 1,
    }

}
