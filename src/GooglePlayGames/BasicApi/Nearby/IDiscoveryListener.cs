namespace GooglePlayGames.BasicApi.Nearby
{
    /// <summary>
    /// Version of IDiscoveryListener used for Defining callbacks for Nearby discovery events in
    /// scripting languages like C#.
    /// </summary>
    public interface IDiscoveryListener
    {
        /// <summary>
        /// Called when the endpoint with the given endpoint id is found. Endpoints are
        /// uniquely identified using combination of serviceId and endpointId.
        /// </summary>
        /// <param name="discoveredEndpoint">Details of the endpoint discovered.</param>
        void OnEndpointFound(EndpointDetails discoveredEndpoint);

        /// <summary>
        /// Called when the endpoint with the given endpoint id is lost.
        /// </summary>
        /// <param name="lostEndpointId">The unique identifier of the endpoint lost.</param>
        void OnEndpointLost(string lostEndpointId);
    }
}
