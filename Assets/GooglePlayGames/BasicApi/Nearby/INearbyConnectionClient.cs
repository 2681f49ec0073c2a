using GooglePlayGames.OurUtils;
using System.Linq;

namespace GooglePlayGames.BasicApi.Nearby
{
    /// <summary>
    /// Implemented by the caller to follow endpoints during discovery. An id passed to
    /// OnEndpointLost refers to an endpoint that went away, so drop any state kept for it under
    /// that id.
    /// </summary>
    public interface IDiscoveryListener
    {
        /// <summary>Called when a remote endpoint is discovered and is available for connection</summary>
        /// <param name="discoveredEndpoint">The endpoint that was found</param>
        void OnEndpointFound(EndpointDetails discoveredEndpoint);

        /// <summary>Called when a remote endpoint has gone away</summary>
        /// <param name="lostEndpointId">Id of the endpoint that has been lost</param>
        void OnEndpointLost(string lostEndpointId);
    }

    /// <summary>
    /// Implemented by the caller to receive messages from connected endpoints. When
    /// isReliableMessage is false the data came by the fast, unreliable path, so do not count on
    /// every such message arriving.
    /// </summary>
    public interface IMessageListener
    {
        /// <summary>Called when the local client receives a message from another device</summary>
        /// <param name="remoteEndpointId">the sender of the message</param>
        /// <param name="data">the data received</param>
        /// <param name="isReliableMessage">true if the data was delivered via a reliable message, false if fast (unreliable)</param>
        void OnMessageReceived(string remoteEndpointId, byte[] data, bool isReliableMessage);

        /// <summary>Called if the endpoint responds that it wants to disconnect</summary>
        /// <param name="remoteEndpointId">Endpoint that is disconnecting.</param>
        void OnRemoteEndpointDisconnected(string remoteEndpointId);
    }

    /**
     * <summary> Results when initializing the Nearby API.</summary>
     *
     * <remarks>Client code can handle initialization state to manage discoverability, either at an
     * application level or in specific activities</remarks>
     */
    public enum InitializationStatus
    {
        // The client successfully initialized and is discoverable via the Nearby API.
        Success = 0,

        // Initialization failed due to an outdated API version, need to update the client
        VersionUpdateRequired,

        // Encountered an unrecoverable error, typically due to a bad package name causing a
        // security exception
        InternalError,
    }
}
