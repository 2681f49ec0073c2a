using System;
using RemoteConfig;
using TelleFen;
using UnityEngine;

/// <summary>
/// Persistent singleton holding the remote configuration: the main menu's news link, the release
/// advertised in the news ticker and the state of the promoted DLL. The values arrive some time
/// after start, so callers poll them; until then the link is empty, the release NONE and the DLL
/// NOT_ANNOUNCED.
/// </summary>
public class RemoteConfigManager : MonoBehaviour
{
    private const string MAIN_MENU_NEWS_URL_KEY = "mainMenuNewsURL";
    private const string AVAILABLE_RELEASE_KEY = "availableRelease";
    private const string DLL_RELEASE_STATUS_KEY = "dllReleaseStatus";

    private static RemoteConfigManager instance;

    private string mainMenuNewsURL = "";
    private AvailableReleaseType availableRelease = AvailableReleaseType.NONE;
    private DLLReleaseStatus dllReleaseStatus = DLLReleaseStatus.NOT_ANNOUNCED;

    public static RemoteConfigManager Instance
    {
        get { return instance; }
    }

    public string MainMenuNewsURL
    {
        get { return mainMenuNewsURL; }
    }

    public AvailableReleaseType AvailableRelease
    {
        get { return availableRelease; }
    }

    public DLLReleaseStatus GetDLLReleaseStatus
    {
        get { return dllReleaseStatus; }
    }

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

    private void Start()
    {
        StartCoroutine(RemoteConfigService.FetchConfigs(OnConfigsFetched));
    }

    /// <summary>
    /// A key the configuration lacks keeps its value from before the fetch.
    /// </summary>
    private void OnConfigsFetched(RemoteConfigValues values)
    {
        mainMenuNewsURL = values.GetString(MAIN_MENU_NEWS_URL_KEY, mainMenuNewsURL);
        availableRelease = (AvailableReleaseType)Enum.Parse(typeof(AvailableReleaseType), values.GetString(AVAILABLE_RELEASE_KEY, availableRelease.ToString()));
        dllReleaseStatus = (DLLReleaseStatus)Enum.Parse(typeof(DLLReleaseStatus), values.GetString(DLL_RELEASE_STATUS_KEY, dllReleaseStatus.ToString()));
        Debug.Log("Remote config fetched: news " + mainMenuNewsURL + ", release " + availableRelease + ", DLL " + dllReleaseStatus);
    }
}
