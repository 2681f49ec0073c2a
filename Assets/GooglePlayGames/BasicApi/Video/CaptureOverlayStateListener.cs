using UnityEngine;
using GooglePlayGames.OurUtils;

namespace GooglePlayGames.BasicApi.Video
{
    /// <summary>
    /// Here to abstract the CaptureOverlayStateListener callback from call because Android
    /// BackgroundThread is not Unity's main thread.
    /// </summary>
    public interface CaptureOverlayStateListener
    {
        /// <summary>
        /// Called when the capture overlay changes state.
        /// </summary>
        /// <param name="overlayState">Current state of the overlay.</param>
        void OnCaptureOverlayStateChanged(VideoCaptureOverlayState overlayState);
    }
}
