namespace GooglePlayGames.BasicApi.Nearby
{
    /// <summary>
    /// Discovery listener used for receiving endpoint discovery updates.
    /// </summary>
    public interface IDiscoveryListener
    {
        /// <summary>
        /// Called when an endpoint is discovered.
        /// </summary>.
        /// <param name="discoveredEndpoint">Endpoint that was discovered.</param>
        void OnEndpointFound(EndpointDetails discoveredEndpoint);
 
         /// <summary>
        /// Called when a once discovered endpoint is lost.
        /// </summary>.
        /// <param name="lostEndpointId">Identifier for the endpoint that was lost.</param>
        void OnEndpointLost(string lostEndpointId);
    }
}
