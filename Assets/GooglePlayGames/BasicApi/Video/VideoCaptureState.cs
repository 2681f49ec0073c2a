using System;

namespace GooglePlayGames.BasicApi.Video
{
    /// <summary>
    /// Represents a snapshot of capturing state on the device.
    /// </summary>
    public interface VideoCaptureState
    {
        /// <summary>
        /// Get if the capture state is paused.
        /// </summary>
        /// <returns>True if capture is paused.</returns>
        bool IsPaused();

        /// <summary>
        /// Gets if overlay is showing.
        /// </summary>
        /// <returns>True if overlay is showing.</returns>
        bool IsOverlayShown();

        /// <summary>
        /// Gets if capturing has started.
        /// </summary>
        /// <returns>True if capturing.</returns>
        bool IsCapturing();

        /// <summary>
        /// Gets the capture duration
        /// </summary>
        /// <returns>Duration of the capture file</returns>
        TimeSpan GetCaptureDuration();

        /// <summary>
        /// Gets the <see cref="VideoCaptureMode"/> used in the capture.
        /// </summary>
        /// <returns>The capture mode used.</returns>
        VideoCaptureMode GetCaptureMode();

        /// <summary>
        /// Gets the <see cref="VideoQualityLevel"/> used in the capture.
        /// </summary>
        /// <returns>The capture quality mode used.</returns>
        VideoQualityLevel GetQualityLevel();

        /// <summary>
        /// Gets if the system is waiting for taking the user to confirm if they allow other
        /// content in app to be video captured.
        /// </summary>
        /// <returns>True if waiting for user confirmation.</returns>
        bool IsBlockingOverlaysRequestPending();
    }
}
