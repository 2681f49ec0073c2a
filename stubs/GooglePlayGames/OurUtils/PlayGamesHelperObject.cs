// Stand-in for the Google Play Games plug-in's helper that runs the service's answers on the game
// thread: it queues them and runs them in its Update, so an answer comes on a frame after the call.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace GooglePlayGames.OurUtils
{
    public class PlayGamesHelperObject : MonoBehaviour
    {
        private static PlayGamesHelperObject instance;
        private readonly List<Action> queue = new List<Action>();

        public static void CreateObject()
        {
            if (instance != null)
            {
                return;
            }
            GameObject helperObject = new GameObject("PlayGames_QueueRunner");
            DontDestroyOnLoad(helperObject);
            instance = helperObject.AddComponent<PlayGamesHelperObject>();
        }

        public static void RunOnGameThread(Action action)
        {
            CreateObject();
            instance.queue.Add(action);
        }

        /// <summary>
        /// Answers queued while these run wait for the next frame.
        /// </summary>
        private void Update()
        {
            List<Action> actions = new List<Action>(queue);
            queue.Clear();
            foreach (Action action in actions)
            {
                action();
            }
        }
    }
}
