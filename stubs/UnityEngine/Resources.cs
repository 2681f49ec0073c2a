// Stand-in for Unity's engine: Resources. The project has no asset files here, so Load gives a
// blank placeholder of the asked type, named after the last part of the path.
using System;
using System.IO;

namespace UnityEngine
{
    public class AsyncOperation
    {
        public bool isDone => true;
    }

    public static class Resources
    {
        public static T Load<T>(string path) where T : Object
        {
            var asset = (T)Activator.CreateInstance(typeof(T), true);
            asset.name = Path.GetFileName(path);
            return asset;
        }

        /// <summary>Nothing is held in memory beyond what the game references, so it is done at once.</summary>
        public static AsyncOperation UnloadUnusedAssets() => new AsyncOperation();
    }
}
