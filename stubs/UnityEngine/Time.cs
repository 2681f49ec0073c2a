// Stand-in for Unity's engine: Time. Host.RunFrame advances it by a fixed step.
namespace UnityEngine
{
    public static class Time
    {
        /// <summary>Scaled seconds since the start, at the beginning of this frame.</summary>
        public static float time { get; internal set; }

        public static float deltaTime { get; internal set; }

        public static float unscaledTime { get; internal set; }

        public static float unscaledDeltaTime { get; internal set; }

        public static float timeScale { get; set; } = 1f;

        public static int frameCount { get; internal set; }
    }
}
