namespace GooglePlayGames.BasicApi.Nearby
{
    /// <summary>Listener used to discover nearby endpoints.</summary>
    /// Callbacks for this class are invoked on the game's main thread.
    public interface IDiscoveryListener
    {

        /// <summary>
        /// Called when an endpoint is found that matches the specified
        /// connection request parameters.
        /// </summary>
        /// <param name="discoveredEndpoint">The details of the discovered endpoint.</param>
        void OnEndpointFound(EndpointDetails discoveredEndpoint);

        /// <summary>
        /// Called when a previously discovered endpoint is no longer reachable.
        /// </summary>
        /// <param name="lostEndpointId">The ID of the endpoint that was lost.</param>
        void OnEndpointLost(string lostEndpointId);
    }
}
