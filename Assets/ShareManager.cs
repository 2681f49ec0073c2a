using System.Collections;
using Localization;
using UnityEngine;

/// <summary>
/// Shares a screenshot of the screen, with a line of text and the store link, through the device's
/// share sheet. Sits on the same GameObject as the screen whose share button calls it.
/// </summary>
public class ShareManager : MonoBehaviour
{
    /// <summary>
    /// The share sheet is a mobile device service, so share buttons are shown only on mobile.
    /// </summary>
    public static bool IsShareEnabled()
    {
        return Utils.IsMobilePlatformOrTarget();
    }

    public void Share(ShareType shareType)
    {
        StartCoroutine(TakeScreenshotAndShare(shareType));
    }

    /// <summary>
    /// The screen is read once the frame is drawn, saved under a timestamp in persistentDataPath,
    /// and that file goes to the share sheet. A screenshot that can't be saved shares nothing.
    /// </summary>
    private IEnumerator TakeScreenshotAndShare(ShareType shareType)
    {
        yield return new WaitForEndOfFrame();

        string timestamp = Utils.GetTimestamp();
        if (SaveService.SaveScreenshot(ScreenCapture.CaptureScreenshotAsTexture(), timestamp))
        {
            string text = LocalizationManager.Instance.GetTextByKey("shareType" + TextService.Capitalize(shareType.ToString().ToLower()));
            new NativeShare()
                .AddFile(SaveService.GetScreenshotPath(timestamp))
                .SetText(text + " " + GlobalConstants.StoreURL)
                .Share();
        }
    }
}
