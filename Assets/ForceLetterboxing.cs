/*
 * On Start, enlarges this object's orthographic camera view when the screen is narrower than the
 * target aspect ratio.
 */
using UnityEngine;

/// <summary>
/// To force letterboxing.
/// Ratio will depends on target width/height
/// </summary>
public class ForceLetterboxing : MonoBehaviour
{
    [SerializeField]
    private float targetWidth;
    [SerializeField]
    private float targetHeight;

    private const float DEFAULT_ORTHOGRAPHINC_SIZE = 5.4f;

    void Start()
    {
        ExecuteLetterboxing(Screen.width, Screen.height);
    }

    private void ExecuteLetterboxing(int width, int height)
    {
        float targetRatio = (targetWidth / targetHeight);
        // For example, a 16:9 target on a 4:3 screen gives 1.333 / 1.778 = 0.75, so the size
        // becomes 5.4 / 0.75 = 7.2. This keeps the visible width equal to the target width. Wider
        // screens leave the camera as it is.
        float ratio = ((float)width / height) / targetRatio;
        Camera cam = GetComponent<Camera>();

        if (ratio < 1)
        {
            cam.orthographicSize = DEFAULT_ORTHOGRAPHINC_SIZE / ratio;
        }
    }
}
