using System;

namespace GooglePlayGames.BasicApi.Video
{
    /// <summary>
    /// Represents information about the device running this game and information about the device
    /// that can affect the start of video capture.
    /// </summary>
    public interface VideoCapabilities
    {
        /// <summary>
        /// Gets a list of the supported capture modes for this device
        /// </summary>
        /// <returns>Array of capture modes</returns>
        VideoCaptureMode[] SupportedCaptureModes();

        /// <summary>
        /// Gets a list of the supported capture video levels for this device
        /// </summary>
        /// <returns>Array of video capture levels.</returns>
        VideoQualityLevel[] SupportedQualityLevels();

        /// <summary>
        /// Returns whether the device has access to enough storage to save captured video.
        /// </summary>
        /// <returns>true if the device can save, false if not</returns>
        bool IsCapturingSupported();
    }
}
