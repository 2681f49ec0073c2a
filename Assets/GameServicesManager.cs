using System;
using GooglePlayGames;
using GooglePlayGames.BasicApi;
using GooglePlayGames.BasicApi.SavedGame;
using Steamworks;
using UnityEngine;

/// <summary>
/// Persistent singleton for the platform's game services. On the desktop it signs in to Steam at
/// start, for achievements and leaderboards; on mobile it signs in to Play Games, whose saved games
/// keep the cloud copy of the three slots and the lifetime stats.
/// </summary>
public class GameServicesManager : MonoBehaviour
{
    /// <summary>
    /// The one Play Games saved game that holds the CloudSaveData.
    /// </summary>
    private const string CLOUD_SAVE_FILENAME = "cloudSaveData";

    private static GameServicesManager instance;

    private bool authenticated;
    private string userName = "";
    private bool isSteamInitialized;

    /// <summary>
    /// Whether the cloud holds a save to download; checked at sign-in and set by each upload.
    /// </summary>
    private bool cloudSaveExists;

    private SteamLeaderboard_t topGrossingItemLeaderboard;
    private SteamLeaderboard_t topGrossingDealersLeaderboard;
    private SteamLeaderboard_t topGrossingDealers4WeeksLeaderboard;
    private SteamLeaderboard_t topGrossingDealers16WeeksLeaderboard;
    private SteamLeaderboard_t topQuickestDealersToWinDaysLeaderboard;
    private SteamLeaderboard_t topQuickestDealersToWinTimePlayedLeaderboard;

    /// <summary>
    /// Raised at the end of every cloud upload or download with whether it succeeded.
    /// </summary>
    public event Action<bool> OnCloudOperation;

    public static GameServicesManager Instance
    {
        get { return instance; }
    }

    public bool Authenticated
    {
        get { return authenticated; }
    }

    public string UserName
    {
        get { return userName; }
    }

    public SteamLeaderboard_t TopGrossingItemLeaderboard { get { return topGrossingItemLeaderboard; } }
    public SteamLeaderboard_t TopGrossingDealersLeaderboard { get { return topGrossingDealersLeaderboard; } }
    public SteamLeaderboard_t TopGrossingDealers4WeeksLeaderboard { get { return topGrossingDealers4WeeksLeaderboard; } }
    public SteamLeaderboard_t TopGrossingDealers16WeeksLeaderboard { get { return topGrossingDealers16WeeksLeaderboard; } }
    public SteamLeaderboard_t TopQuickestDealersToWinDaysLeaderboard { get { return topQuickestDealersToWinDaysLeaderboard; } }
    public SteamLeaderboard_t TopQuickestDealersToWinTimePlayedLeaderboard { get { return topQuickestDealersToWinTimePlayedLeaderboard; } }

    private void Awake()
    {
        if (instance != null && instance != this)
        {
            Destroy(gameObject);
            return;
        }

        instance = this;
        DontDestroyOnLoad(gameObject);
    }

    /// <summary>
    /// On mobile the sign-in at start happens only while the player keeps the social login on.
    /// </summary>
    private void Start()
    {
        if (Utils.IsMobilePlatformOrTarget())
        {
            if (OptionsService.MobileLoginWithSocialPlatform)
            {
                MobileLogin(withSave: true);
            }
        }
        else if (SteamAPI.Init())
        {
            isSteamInitialized = true;
            authenticated = true;
            userName = SteamFriends.GetPersonaName();
            FindLeaderboards();
        }
    }

    /// <summary>
    /// Steam answers its calls (leaderboard finds and uploads) only through RunCallbacks.
    /// </summary>
    private void Update()
    {
        if (isSteamInitialized)
        {
            SteamAPI.RunCallbacks();
        }
    }

    #region Steam leaderboards

    private void FindLeaderboards()
    {
        FindLeaderboard(LeaderboardType.TOP_GROSSING_ITEM, leaderboard => topGrossingItemLeaderboard = leaderboard);
        FindLeaderboard(LeaderboardType.TOP_GROSSING, leaderboard => topGrossingDealersLeaderboard = leaderboard);
        FindLeaderboard(LeaderboardType.TOP_GROSSING_FIRST_4_WEEKS, leaderboard => topGrossingDealers4WeeksLeaderboard = leaderboard);
        FindLeaderboard(LeaderboardType.TOP_GROSSING_FIRST_16_WEEKS, leaderboard => topGrossingDealers16WeeksLeaderboard = leaderboard);
        FindLeaderboard(LeaderboardType.LEAST_DAYS_TO_WIN, leaderboard => topQuickestDealersToWinDaysLeaderboard = leaderboard);
        FindLeaderboard(LeaderboardType.LEAST_TIME_TO_WIN, leaderboard => topQuickestDealersToWinTimePlayedLeaderboard = leaderboard);
    }

    /// <summary>
    /// The quickest-to-win leaderboards rank the lowest score first; the time one is in
    /// milliseconds, as LeaderboardService posts it.
    /// </summary>
    private void FindLeaderboard(LeaderboardType leaderboardType, Action<SteamLeaderboard_t> onFound)
    {
        bool lowestFirst = leaderboardType == LeaderboardType.LEAST_DAYS_TO_WIN || leaderboardType == LeaderboardType.LEAST_TIME_TO_WIN;
        SteamAPICall_t hSteamAPICall = SteamUserStats.FindOrCreateLeaderboard(leaderboardType.ToString(),
            lowestFirst ? ELeaderboardSortMethod.k_ELeaderboardSortMethodAscending : ELeaderboardSortMethod.k_ELeaderboardSortMethodDescending,
            leaderboardType == LeaderboardType.LEAST_TIME_TO_WIN ? ELeaderboardDisplayType.k_ELeaderboardDisplayTypeTimeMilliSeconds : ELeaderboardDisplayType.k_ELeaderboardDisplayTypeNumeric);

        CallResult<LeaderboardFindResult_t>.Create((result, failure) =>
        {
            if (failure || result.m_bLeaderboardFound == 0)
            {
                Debug.LogError("Steam leaderboard " + leaderboardType + " not found");
                return;
            }
            onFound(result.m_hSteamLeaderboard);
        }).Set(hSteamAPICall);
    }

    #endregion

    #region Mobile login

    /// <summary>
    /// A sign-in that succeeds turns the sign-in at start on; with withSave (the sign-in at start),
    /// one that fails turns it off, so a player who declines is not asked again at every start.
    /// </summary>
    public void MobileLogin(bool withSave)
    {
        PlayGamesPlatform.Instance.Authenticate(success =>
        {
            authenticated = success;
            userName = success ? PlayGamesPlatform.Instance.GetUserDisplayName() : "";
            if (success || withSave)
            {
                OptionsService.MobileLoginWithSocialPlatform = success;
            }
            if (success)
            {
                CheckCloudSaveExists();
            }
        });
    }

    public void MobileLogout()
    {
        PlayGamesPlatform.Instance.SignOut();
        authenticated = false;
        userName = "";
        cloudSaveExists = false;
        OptionsService.MobileLoginWithSocialPlatform = false;
    }

    public void ShowAchievements()
    {
        PlayGamesPlatform.Instance.ShowAchievementsUI();
    }

    #endregion

    #region Cloud

    /// <summary>
    /// Something to upload exists once the lifetime stats were saved, which every game save does.
    /// </summary>
    public bool UploadCloudButtonIsOk()
    {
        return SaveService.LifetimeStatsExists();
    }

    public bool DownloadCloudButtonIsOk()
    {
        return cloudSaveExists;
    }

    private void CheckCloudSaveExists()
    {
        PlayGamesPlatform.Instance.SavedGame.FetchAllSavedGames(DataSource.ReadNetworkOnly, (status, savedGames) =>
        {
            cloudSaveExists = status == SavedGameRequestStatus.Success && savedGames.Exists(savedGame => savedGame.Filename == CLOUD_SAVE_FILENAME);
        });
    }

    /// <summary>
    /// Sends the slots that load as OK and the lifetime stats, replacing the cloud copy.
    /// </summary>
    public void UploadToCloud()
    {
        byte[] cloudData = SaveService.PrepareCloudSaveData().ToJsonBytes();
        OpenCloudSave((status, metadata) =>
        {
            if (status != SavedGameRequestStatus.Success)
            {
                OnCloudOperation?.Invoke(false);
                return;
            }

            PlayGamesPlatform.Instance.SavedGame.CommitUpdate(metadata, new SavedGameMetadataUpdate.Builder().Build(), cloudData, (commitStatus, committedMetadata) =>
            {
                bool success = commitStatus == SavedGameRequestStatus.Success;
                cloudSaveExists |= success;
                OnCloudOperation?.Invoke(success);
            });
        });
    }

    public void DownloadFromCloud()
    {
        OpenCloudSave((status, metadata) =>
        {
            if (status != SavedGameRequestStatus.Success)
            {
                OnCloudOperation?.Invoke(false);
                return;
            }

            PlayGamesPlatform.Instance.SavedGame.ReadBinaryData(metadata, (readStatus, cloudData) =>
            {
                OnCloudOperation?.Invoke(readStatus == SavedGameRequestStatus.Success && SaveFromCloud(cloudData));
            });
        });
    }

    private void OpenCloudSave(Action<SavedGameRequestStatus, ISavedGameMetadata> callback)
    {
        PlayGamesPlatform.Instance.SavedGame.OpenWithAutomaticConflictResolution(CLOUD_SAVE_FILENAME, DataSource.ReadNetworkOnly, ConflictResolutionStrategy.UseLongestPlaytime, callback);
    }

    /// <summary>
    /// Writes the cloud slots and lifetime stats over the local ones, then reloads the stats held by
    /// GameManager so the next save does not write the old ones back. A failed write deletes the
    /// stats file; the local backup, which the cloud data never touches, then brings them back.
    /// </summary>
    private bool SaveFromCloud(byte[] cloudData)
    {
        bool success = false;
        try
        {
            success = SaveService.SaveJSONFromCloud(SaveService.ConvertBytesFromCloudToJSON(cloudData));
        }
        catch (Exception ex)
        {
            Debug.LogException(ex);
        }

        if (!SaveService.LifetimeStatsExists())
        {
            SaveService.CopyLifetimeStatsBackupAndLoad();
        }
        GameManager.Instance.LoadLifetimeStats();
        return success;
    }

    #endregion
}
