using UnityEngine;
using Steamworks;

public static class LeaderboardService
{
  private static LeaderboardType[] EARNINGS_LEADERBOARDS_LIST = new LeaderboardType[] {LeaderboardType.TOP_GROSSING, LeaderboardType.TOP_GROSSING_FIRST_4_WEEKS, LeaderboardType.TOP_GROSSING_FIRST_16_WEEKS};
  private static CallResult<LeaderboardScoreUploaded_t> leaderboardTopGrossingItemUploadResult = new CallResult<LeaderboardScoreUploaded_t>();
  private static CallResult<LeaderboardScoreUploaded_t> leaderboardTopGrossingDealersUploadResult = new CallResult<LeaderboardScoreUploaded_t>();
  private static CallResult<LeaderboardScoreUploaded_t> leaderboardTopGrossingDealers4WeeksUploadResult = new CallResult<LeaderboardScoreUploaded_t>();
  private static CallResult<LeaderboardScoreUploaded_t> leaderboardTopGrossingDealers16WeeksUploadResult = new CallResult<LeaderboardScoreUploaded_t>();
  private static CallResult<LeaderboardScoreUploaded_t> leaderboardTopQuickestDealersToWinDaysUploadResult = new CallResult<LeaderboardScoreUploaded_t>();
  private static CallResult<LeaderboardScoreUploaded_t> leaderboardTopQuickestDealersToWinTimePlayedUploadResult = new CallResult<LeaderboardScoreUploaded_t>();

  private const ELeaderboardUploadScoreMethod leaderboardPostingMethod = ELeaderboardUploadScoreMethod.k_ELeaderboardUploadScoreMethodKeepBest;

  private static bool AreLeaderboardsToBePosted(bool infiniteMode, string nickname)
  {
    #if UNITY_WEBGL
      return false;
    #endif

    #if UNITY_ANDROID
      return false;
    #endif

    if(GameServicesManager.Instance == null || !GameServicesManager.Instance.Authenticated)
    {
      return false;
    }

    if(infiniteMode)
    {
      return false;
    }

    if(Utils.IsTestNickname(nickname))
    {
      Debug.Log("Test nick " + nickname + ", not posting leaderboards");
      return false;
    }
    
    return true;
  }

  public static void UpdateWeeklyLeaderboards(int day, bool infiniteMode, int earnings, int maxPriceItemSold, string nickName)
  {
    if(!AreLeaderboardsToBePosted(infiniteMode, nickName))
    {
      return;
    }

    UpdateEarningsLeaderboards(day, earnings);
    UpdateBestItemSoldLeaderboard(maxPriceItemSold);
  }

  public static void UpdateWinGameLeaderboards(int day, float timePlayedInSeconds, bool infiniteMode, string nickName)
  {
    if(!AreLeaderboardsToBePosted(infiniteMode, nickName))
    {
      return;
    }

    UpdateQuickestToWinLeaderboards(day, timePlayedInSeconds);
  }

  private static void UpdateEarningsLeaderboards(int day, int earnings)
  {
    foreach(LeaderboardType earningsLeaderboardsType in EARNINGS_LEADERBOARDS_LIST)
    {
      if(day <= GetThresholdDaysForLeaderboards(earningsLeaderboardsType))
      {
        PostLeaderboardScore(earningsLeaderboardsType, earnings);
      }
    }
  }

  private static void UpdateBestItemSoldLeaderboard(int maxPriceItemSold)
  {
    PostLeaderboardScore(LeaderboardType.TOP_GROSSING_ITEM, maxPriceItemSold);
  }
  
  private static void UpdateQuickestToWinLeaderboards(int days, float timePlayedInSeconds)
  {
    PostLeaderboardScore(LeaderboardType.LEAST_DAYS_TO_WIN, days);
    PostLeaderboardScore(LeaderboardType.LEAST_TIME_TO_WIN, Mathf.RoundToInt(timePlayedInSeconds * 1000f));//send time played in milliseconds
  }

  private static void PostLeaderboardScore(LeaderboardType leaderboardType, int leaderboardValue)
  {
    if(leaderboardValue <= 0)
    {
      Debug.Log("Value " + leaderboardValue + " not positive, not posting leaderboards");
      return;
    }
    
    GetSteamLeaderboardById(leaderboardType);

    Debug.Log("Uploading score (" + leaderboardValue + ") to Steam leaderboard (" + leaderboardType + ")");
    SteamAPICall_t hSteamAPICall = SteamUserStats.UploadLeaderboardScore(GetSteamLeaderboardById(leaderboardType), leaderboardPostingMethod, leaderboardValue, null, 0);

    switch(leaderboardType)
    {
      case LeaderboardType.TOP_GROSSING_ITEM:
        leaderboardTopGrossingItemUploadResult.Set(hSteamAPICall, OnLeaderboardUploadResult);
        break;
      case LeaderboardType.TOP_GROSSING:
        leaderboardTopGrossingDealersUploadResult.Set(hSteamAPICall, OnLeaderboardUploadResult);
        break;
      case LeaderboardType.TOP_GROSSING_FIRST_4_WEEKS:
        leaderboardTopGrossingDealers4WeeksUploadResult.Set(hSteamAPICall, OnLeaderboardUploadResult);
        break;
      case LeaderboardType.TOP_GROSSING_FIRST_16_WEEKS:
        leaderboardTopGrossingDealers16WeeksUploadResult.Set(hSteamAPICall, OnLeaderboardUploadResult);
        break;
      case LeaderboardType.LEAST_DAYS_TO_WIN:
        leaderboardTopQuickestDealersToWinDaysUploadResult.Set(hSteamAPICall, OnLeaderboardUploadResult);
        break;
      case LeaderboardType.LEAST_TIME_TO_WIN:
        leaderboardTopQuickestDealersToWinTimePlayedUploadResult.Set(hSteamAPICall, OnLeaderboardUploadResult);
        break;
      default:
        Debug.LogError("Unknown SteamLeaderboard for leaderboardType: " + leaderboardType);
        break;
    }
    
    
  }

  private static void OnLeaderboardUploadResult(LeaderboardScoreUploaded_t pCallback, bool failure)
  {
    if (failure)
    {
        Debug.LogError("Error while posting Steam Leaderboard with id " + pCallback.m_hSteamLeaderboard.m_SteamLeaderboard + " : Completed - "
            + pCallback.m_bSuccess + " NewScore: " + pCallback.m_nGlobalRankNew + " Score " + pCallback.m_nScore + " HasChanged - "
            + pCallback.m_bScoreChanged);
    }
    else
    {
      Debug.Log("Posted Steam Leaderboard with id " + pCallback.m_hSteamLeaderboard.m_SteamLeaderboard + " : Completed - "
            + pCallback.m_bSuccess + " NewScore: " + pCallback.m_nGlobalRankNew + " Score " + pCallback.m_nScore + " HasChanged - "
            + pCallback.m_bScoreChanged);
    }
  }

  private static SteamLeaderboard_t GetSteamLeaderboardById(LeaderboardType leaderboardType)
  {
    switch(leaderboardType)
    {
      case LeaderboardType.TOP_GROSSING_ITEM:
        return GameServicesManager.Instance.TopGrossingItemLeaderboard;
      case LeaderboardType.TOP_GROSSING:
        return GameServicesManager.Instance.TopGrossingDealersLeaderboard;
      case LeaderboardType.TOP_GROSSING_FIRST_4_WEEKS:
        return GameServicesManager.Instance.TopGrossingDealers4WeeksLeaderboard;
      case LeaderboardType.TOP_GROSSING_FIRST_16_WEEKS:
        return GameServicesManager.Instance.TopGrossingDealers16WeeksLeaderboard;
      case LeaderboardType.LEAST_DAYS_TO_WIN:
        return GameServicesManager.Instance.TopQuickestDealersToWinDaysLeaderboard;
      case LeaderboardType.LEAST_TIME_TO_WIN:
        return GameServicesManager.Instance.TopQuickestDealersToWinTimePlayedLeaderboard;
      default:
        throw new UnityException("No SteamLeaderboard for leaderboardType: " + leaderboardType);
    }
  }

  private static int GetThresholdDaysForLeaderboards(LeaderboardType leaderboardType)
  {
    switch(leaderboardType)
    {
      case LeaderboardType.TOP_GROSSING_FIRST_4_WEEKS:
        return 28;
      case LeaderboardType.TOP_GROSSING_FIRST_16_WEEKS:
        return 112;
      case LeaderboardType.TOP_GROSSING:
        return int.MaxValue;
      default:
        throw new UnityException("No threshold value for leaderboardType: " + leaderboardType);
    }
  }

  
}
