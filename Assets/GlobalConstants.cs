/*
 * Holds shared game constants: limits for employees, trophy hall, loans and investments, plus
 * version and store link values chosen per platform. In each platform property the first matching
 * check wins, in the order Android, iOS, Windows and then Switch where present. An unmatched
 * platform logs an error and returns a fallback rather than throwing.
 */
using UnityEngine;

/// <summary>
/// Store common constants for app version and debugging
/// </summary>
public static class GlobalConstants
{
    /// <summary>
    /// Built once when the type initializes. On Android with app version 1.2 it gives "V. 1.2_A54".
    /// Both properties it reads return only constants or literals, so field order does not affect
    /// it.
    /// </summary>
    public static readonly string VERSION = "V. " + Application.version + "_" + BuildCodePerCurrentPlatform + BuildNumberPerCurrentPlatform;
    public const bool IS_DEMO_VERSION = false;
    
    private const string BUILD_CODE_ANDROID = "A";
    private const string BUILD_CODE_IOS = "I";
    private const string BUILD_CODE_WINDOWS = "W";
    private const string BUILD_CODE_SWITCH = "N";

    /// <summary>
    /// Switch is not checked here, so on Switch this logs an error and returns an empty string, as
    /// it does for any other unmatched platform.
    /// </summary>
    public static string StoreURL
    {
        get
        {
            if(Utils.IsAndroidPlatformOrTarget()) return ANDROID_STORE_URL;
            if(Utils.IsIOSPlatformOrTarget()) return IOS_STORE_URL;
            if(Utils.IsWindowsPlatformOrTarget()) return STEAM_STORE_URL;

            Debug.LogError("Trying to extract store URL for an unknown platform");
            return "";
        }
    }

    /// <summary>
    /// Uses the same platform order and the same empty-string fallback as StoreURL, but returns the
    /// separate DLL links.
    /// </summary>
    public static string DLLStoreURL
    {
        get
        {
            if(Utils.IsAndroidPlatformOrTarget()) return DLL_ANDROID_STORE_URL;
            if(Utils.IsIOSPlatformOrTarget()) return DLL_IOS_STORE_URL;
            if(Utils.IsWindowsPlatformOrTarget()) return DLL_STEAM_STORE_URL;

            Debug.LogError("Trying to extract DLL store URL for an unknown platform");
            return "";
        }
    }

    /// <summary>
    /// Unlike the store properties, this one also recognises Switch. Unknown platforms get "X"
    /// after an error log, so VERSION can still be built.
    /// </summary>
    private static string BuildCodePerCurrentPlatform
    {
        get
        {
            if (Utils.IsAndroidPlatformOrTarget()) return BUILD_CODE_ANDROID;
            if (Utils.IsIOSPlatformOrTarget()) return BUILD_CODE_IOS;
            if (Utils.IsWindowsPlatformOrTarget()) return BUILD_CODE_WINDOWS;
            if (Utils.IsSwitchPlatformOrTarget()) return BUILD_CODE_SWITCH;

            Debug.LogError("Trying to extract build code for an unknown platform");
            return "X";
        }
    }

    /// <summary>
    /// Build numbers are fixed per platform. An unknown platform logs an error and returns 1, which
    /// appears as the numeric part of VERSION.
    /// </summary>
    public static int BuildNumberPerCurrentPlatform
    {
        get
        {
            if (Utils.IsAndroidPlatformOrTarget()) return 54;
            if (Utils.IsIOSPlatformOrTarget()) return 34;
            if (Utils.IsWindowsPlatformOrTarget()) return 102;
            if (Utils.IsSwitchPlatformOrTarget()) return 0;

            Debug.LogError("Trying to extract build number for an unknown platform");
            return 1;
        }
    }
    
    /// <summary>
    /// Read from the running application's identifier when the type initializes, so it follows
    /// whichever package is running.
    /// </summary>
    private static readonly string ANDROID_STORE_URL = "https://play.google.com/store/apps/details?id=" + Application.identifier;
    /// <summary>
    /// Combines the constant iOS id into the link when the type initializes.
    /// </summary>
    private static readonly string IOS_STORE_URL = "https://itunes.apple.com/app/id" + IOS_APP_ID;
    public static readonly string STEAM_STORE_URL = "https://store.steampowered.com/app/" + STEAM_APP_ID;
    
    public static readonly string DISCORD_PAGE_URL = "https://discord.gg/example";
    public static readonly string FACEBOOK_PAGE_URL = "https://www.facebook.com/example/";
    public static readonly string TWITTER_PROFILE_URL = "https://twitter.com/example";
    public static readonly string STEAM_DEVELOPER_PAGE_URL = "https://store.steampowered.com/developer/example";
    public static readonly string DRABELOR_WEBSITE_URL = "https://studio.example";
    
    private const string IOS_APP_ID = "0000000000";
    public const int STEAM_APP_ID = 0;
    private static readonly string DLL_STEAM_STORE_URL = "https://store.steampowered.com/app/0000000";
    private static readonly string DLL_IOS_STORE_URL = "https://itunes.apple.com/app/idXXX";
    private static readonly string DLL_ANDROID_STORE_URL = "https://play.google.com/store/apps/details?id=com.example.dlc";

    public const float DEFAULT_RESOLUTION_X = 1920f;
    public const float DEFAULT_RESOLUTION_Y = 1080f;
    /// <summary>
    /// A compile-time constant: 1920 / 1080 ≈ 1.778, the 16:9 ratio.
    /// </summary>
    public const float DEFAULT_ASPECT_RATIO = DEFAULT_RESOLUTION_X / DEFAULT_RESOLUTION_Y;
    public const string TEST_NICK_ONE = "IDDQD";
    public const string TEST_NICK_TWO = "IDKFA";
    /// <summary>
    /// Groups both test nicknames into a single array.
    /// </summary>
    public static readonly string[] TEST_NICK_LIST = { TEST_NICK_ONE, TEST_NICK_TWO };
    public const int MAXIMUM_ACTIVE_EMPLOYEES = 3;
    public const int MAXIMUM_PASSIVE_EMPLOYEES = 1;
    public const int TROPHY_HALL_SLOTS = 5;
    public const int TROPHY_HALL_PERSONAL_COLLECTION_SLOTS = 15;
    public const int LOANS_MAX_QUANTITY = 5;
    public const int LOAN_DURATION_IN_WEEKS = 5;
    public const float LOAN_INTERESTS = 0.25f;
    public const long LOAN_MINIMUM_VALUE = 5000L;
    
    public const int INVESTMENTS_MAX_QUANTITY = 5;
    public const int INVESTMENT_DURATION_IN_WEEKS = 2;
    public const long INVESTMENT_MINIMUM_VALUE = 10000L;
    public const long INVESTMENT_MAXIMUM_VALUE = 1000000000L;
}
