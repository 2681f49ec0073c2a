using System;

namespace GooglePlayGames.BasicApi.Video
{
    /// <summary>
    /// This interface exposes a more modern API on top of Android MediaProjection.
    /// Unlike Android's API MediaProjection APIs, this interface does not require a
    /// permission dialog to capture video. However, the first time the user opens the overlay
    /// a dialog will be displayed.
    /// Use <see cref="PlayGamesPlatform.Video"/>IsCaptureSupported()
    /// to check for support before using any function
    /// on this interface.
    /// </summary>
    public interface IVideoClient
    {
        /// <summary>
        /// Gets the capabilities of the device that affect video capture.
        ///
        /// The callback will be passed a response status that will be ResponseStatus.VALID
        /// if the request was success or another error code if not.
        /// </summary>
        /// <param name="callback">Callback to handle response.</param>
        void GetCaptureCapabilities(Action<ResponseStatus, VideoCapabilities> callback);

        /// <summary>
        /// Shows video capture overlay with buttons for start/stop capture, share captured video
        /// and modify capture settings.
        ///
        /// Typically a capture session starts when user presses start button and ends when
        /// user presses stop, with the captured video available when user presses share.
        /// </summary>
        void ShowCaptureOverlay();

        /// <summary>
        /// Gets a snapshot of the video capture state of the game.
        ///
        /// The callback will be passed a response status that will be ResponseStatus.VALID
        /// if the request was success or another error code if not.
        /// </summary>
        /// <param name="callback">Callback to handle response.</param>
        void GetCaptureState(Action<ResponseStatus, VideoCaptureState> callback);

        /// <summary>
        /// Determines if I can record a short clip video.
        ///
        /// The callback will be passed a response status that will be ResponseStatus.VALID
        /// if the request was success or another error code if not.
        ///
        /// The bool value of callback will be values if the request is successful:
        /// -true indicates the system is ready and it's possible to capture video from
        /// this point
        /// -false indicates the system is not ready
        /// </summary>
        /// <param name="captureMode">The mode that video capture should use.</param>
        /// <param name="callback">Callback to handle response.</param>
        void IsCaptureAvailable(VideoCaptureMode captureMode, Action<ResponseStatus, bool> callback);

        /// <summary>
        /// Determines if video capture is supported on the device.
        /// If this returns false all other calls will fail.
        ///
        /// Support may change as the device state changes and the states could
        /// cause methods to return false:
        /// Example: device in landscape rotation lock and user rotates device to portrait,
        /// video capture will be marked unsupported when the device is rotated.
        ///
        /// </summary>
        /// <returns>True if capture is supported.</returns>
        bool IsCaptureSupported();

        /// <summary>
        /// Registers an <see cref="CaptureOverlayStateListener"/> for the overlay events. The
        /// listener will be used to notify the game when the user has interacted with the overlay.
        /// This will override any previously registered listener.
        /// </summary>
        /// <param name="listener">Listener for the callback methods</param>
        void RegisterCaptureOverlayStateChangedListener(CaptureOverlayStateListener listener);

        /// <summary>
        /// Unregisters an <see cref="CaptureOverlayStateListener"/> previously passed into
        /// <see cref="RegisterCaptureOverlayStateChangedListener(CaptureOverlayStateListener)"/>.
        /// Does nothing if the listener was not the previously registered listener or was null.
        /// </summary>
        void UnregisterCaptureOverlayStateChangedListener();
    }
}
