// Stand-in for Unity's engine: UnityEngine.SceneManagement. A scene is built by Host from its
// table in HostTables.Scenes; the load happens at the end of the frame, as in Unity.
using UnityEngine.Events;

namespace UnityEngine.Events
{
    public delegate void UnityAction<T0, T1>(T0 arg0, T1 arg1);
}

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode
    {
        Single = 0,
        Additive = 1
    }

    public struct Scene
    {
        internal Scene(string name)
        {
            this.name = name;
        }

        public string name { get; }

        public bool IsValid() => name != null;
    }

    public static class SceneManager
    {
        /// <summary>Raised after the new scene's Awake and OnEnable, before its Start.</summary>
        public static event UnityAction<Scene, LoadSceneMode> sceneLoaded;

        public static Scene GetActiveScene() => new Scene(Host.SceneName);

        public static void LoadScene(string sceneName) => LoadScene(sceneName, LoadSceneMode.Single);

        /// <summary>Additive: the scene is built beside the loaded ones, and the active scene stays.</summary>
        public static void LoadScene(string sceneName, LoadSceneMode mode) => Host.RequestScene(sceneName, mode);

        /// <summary>No listeners (Host.Reset).</summary>
        internal static void Reset() => sceneLoaded = null;

        internal static void RaiseSceneLoaded(Scene scene, LoadSceneMode mode) => Host.Safe(() => sceneLoaded?.Invoke(scene, mode));
    }
}
