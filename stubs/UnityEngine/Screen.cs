// Stand-in for Unity's engine: the screen (with its capture, and the settings of its sleep timer
// and on-screen keyboard). Nothing is shown; the monitor is taken as 1920x1080 and the game window starts
// full-screen at that size. SetResolution stores what it is given.
namespace UnityEngine
{
    public enum FullScreenMode
    {
        ExclusiveFullScreen = 0,
        FullScreenWindow = 1,
        MaximizedWindow = 2,
        Windowed = 3
    }

    public struct Resolution
    {
        public int width { get; set; }
        public int height { get; set; }
        public int refreshRate { get; set; }

        public override string ToString() => $"{width} x {height} @ {refreshRate}Hz";
    }

    public enum TouchScreenKeyboardType
    {
        Default = 0,
        ASCIICapable = 1,
        NumbersAndPunctuation = 2,
        URL = 3,
        NumberPad = 4,
        PhonePad = 5,
        NamePhonePad = 6,
        EmailAddress = 7
    }

    public static class SleepTimeout
    {
        public const int NeverSleep = -1;
        public const int SystemSetting = -2;
    }

    public static class Screen
    {
        /// <summary>The monitor's native mode.</summary>
        public static Resolution currentResolution { get; } = new Resolution { width = 1920, height = 1080, refreshRate = 60 };

        public static int width { get; private set; } = 1920;
        public static int height { get; private set; } = 1080;
        public static FullScreenMode fullScreenMode { get; set; } = FullScreenMode.FullScreenWindow;
        public static int sleepTimeout { get; set; } = SleepTimeout.SystemSetting;

        public static void SetResolution(int width, int height, FullScreenMode fullscreenMode)
        {
            Screen.width = width;
            Screen.height = height;
            fullScreenMode = fullscreenMode;
        }

        /// <summary>The starting mode: fullscreen at the native size (Host.Reset).</summary>
        internal static void Reset()
        {
            SetResolution(currentResolution.width, currentResolution.height, FullScreenMode.FullScreenWindow);
            sleepTimeout = SleepTimeout.SystemSetting;
        }
    }

    public static class ScreenCapture
    {
        /// <summary>What the screen shows, as a texture of the screen's size; blank, since nothing is drawn.</summary>
        public static Texture2D CaptureScreenshotAsTexture() => new Texture2D(Screen.width, Screen.height);
    }
}
