namespace GooglePlayGames.BasicApi.Nearby
{
    /// <summary>
    /// Message listener used for receiving reliable and unreliable messages.
    /// </summary>
    public interface IMessageListener
    {
        /// <summary>
        /// Called when we receive message from remote endpoint.
        /// </summary>
        /// <param name="remoteEndpointId">Remote endpoint id.</param>
        /// <param name="data">Data.</param>
        /// <param name="isReliableMessage">If set to <c>true</c> is reliable message.</param>
        void OnMessageReceived(string remoteEndpointId, byte[] data,
            bool isReliableMessage);

        /// <summary>
        /// Called for remote endpoint disconnected.
        /// </summary>
        /// <param name="remoteEndpointId">Remote endpoint identifier.</param>
        void OnRemoteEndpointDisconnected(string remoteEndpointId);
    }
}
