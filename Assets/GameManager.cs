/*
 * Holds the single persistent Game and LifetimeStats and drives saving and day changes.
 * StartNewGame or LoadGame sets the game and links its GameStats events to lifetimeStats. SaveGame
 * needs a slot, set by LoadGame or the SaveSlotInUse setter. Each save raises OnSaveGame, adds the
 * play time since the last save, then writes lifetime stats and the game. The day-flow methods
 * call into Game and then save, and CompleteEndDay records win and loss stats, achievements and
 * leaderboards.
 */
using System;
using UnityEngine;

public class GameManager : MonoBehaviour
{
    private static GameManager instance;

    [SerializeField]
    private Game game;

    [SerializeField]
    private LifetimeStats lifetimeStats;

    /// <summary>
    /// Time.time when play time was last counted, starting at Awake. Each IncrementTimePlayed adds
    /// the elapsed time and resets this.
    /// </summary>
    private float lastTrackedTimePlaying;

    /// <summary>
    /// Null until a slot is loaded or assigned. StartNewGame does not set it, and SaveGame refuses
    /// to save while it is null.
    /// </summary>
    private SaveSlotNumber? saveSlotInUse = null;

    /// <summary>
    /// On Windows, makes the achievement list clear only on the first load of a run.
    /// </summary>
    private bool hasRetriedAchievementsOnPC;

    public const long CASH_TO_WIN = 5000000000L;
    public const int DAYS_TO_WIN = 5040;
    public const int DEMO_TOTAL_DAYS = 28;

    public static GameManager Instance
    {
        get
        {
            return instance;
        }
    }

    public Game Game
    {
        get
        {
            return game;
        }
    }

    public LifetimeStats LifetimeStats
    {
        get
        {
            return lifetimeStats;
        }
    }

    public SaveSlotNumber? SaveSlotInUse
    {
        get { return saveSlotInUse; }
        set { saveSlotInUse = value; }
    }

    public event Action OnSaveGame;

    /// <summary>
    /// Only the first instance survives. Later ones destroy their GameObject and return before
    /// changing any settings.
    /// </summary>
    private void Awake()
    {
        if (instance != null && instance != this)
        {
            Destroy(gameObject);
            return;
        }

        instance = this;
        DontDestroyOnLoad(gameObject);

        Input.multiTouchEnabled = false;

        // Never sleep
        Screen.sleepTimeout = SleepTimeout.NeverSleep;

        // FPS
        if (!Utils.IsMobilePlatformOrTarget())
        {
            Application.targetFrameRate = 60;
        }

        lastTrackedTimePlaying = Time.time;
    }

    /// <summary>
    /// Detaches the stats links so lifetimeStats stops receiving this game's events.
    /// </summary>
    private void OnDestroy()
    {
        UnsubscribeLifetimeStatsListeners();
    }

    public void LoadLifetimeStats()
    {
        lifetimeStats = SaveService.LoadLifetimeStats();
    }

    #region Save/Load

    /// <summary>
    /// GameStarted and the listener links are set up before AssignStartingItems, so stats raised
    /// while assigning starting items reach lifetimeStats.
    /// </summary>
    public void StartNewGame(string nickname, Avatar avatar, DifficultyLevel difficultyLevel)
    {
        Player player = new Player(nickname, avatar.Charisma, avatar.Competence, avatar.Insight, avatar.Luck, avatar.Reputation, avatar.Id);
        Shop shop = new Shop(DatabaseManager.Instance.DataService.GetStartingShop());

        game = new Game(player, shop, difficultyLevel);

        lifetimeStats.GameStarted();

        SubscribeLifetimeStatsListeners();

        game.AssignStartingItems();
    }

    public void LoadGame(SaveSlot saveSlot)
    {
        saveSlotInUse = saveSlot.Number;
        game = saveSlot.Data;

        if (Utils.IsWindowsPlatformOrTarget() && !hasRetriedAchievementsOnPC)
        {
            lifetimeStats.ClearUnlockedAchievementList();
            hasRetriedAchievementsOnPC = true;
        }

        // Links the loaded game's stats events. No links to an earlier game are removed here.
        SubscribeLifetimeStatsListeners();
    }

    private void SubscribeLifetimeStatsListeners()
    {
        game.GameStats.OnIncreaseStats += lifetimeStats.Increase;
        game.GameStats.OnCheckAndIncrementMaximumValueStats += lifetimeStats.CheckAndIncrementMaximumValue;
        game.GameStats.OnItemPurchased += lifetimeStats.ItemPurchased;
        game.GameStats.OnItemSold += lifetimeStats.ItemSold;

        Debug.Log("LifetimeStatsListeners subscribed!");
    }

    private void UnsubscribeLifetimeStatsListeners()
    {
        game.GameStats.OnIncreaseStats -= lifetimeStats.Increase;
        game.GameStats.OnCheckAndIncrementMaximumValueStats -= lifetimeStats.CheckAndIncrementMaximumValue;
        game.GameStats.OnItemPurchased -= lifetimeStats.ItemPurchased;
        game.GameStats.OnItemSold -= lifetimeStats.ItemSold;

        Debug.Log("LifetimeStatsListeners unsubscribed!");
    }

    /// <summary>
    /// OnSaveGame listeners run before anything is written. updateBackup is passed to both writes,
    /// and only the game write's result is returned.
    /// </summary>
    public bool SaveGame(bool updateBackup = false)
    {
        if (!saveSlotInUse.HasValue)
        {
            Debug.LogError("Can't save, saveSlotInUse is null");
            return false;
        }

        OnSaveGame?.Invoke();

        IncrementTimePlayed();
        SaveService.SaveLifetimeStats(lifetimeStats, updateBackup);
        return SaveService.SaveGame(saveSlotInUse.Value, game, updateBackup, false);
    }

    /// <summary>
    /// For example, with the last tracked time at 100.0 and Time.time at 160.5, 60.5 is added to
    /// both the game and lifetime totals, and the tracked time becomes 160.5.
    /// </summary>
    private void IncrementTimePlayed()
    {
        float currentTime = Time.time;
        game.IncrementTimePlayed(currentTime - lastTrackedTimePlaying);
        lifetimeStats.IncrementTotalTimePlayed(currentTime - lastTrackedTimePlaying);
        lastTrackedTimePlaying = currentTime;
    }

    #endregion

    /// <summary>
    /// The new day is saved at once, with a backup on the first day of a week. On mobile, with
    /// signed-in game services, the save is also uploaded to the cloud.
    /// </summary>
    public void StartNewDay()
    {
        game.StartNewDay(true);

        bool isFirstDayOfTheWeek = Utils.IsFirstDayOfWeek(game.Day);
        
        SaveGame(isFirstDayOfTheWeek);

        if (isFirstDayOfTheWeek && Utils.IsMobilePlatformOrTarget()
            && GameServicesManager.Instance != null && GameServicesManager.Instance.Authenticated)
        {
            Debug.Log("Auto uploading save Data to Cloud...");
            GameServicesManager.Instance.UploadToCloud();
        }
    }
    
    public void OpenShop()
    {
        game.OpenShop(true);
        SaveGame();
    }

    public void ShowEndDay()
    {
        game.ShowEndDay();
        SaveGame();
    }

    /// <summary>
    /// Win stats, achievements and leaderboards are updated only for the two win endings. LOSE_CASH
    /// counts as a loss, and any other ending records neither.
    /// </summary>
    public void CompleteEndDay()
    {
        game.CompleteEndDay();

        if (game.GameEnding == EndGameType.WIN_CASH || game.GameEnding == EndGameType.WIN_DAYS)
        {
            lifetimeStats.GameWon();
            AchievementService.UpdateEndGameAchievements(this);
            LeaderboardService.UpdateWinGameLeaderboards(game.Day, game.TimePlayed, game.InfiniteMode, game.Player.Nickname);
        }
        else if (game.GameEnding == EndGameType.LOSE_CASH)
        {
            lifetimeStats.GameLost();
        }

        AchievementService.UpdateDailyAchievements(this);

        // Posted as each week ends, so the 4- and 16-week boards get the totals up to day 28 and 112.
        if (Utils.IsLastDayOfWeek(game.Day))
        {
            // The item earnings and max-price sales totals are cast to int before posting.
            LeaderboardService.UpdateWeeklyLeaderboards(game.Day, game.InfiniteMode, (int)game.GameStats.GetStats(GameStatType.EARNINGS_ITEM).GameTotal,
                (int)game.GameStats.GetStats(GameStatType.ITEMS_SOLD_MAX_PRICE).GameTotal, game.Player.Nickname);
        }
    }

    public void StartInfiniteMode()
    {
        game.StartInfiniteMode();
    }

}
