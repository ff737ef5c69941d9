namespace GooglePlayGames.BasicApi.Nearby
{
    /// <summary>Listener used to receive messages from nearby endpoints.</summary>
    /// Callbacks for this class are invoked on the game's main thread.
    public interface IMessageListener
    {

        /// <summary>Called when a message is received.</summary>
        /// <param name="remoteEndpointId">The ID of the discovered endpoint.</param>
        /// <param name="data">The raw data received from the endpoint.</param>
        /// <param name="isReliableMessage">True if the message was sent reliably.</param>
        void OnMessageReceived(string remoteEndpointId, byte[] data, bool isReliableMessage);

        /// <summary>
        /// Called when a remote endpoint is disconnected, either by a call to
        /// DisconnectFromEndpoint, or if the connection is lost for any reason.
        /// </summary>
        /// <param name="remoteEndpointId">The ID of the endpoint that was disconnected.</param>
        void OnRemoteEndpointDisconnected(string remoteEndpointId);
    }
}
