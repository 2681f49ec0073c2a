// Stand-in for the remote-config server: instead of fetching the values over the network it reads
// them from the local settings file Assets/StreamingAssets/remote_config.json (a list of key/value
// pairs) and hands them on after a short delay, as a fetch answers some time after start.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

namespace RemoteConfig
{
    public static class RemoteConfigService
    {
        public const string SETTINGS_FILENAME = "remote_config.json";
        private const float FETCH_DELAY_SECONDS = 1f;

        /// <summary>
        /// Run as a coroutine; calls onFetched with the values once they arrive, or logs an error
        /// and never calls it when the settings can't be read, as a failed fetch.
        /// </summary>
        public static IEnumerator FetchConfigs(Action<RemoteConfigValues> onFetched)
        {
            yield return new WaitForSeconds(FETCH_DELAY_SECONDS);

            RemoteConfigValues values;
            try
            {
                values = JsonUtility.FromJson<RemoteConfigValues>(File.ReadAllText(Path.Combine(Application.streamingAssetsPath, SETTINGS_FILENAME)));
            }
            catch (Exception ex)
            {
                Debug.LogError("Remote config fetch failed: " + ex.Message);
                yield break;
            }
            onFetched(values);
        }
    }

    [Serializable]
    public class RemoteConfigEntry
    {
        public string key;
        public string value;
    }

    [Serializable]
    public class RemoteConfigValues
    {
        public List<RemoteConfigEntry> entries = new List<RemoteConfigEntry>();

        public string GetString(string key, string defaultValue)
        {
            RemoteConfigEntry entry = entries.Find(e => e.key == key);
            return entry != null ? entry.value : defaultValue;
        }
    }
}
