/*
 * Generates the random content of a newspaper: the employees featured in articles, a daily tip id,
 * a set of distinct article ids, and auction days and item counts. Employees, tips and articles
 * are drawn from candidate lists that shrink as picks are made or as platform rules exclude
 * entries, so no employee type or article id repeats within one call. The auction methods read
 * per-type week-day and item-count ranges from the constants, and GenerateAuctionEvent pairs a
 * type with the count from GenerateItemsNumberForAuction. The class keeps no state between calls.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public static class NewspaperGeneratorService
{
    /// <summary>
    /// Tip ids run from 1 to this value, and the candidate list in GenerateRandomArticleDailyTip is
    /// built from that range.
    /// </summary>
    private const int TOTAL_NUMBER_OF_DAILY_TIPS      = 28;
    /// <summary>
    /// Lies outside 1..TOTAL_NUMBER_OF_DAILY_TIPS, so the random picker can never produce it; only
    /// GetLoseGameGracePeriodDailyTip hands it out.
    /// </summary>
    private const int LOSE_GAME_GRACE_PERIOD_WARNING_DAILY_TIP_ID = -1;
    /// <summary>
    /// Upper bound of article ids; GenerateRandomArticleList draws without replacement from 1 to
    /// this value, so one call can return at most this many articles.
    /// </summary>
    private const int TOTAL_NUMBER_OF_ARTICLES        = 94;

    /// <summary>
    /// Removed from the tip candidates on non-Windows platforms; an entry outside
    /// 1..TOTAL_NUMBER_OF_DAILY_TIPS would have no effect.
    /// </summary>
    private static readonly int[] DAILY_TIPS_PC_ONLY = new int[] { 1, 2, 3, 4, 21, 22, 23 };
    private static readonly int[] DAILY_TIPS_MOBILE_ONLY = new int[] { 27, 28 };

    private const float TWO_ACTIVE_NPC_AD_WEIGHT      = 80f;
    private const float THREE_ACTIVE_NPC_AD_WEIGHT    = 20f;

    private const float TWO_PASSIVE_NPC_AD_WEIGHT     = 80f;
    private const float THREE_PASSIVE_NPC_AD_WEIGHT   = 20f;

    /// <summary>
    /// A current day at or below this value makes GenerateNextAuctionDay count from this value
    /// instead of from the current day; at -1 only negative days take that path.
    /// </summary>
    private const int DAYS_WITHOUT_AUCTION_BUY        = -1;
    private const int AUCTION_BUY_MIN_ITEMS_NUMBER    = 2;
    private const int AUCTION_BUY_MAX_ITEMS_NUMBER    = 4;
    /// <summary>
    /// Inclusive week-day range for the BUY offset; the max gets + 1 where it is used because
    /// UnityEngine.Random.Range with ints excludes its upper bound.
    /// </summary>
    private const int AUCTION_BUY_MIN_WEEK_DAY        = 2;
    private const int AUCTION_BUY_MAX_WEEK_DAY        = 5;

    private const int DAYS_WITHOUT_AUCTION_STORAGE    = -1;
    private const int AUCTION_STORAGE_MIN_ITEMS_NUMBER= 3;
    private const int AUCTION_STORAGE_MAX_ITEMS_NUMBER= 4;
    /// <summary>
    /// Min equals max, so the STORAGE offset is always 7, just as the SELL offset is always 1.
    /// </summary>
    private const int AUCTION_STORAGE_MIN_WEEK_DAY    = 7;
    private const int AUCTION_STORAGE_MAX_WEEK_DAY    = 7;

    private const int DAYS_WITHOUT_AUCTION_SELL       = 7;
    private const int AUCTION_SELL_MIN_WEEK_DAY       = 1;
    private const int AUCTION_SELL_MAX_WEEK_DAY       = 1;

    #region Employees for articles
    /// <summary>
    /// Returns the active employees first, then the passive ones, all generated at the given fame
    /// level. Within each group a type is removed from its list once used, so no two employees of
    /// one group share a type; a group's size must not exceed the number of types
    /// GetEmployeeTypeList returns.
    /// </summary>
    public static List<Employee> GetEmployeesForNewspaperArticles(FameLevel fameLevel)
    {
        List<Employee> employeesForArticles = new List<Employee>();

        int numberOfActiveEmployees = GetRandomNumberOfEmployeeForNewspaperArticles(true);
        int numberOfpassiveEmployees = GetRandomNumberOfEmployeeForNewspaperArticles(false);

        List<EmployeeType> activeEmployeesTypeList = EmployeeTypeMethods.GetEmployeeTypeList(true);
        List<EmployeeType> passiveEmployeesTypeList = EmployeeTypeMethods.GetEmployeeTypeList(false);

        for (int n = 1; n <= numberOfActiveEmployees; ++n)
        {
            var employeeType = activeEmployeesTypeList[Utils.GetRandomIndexForList(activeEmployeesTypeList.Count)];
            employeesForArticles.Add(EmployeeGeneratorService.GenerateNewEmployee(true, fameLevel, employeeType));
            activeEmployeesTypeList.Remove(employeeType);
        }

        for (int n = 1; n <= numberOfpassiveEmployees; ++n)
        {
            var employeeType = passiveEmployeesTypeList[Utils.GetRandomIndexForList(passiveEmployeesTypeList.Count)];
            employeesForArticles.Add(EmployeeGeneratorService.GenerateNewEmployee(false, fameLevel, employeeType));
            passiveEmployeesTypeList.Remove(employeeType);
        }

        return employeesForArticles;
    }

    /// <summary>
    /// The result is 2 plus whatever RandomChoiceFollowingDistribution returns for the two weights,
    /// so 2 is the smallest count it can give.
    /// </summary>
    private static int GetRandomNumberOfEmployeeForNewspaperArticles(bool isActive)
    {
        var adWeightList = new List<float>();
        adWeightList.Add(TWO_ACTIVE_NPC_AD_WEIGHT);
        adWeightList.Add(THREE_ACTIVE_NPC_AD_WEIGHT);
        return 2 + RandomFromDistribution.RandomChoiceFollowingDistribution(adWeightList);
    }
    #endregion

    #region Daily Tips
    /// <summary>
    /// Picks one tip id uniformly from those left after platform filtering. Example: a Windows
    /// non-mobile target drops ids 27 and 28, leaving 26 candidates; a target that is neither
    /// Windows nor mobile drops all nine listed ids, leaving 19.
    /// </summary>
    public static ArticleDailyTip GenerateRandomArticleDailyTip()
    {
	    var dailyTipCandidateList = new List<int>();
        for (int i = 1; i <= TOTAL_NUMBER_OF_DAILY_TIPS; ++i)
        {
            dailyTipCandidateList.Add(i);
        }

        // some daily tips are only fit to be shown on Windows platforms
        if (!Utils.IsWindowsPlatformOrTarget())
        {
            foreach (var dailyTipPCOnly in DAILY_TIPS_PC_ONLY)
            {
                dailyTipCandidateList.Remove(dailyTipPCOnly);
            }
        }

        // Runs independently of the Windows check above, so both sets can be removed in the same
        // call.
        if (!Utils.IsMobilePlatform())
        {
            foreach (var dailyTip in DAILY_TIPS_MOBILE_ONLY)
            {
                dailyTipCandidateList.Remove(dailyTip);
            }
        }

        return new ArticleDailyTip(dailyTipCandidateList.ElementAt(Utils.GetRandomIndexForList(dailyTipCandidateList.Count)));
    }

    public static ArticleDailyTip GetLoseGameGracePeriodDailyTip()
    {
        return new ArticleDailyTip(LOSE_GAME_GRACE_PERIOD_WARNING_DAILY_TIP_ID);
    }
    #endregion

    #region Articles
    /// <summary>
    /// Returns numberOfArticles distinct ids from 1..TOTAL_NUMBER_OF_ARTICLES, in the order they
    /// were drawn. A zero or negative count logs an error and returns an empty list.
    /// </summary>
    public static List<Article> GenerateRandomArticleList(int numberOfArticles)
    {
        var articleList = new List<Article>();

        if (numberOfArticles <= 0)
        {
            Debug.LogError("Asking for " + numberOfArticles + " Random articles...");
            return articleList;
        }
	    
        var articleCandidateList = new List<int>();
        for (int i = 1; i <= TOTAL_NUMBER_OF_ARTICLES; ++i)
        {
            articleCandidateList.Add(i);
        }

        // Each pass removes the picked id, using the same index that was just read, so ids never
        // repeat.
        while (articleList.Count != numberOfArticles)
        {
            int randomIndex = Utils.GetRandomIndexForList(articleCandidateList.Count);
            articleList.Add(new Article(articleCandidateList.ElementAt(randomIndex)));
            articleCandidateList.RemoveAt(randomIndex);
        }
        return articleList;
    }
    #endregion

    #region Auctions
    /// <summary>
    /// Returns an absolute day number: a week base from Utils.GetNextFirstDayOfWeek, minus 1, plus
    /// a week-day offset drawn for the type. Example: with a base of 8 and a BUY offset of 3, the
    /// result is 8 - 1 + 3 = 10.
    /// </summary>
    public static int GenerateNextAuctionDay(int currentDay, AuctionType auctionType)
    {
        int nextAuctionDay;

        int minWeekDayForType = 0;
        int maxWeekDayforType = 0;
        int daysWithoutAuctionForType = -1;

        switch (auctionType)
        {
            case AuctionType.BUY:
                minWeekDayForType = AUCTION_BUY_MIN_WEEK_DAY;
                maxWeekDayforType = AUCTION_BUY_MAX_WEEK_DAY;
                daysWithoutAuctionForType = DAYS_WITHOUT_AUCTION_BUY;
                break;
            case AuctionType.STORAGE:
                minWeekDayForType = AUCTION_STORAGE_MIN_WEEK_DAY;
                maxWeekDayforType = AUCTION_STORAGE_MAX_WEEK_DAY;
                daysWithoutAuctionForType = DAYS_WITHOUT_AUCTION_STORAGE;
                break;
            case AuctionType.SELL:
                minWeekDayForType = AUCTION_SELL_MIN_WEEK_DAY;
                maxWeekDayforType = AUCTION_SELL_MAX_WEEK_DAY;
                daysWithoutAuctionForType = DAYS_WITHOUT_AUCTION_SELL;
                break;
            // An unknown type leaves min and max at 0, so the offset drawn below is 0 and the
            // result is the week base minus 1.
            default :
                Debug.LogError("GenerateNextAuctionDay " + auctionType + " does not know how to initialize");
                break;
        }

        int auctionTypeDay = UnityEngine.Random.Range(minWeekDayForType, maxWeekDayforType + 1);

        // Days up to the type's threshold are anchored at the threshold rather than at the current
        // day; SELL days 1 to 7 all take this branch.
        if (currentDay <= daysWithoutAuctionForType)
        {
            nextAuctionDay = Utils.GetNextFirstDayOfWeek(daysWithoutAuctionForType) - 1 + auctionTypeDay;
            Debug.Log("GenerateNextAuctionDay " + auctionType + " - FIRST TIME: " + nextAuctionDay);
        }
        else
        {
            nextAuctionDay = Utils.GetNextFirstDayOfWeek(currentDay) - 1 + auctionTypeDay;
            Debug.Log("GenerateNextAuctionDay " + auctionType + ": " + nextAuctionDay);
        }
        
        return nextAuctionDay;
    }

    /// <summary>
    /// A SELL event carries -1 as its item count, because that is what
    /// GenerateItemsNumberForAuction returns for SELL.
    /// </summary>
    public static AuctionEvent GenerateAuctionEvent(AuctionType auctionType)
    {
        AuctionEvent auctionEvent = new AuctionEvent
        {
            AuctionType = auctionType,
            ItemsNumber = GenerateItemsNumberForAuction(auctionType)
        };
        return auctionEvent;
    }

    /// <summary>
    /// BUY draws 2 to 4 items and STORAGE 3 to 4, both inclusive because of the + 1 on
    /// Random.Range's exclusive bound. SELL returns -1 without drawing, and any other type logs an
    /// error and returns 0.
    /// </summary>
    public static int GenerateItemsNumberForAuction(AuctionType auctionType)
    {
        switch (auctionType)
        {
            case AuctionType.BUY:
                return UnityEngine.Random.Range(AUCTION_BUY_MIN_ITEMS_NUMBER, AUCTION_BUY_MAX_ITEMS_NUMBER + 1);
            case AuctionType.STORAGE:
                return UnityEngine.Random.Range(AUCTION_STORAGE_MIN_ITEMS_NUMBER, AUCTION_STORAGE_MAX_ITEMS_NUMBER + 1);
            case AuctionType.SELL:
                return -1;  
            default:
                Debug.LogError("GenerateItemsNumberForAuction " + auctionType + " does not know how to calculate");
                return 0;
        }
    }
    #endregion
}
