namespace GooglePlayGames.BasicApi.Nearby
{
    /// <summary>
    /// Message listener used for receiving endpoint discovery and message receiving updates.
    /// </summary>
    public interface IMessageListener
    {
        /// <summary>
        /// Called when a message is received from a connected endpoint. In
        /// order to receive messages from multiple endpoints, a different
        /// <see cref="GooglePlayGames.BasicApi.Nearby.IMessageListener"/> must be used to initiate a connection
        /// with each endpoint.
        /// </summary>
        /// <param name="remoteEndpointId">Identifier for the endpoint that sent the message.</param>
        /// <param name="data">Data that the remote endpoint sent.</param>
        /// <param name="isReliableMessage">Whether the data was sent as a reliable message or not.</param>
        void OnMessageReceived(string remoteEndpointId, byte[] data, bool isReliableMessage);
        
        /// <summary>
        /// Called when the remote endpoint is no longer connected.
        /// </summary>
        /// <param name="remoteEndpointId">Identifier for the endpoint that disconnected.</param>
        void OnRemoteEndpointDisconnected(string remoteEndpointId);
    }
}
