// Stand-in for the Google Play Games plug-in's PlayGamesPlatform: signing in succeeds as the
// device's local user, the achievements screen is only logged, and saved games are kept as files
// in a folder under persistentDataPath (LocalSavedGameClient). Answers come at once.
using System;
using GooglePlayGames.BasicApi.SavedGame;
using UnityEngine;

namespace GooglePlayGames
{
    public class PlayGamesPlatform
    {
        private static PlayGamesPlatform instance;

        private bool authenticated;
        private readonly LocalSavedGameClient savedGameClient;

        private PlayGamesPlatform()
        {
            savedGameClient = new LocalSavedGameClient(() => authenticated);
        }

        public static PlayGamesPlatform Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = new PlayGamesPlatform();
                }
                return instance;
            }
        }

        public ISavedGameClient SavedGame
        {
            get { return savedGameClient; }
        }

        public void Authenticate(Action<bool> callback)
        {
            authenticated = true;
            callback(true);
        }

        public string GetUserDisplayName()
        {
            return authenticated ? Environment.UserName : "";
        }

        public void SignOut()
        {
            authenticated = false;
        }

        public void ShowAchievementsUI()
        {
            Debug.Log("Play Games: achievements screen shown for " + GetUserDisplayName());
        }
    }
}
