// Stand-in for Steamworks.NET's SteamAPI, SteamFriends and SteamUserStats: the Steam client is
// signed in as the local user, and the achievements and leaderboard scores it is given are kept
// for the run. Calls that Steam answers later (finding a leaderboard, uploading a score) are
// answered on the next SteamAPI.RunCallbacks.
using System;
using System.Collections.Generic;

namespace Steamworks
{
    public static class SteamAPI
    {
        private static bool initialized;

        /// <summary>
        /// True once the (stand-in) Steam client is running and signed in.
        /// </summary>
        public static bool Init()
        {
            initialized = true;
            return true;
        }

        public static void RunCallbacks()
        {
            if (initialized)
            {
                CallbackDispatcher.Run();
            }
        }
    }

    public static class SteamFriends
    {
        public static string GetPersonaName()
        {
            return Environment.UserName;
        }
    }

    public static class SteamUserStats
    {
        private sealed class Leaderboard
        {
            public string Name;
            public ELeaderboardSortMethod SortMethod;
            /// <summary>Each user's kept score.</summary>
            public readonly Dictionary<string, int> Scores = new Dictionary<string, int>();
        }

        private static readonly HashSet<string> achieved = new HashSet<string>();
        private static readonly List<Leaderboard> leaderboards = new List<Leaderboard>();

        public static bool GetAchievement(string pchName, out bool pbAchieved)
        {
            pbAchieved = achieved.Contains(pchName);
            return true;
        }

        public static bool SetAchievement(string pchName)
        {
            achieved.Add(pchName);
            return true;
        }

        /// <summary>
        /// The achievements set are already kept, so there is nothing more to send.
        /// </summary>
        public static bool StoreStats()
        {
            return true;
        }

        /// <summary>
        /// A leaderboard handle is its position in the list plus one, so 0 is no leaderboard.
        /// </summary>
        public static SteamAPICall_t FindOrCreateLeaderboard(string pchLeaderboardName, ELeaderboardSortMethod eLeaderboardSortMethod, ELeaderboardDisplayType eLeaderboardDisplayType)
        {
            int index = leaderboards.FindIndex(l => l.Name == pchLeaderboardName);
            if (index < 0)
            {
                leaderboards.Add(new Leaderboard { Name = pchLeaderboardName, SortMethod = eLeaderboardSortMethod });
                index = leaderboards.Count - 1;
            }
            return CallbackDispatcher.Answer(new LeaderboardFindResult_t
            {
                m_hSteamLeaderboard = new SteamLeaderboard_t((ulong)index + 1),
                m_bLeaderboardFound = 1
            });
        }

        /// <summary>
        /// KeepBest keeps the new score only if it beats the kept one in the leaderboard's sort
        /// order; the answer carries the score uploaded and the user's rank among all kept scores.
        /// </summary>
        public static SteamAPICall_t UploadLeaderboardScore(SteamLeaderboard_t hSteamLeaderboard, ELeaderboardUploadScoreMethod eLeaderboardUploadScoreMethod, int nScore, int[] pScoreDetails, int cScoreDetailsCount)
        {
            LeaderboardScoreUploaded_t answer = new LeaderboardScoreUploaded_t { m_hSteamLeaderboard = hSteamLeaderboard, m_nScore = nScore };
            ulong index = hSteamLeaderboard.m_SteamLeaderboard;
            if (index == 0 || index > (ulong)leaderboards.Count)
            {
                return CallbackDispatcher.Answer(answer);
            }

            Leaderboard leaderboard = leaderboards[(int)index - 1];
            string user = SteamFriends.GetPersonaName();
            bool hasScore = leaderboard.Scores.TryGetValue(user, out int keptScore);

            bool keepNew = !hasScore
                || eLeaderboardUploadScoreMethod != ELeaderboardUploadScoreMethod.k_ELeaderboardUploadScoreMethodKeepBest
                || IsBetter(leaderboard, nScore, keptScore);
            if (keepNew)
            {
                leaderboard.Scores[user] = nScore;
            }

            answer.m_bSuccess = 1;
            answer.m_bScoreChanged = (byte)(keepNew && (!hasScore || nScore != keptScore) ? 1 : 0);
            answer.m_nGlobalRankNew = GetRank(leaderboard, leaderboard.Scores[user]);
            return CallbackDispatcher.Answer(answer);
        }

        private static bool IsBetter(Leaderboard leaderboard, int score, int otherScore)
        {
            return leaderboard.SortMethod == ELeaderboardSortMethod.k_ELeaderboardSortMethodAscending ? score < otherScore : score > otherScore;
        }

        /// <summary>
        /// 1 plus the number of kept scores that beat this one.
        /// </summary>
        private static int GetRank(Leaderboard leaderboard, int score)
        {
            int rank = 1;
            foreach (int keptScore in leaderboard.Scores.Values)
            {
                if (IsBetter(leaderboard, keptScore, score))
                {
                    rank++;
                }
            }
            return rank;
        }
    }
}
