// Stand-in for Steamworks.NET's types that the game uses: handles, the leaderboard enums and
// callback structs, and CallResult<T>, which receives an API call's answer when
// SteamAPI.RunCallbacks runs, as with the real Steam client.
using System.Collections.Generic;

namespace Steamworks
{
    public struct SteamAPICall_t
    {
        public static readonly SteamAPICall_t Invalid = new SteamAPICall_t(0);
        public ulong m_SteamAPICall;

        public SteamAPICall_t(ulong value)
        {
            m_SteamAPICall = value;
        }
    }

    public struct SteamLeaderboard_t
    {
        public ulong m_SteamLeaderboard;

        public SteamLeaderboard_t(ulong value)
        {
            m_SteamLeaderboard = value;
        }
    }

    public enum ELeaderboardUploadScoreMethod
    {
        k_ELeaderboardUploadScoreMethodKeepBest = 1,
    }

    public enum ELeaderboardSortMethod
    {
        k_ELeaderboardSortMethodAscending = 1,
        k_ELeaderboardSortMethodDescending = 2,
    }

    public enum ELeaderboardDisplayType
    {
        k_ELeaderboardDisplayTypeNumeric = 1,
        k_ELeaderboardDisplayTypeTimeMilliSeconds = 3,
    }

    public struct LeaderboardFindResult_t
    {
        public SteamLeaderboard_t m_hSteamLeaderboard;
        public byte m_bLeaderboardFound;
    }

    public struct LeaderboardScoreUploaded_t
    {
        public byte m_bSuccess;
        public SteamLeaderboard_t m_hSteamLeaderboard;
        public int m_nScore;
        public byte m_bScoreChanged;
        public int m_nGlobalRankNew;
    }

    public sealed class CallResult<T> where T : struct
    {
        public delegate void APIDispatchDelegate(T param, bool bIOFailure);

        private APIDispatchDelegate func;
        private SteamAPICall_t hAPICall = SteamAPICall_t.Invalid;

        public CallResult(APIDispatchDelegate func = null)
        {
            this.func = func;
        }

        public static CallResult<T> Create(APIDispatchDelegate func = null)
        {
            return new CallResult<T>(func);
        }

        /// <summary>
        /// Waits for the answer of that call; a call set before and not yet answered is dropped.
        /// </summary>
        public void Set(SteamAPICall_t hAPICall, APIDispatchDelegate func = null)
        {
            if (func != null)
            {
                this.func = func;
            }
            CallbackDispatcher.Unregister(this.hAPICall);
            this.hAPICall = hAPICall;
            CallbackDispatcher.Register(hAPICall, answer => this.func?.Invoke((T)answer, false));
        }
    }

    /// <summary>
    /// The answers of the API calls made so far, handed to their CallResult by SteamAPI.RunCallbacks.
    /// </summary>
    internal static class CallbackDispatcher
    {
        private static ulong lastAPICall;
        private static readonly Dictionary<ulong, object> answers = new Dictionary<ulong, object>();
        private static readonly Dictionary<ulong, System.Action<object>> handlers = new Dictionary<ulong, System.Action<object>>();

        internal static SteamAPICall_t Answer(object answer)
        {
            lastAPICall++;
            answers[lastAPICall] = answer;
            return new SteamAPICall_t(lastAPICall);
        }

        internal static void Register(SteamAPICall_t hAPICall, System.Action<object> handler)
        {
            handlers[hAPICall.m_SteamAPICall] = handler;
        }

        internal static void Unregister(SteamAPICall_t hAPICall)
        {
            handlers.Remove(hAPICall.m_SteamAPICall);
        }

        /// <summary>
        /// An answer stays until a CallResult waits for it.
        /// </summary>
        internal static void Run()
        {
            foreach (ulong call in new List<ulong>(handlers.Keys))
            {
                if (answers.TryGetValue(call, out object answer))
                {
                    System.Action<object> handler = handlers[call];
                    answers.Remove(call);
                    handlers.Remove(call);
                    handler(answer);
                }
            }
        }
    }
}
