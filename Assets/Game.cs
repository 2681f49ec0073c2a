/*
 * Holds the whole state of one play session and runs its daily cycle: player, shop, home, cash,
 * customer queue, newspaper content, encounter history, timed effects, quests, loans and
 * investments. Each day, StartNewDay advances the day, resolves tasks, ticks effects, settles the
 * bank and builds the newspaper. OpenShop then builds the customer queue, putting any encounter
 * customer at index 0, and ShowEndDay and CompleteEndDay handle weekly costs and the win and lose
 * checks. After construction, cash changes only in Pay and Earn, which also raise OnChangeCash;
 * each public Pay or Earn wrapper also records the amount in GameStats under its own category.
 * ResolveEncounterEffect turns effect data into state changes plus description text, and turns any
 * exception into an empty string.
 */
using Localization;
using System;
using System.Linq;
using System.Collections.Generic;

using UnityEngine;

/// <summary>
/// With Serializable, Unity serializes the private fields marked SerializeField, so ToJson can
/// capture the game state; the public properties below are not serialized.
/// </summary>
[Serializable]
public class Game
{
    //Flow
    [SerializeField] private GamePhase gamePhase;

    /// <summary>
    /// Written only by SetGameEnding, which CompleteEndDay calls for the win and lose outcomes;
    /// until then it keeps whatever value it was loaded or defaulted with.
    /// </summary>
    [SerializeField] private EndGameType gameEnding;
    [SerializeField] private DifficultyLevel difficulty;
    /// <summary>
    /// Grows only through IncrementTimePlayed; the unit is whatever the caller passes in.
    /// </summary>
    [SerializeField] private float timePlayed;
    /// <summary>
    /// Receives a record from every Pay or Earn wrapper, purchase, sale, hire, fire and charge use,
    /// and is reset per day by CompleteEndDay.
    /// </summary>
    [SerializeField] private GameStats gameStats;

    [SerializeField] private Player player;
    [SerializeField] private Shop shop;
    [SerializeField] private MyHome myHome;

    //Game
    [SerializeField] private int day;
    /// <summary>
    /// Read through Cash as a plain long; Pay and Earn build a new SafeLong for each amount and
    /// combine it with this one.
    /// </summary>
    [SerializeField] private SafeLong cash;
    /// <summary>
    /// The constructor leaves this null, and OpenShop replaces the whole list, so HasCustomers
    /// checks for null before Count. When an encounter happens, index 0 is the encounter customer,
    /// and several effects in ResolveEncounterEffect act on customers[0].
    /// </summary>
    [SerializeField] private List<Customer> customers;

    //Tasks
    [Obsolete("Use startDayWindows instead")]
    [SerializeField] private List<InventoryItemTask> completedTasks;

    //Newspaper
    [SerializeField] private List<Employee> employeesForNewspaper;
    /// <summary>
    /// The three newspaper lists and employeesForNewspaper are rebuilt only when StartNewDay runs
    /// with generateNewspaper true. Otherwise they keep the previous content, and they stay null
    /// until the first such day.
    /// </summary>
    [SerializeField] private List<Article> articlesForNewspaper;
    [SerializeField] private List<ArticleDailyTip> dailyTipsForNewspaper;
    /// <summary>
    /// Each scheduled day below is an absolute day number compared with day, not a countdown.
    /// </summary>
    [SerializeField] private List<AuctionEvent> auctionsForNewspaper;

    //StartDayWindow
    [SerializeField] private List<StartDayWindowData> startDayWindows;

    //Days
    [SerializeField] private int nextAuctionBuyDay;
    /// <summary>
    /// The auction checks use &gt;=, so an auction whose day passed on a day with no newspaper
    /// still shows up in the next generated newspaper.
    /// </summary>
    [SerializeField] private int nextAuctionStorageDay;
    [SerializeField] private int nextAuctionSellDay;
    /// <summary>
    /// OpenShop moves this forward only after a non-priority encounter is actually generated, so a
    /// day that produces none leaves it due and it is tried again the next day.
    /// </summary>
    [SerializeField] private int nextEncounterDay;
    /// <summary>
    /// DisableTreasureHunterMission sets this to 0. IsTreasureHunterMissionEnded compares it with
    /// day for equality, so the mission reports ended only on that exact day.
    /// </summary>
    [SerializeField] private int nextTreasureHunterMissionDay;
    /// <summary>
    /// Set by IncrementTreasureHunterSuccessMissionDay and cleared whenever the mission is
    /// rescheduled or disabled.
    /// </summary>
    [SerializeField] private bool forceTreasureHunterMissionSuccess;

    //Encounters
    [SerializeField] private List<int> completedEncounters;
    /// <summary>
    /// Choice ids kept without duplicates by ResolveEncounterEffectChoice; completedEncounters also
    /// decides IsFinalChallengeActive.
    /// </summary>
    [SerializeField] private List<int> completedEncounterChoices;
    /// <summary>
    /// Characters are added on first resolution of an encounter that features them and never
    /// removed here.
    /// </summary>
    [SerializeField] private List<EncounterCharacter> unlockedSpecialCharacters;

    //Effects - controlled through an instance variable, because these effects don't live strictly during an encounter day, due to Life!
    [SerializeField] private List<EncounterEffect> activeEncounterEffects;

    //Quests 
    [SerializeField] private List<QuestType> activeQuests;

    //Banking
    [SerializeField] private List<Loan> loans;
    /// <summary>
    /// Investment principal has already left cash when an entry is added. It comes back as a
    /// generated result at term end, or in full on abort.
    /// </summary>
    [SerializeField] private List<Investment> investments;

    //End Game
    [SerializeField] private bool infiniteMode;
    /// <summary>
    /// Set when a week ends with negative cash, and cleared when a later week ends non-negative. If
    /// it is still set at a negative week end, the game is lost. While set, the newspaper also
    /// shows a dedicated tip.
    /// </summary>
    [SerializeField] private bool loseGameGracePeriod;

    /// <summary>
    /// Listeners get the signed change: negative from Pay, positive from Earn.
    /// </summary>
    public event ChangeCashCallback OnChangeCash;
    public delegate void ChangeCashCallback(long difference);

    /// <summary>
    /// Raised by StartNewDay right after day is incremented, so listeners already see the new day
    /// number.
    /// </summary>
    public event ChangeDayCallback OnChangeDay;
    public delegate void ChangeDayCallback();

    /// <summary>
    /// The order of steps matters. Lists come first, then player and shop, because the cheat branch
    /// reads Player and the encounter schedule reads the shop's district. Starting cash comes from
    /// the difficulty, and all schedules start from day 0. customers, startDayWindows and the
    /// newspaper lists are not created here.
    /// </summary>
    public Game(Player player, Shop shop, DifficultyLevel difficulty)
    {
        completedEncounters = new List<int>();
        completedEncounterChoices = new List<int>();
        unlockedSpecialCharacters = new List<EncounterCharacter>();
        activeEncounterEffects = new List<EncounterEffect>();
        activeQuests = new List<QuestType>();
        loans = new List<Loan>();
        investments = new List<Investment>();

        this.gameStats = new GameStats();

        this.player = player;
        this.shop = shop;
        InitializeMyHome();
        
        this.difficulty = difficulty;
        this.day = 0;
        // Starting money depends only on the chosen difficulty.
        this.cash = new SafeLong(DifficultyLevelMethods.GetStartingMoney(this.difficulty));

        // Needs this.shop already assigned, since the interval depends on the current shop's
        // district.
        this.nextEncounterDay = EncounterGeneratorService.GenerateNextEncounterDay(this.day, this.shop.BaseShop.District);
        
        this.nextAuctionBuyDay = NewspaperGeneratorService.GenerateNextAuctionDay(this.day, AuctionType.BUY);
        this.nextAuctionStorageDay = NewspaperGeneratorService.GenerateNextAuctionDay(this.day, AuctionType.STORAGE);
        this.nextAuctionSellDay = NewspaperGeneratorService.GenerateNextAuctionDay(this.day, AuctionType.SELL);

        // The nickname is compared after ToUpper, so matching ignores case. This branch runs after
        // normal setup, so it overwrites the starting cash and replaces the shop chosen by the
        // caller.
        if ("IDDQD".Equals(Player.Nickname.ToUpper()))
        {
            //cheat!
            this.cash = new SafeLong(5000000000);
            // Replaces the base shop with the one returned for that id by the data service.
            this.Shop.ChangeShop(DatabaseManager.Instance.DataService.GetBaseShop(20));
        }
        else if ("IDKFA".Equals(Player.Nickname.ToUpper()))
        {
            //cheat!
            this.cash = new SafeLong(10000000);
            this.Shop.ChangeShop(DatabaseManager.Instance.DataService.GetBaseShop(11));
            // Reputation is raised before the item below is generated, so that item uses the
            // FameLevel reached after this change.
            this.Player.ChangeReputation(100);
            // Each loop raises the raw player skill one step at a time until it reaches 7; a skill
            // already at 7 or more is left unchanged. The loops read the base value, not
            // GetActualPlayerSkillValue, so shop bonuses do not count toward the 7.
            while (this.Player.GetSkillValue(PlayerSkill.CHARISMA) < 7)
            {
                this.Player.IncrementSkillByOne(PlayerSkill.CHARISMA);
            }
            while (this.Player.GetSkillValue(PlayerSkill.COMPETENCE) < 7)
            {
                this.Player.IncrementSkillByOne(PlayerSkill.COMPETENCE);
            }
            while (this.Player.GetSkillValue(PlayerSkill.INSIGHT) < 7)
            {
                this.Player.IncrementSkillByOne(PlayerSkill.INSIGHT);
            }
            while (this.Player.GetSkillValue(PlayerSkill.LUCK) < 7)
            {
                this.Player.IncrementSkillByOne(PlayerSkill.LUCK);
            }
            // A fake item is generated at the current fame level, using the actual skill values
            // including shop bonuses.
            InventoryItem bFGItem = new InventoryItem(ItemGeneratorService.GenerateNewFakeItem(this.FameLevel), this.GetActualPlayerSkillValue(PlayerSkill.COMPETENCE), GetActualPlayerSkillValue(PlayerSkill.INSIGHT), false, true, false);
            // Added at price 0 through Buy, so it still passes through PayForItem(0) and the
            // purchase statistics like any bought item.
            this.Buy(bFGItem, 0);
        }
    }

    /// <summary>
    /// The constructor never assigns gamePhase, so this reflects the enum's default or the loaded
    /// value until the GamePhase setter is used.
    /// </summary>
    public bool IsEmpty
    {
        get { return this.gamePhase == GamePhase.NULL; }
    }

    /// <summary>
    /// Run separately from the constructor. The whole list is built first and then bought, so every
    /// item is generated with the same skill snapshot before any inventory changes. The bonus item
    /// comes first, and each item goes through Buy at price 0, so it is counted as a purchase in
    /// GameStats.
    /// </summary>
    public void AssignStartingItems()
    {
        List<InventoryItem> inventoryItemArray = new List<InventoryItem>();

        //Bonus item
        inventoryItemArray.Add(ItemGeneratorService.GenerateBonusStartingInventoryItem(this.GetActualPlayerSkillValue(PlayerSkill.COMPETENCE), this.GetActualPlayerSkillValue(PlayerSkill.INSIGHT)));

        //Normal items
        foreach (Item newItem in ItemGeneratorService.GenerateStartingItems(this.difficulty))
        {
            InventoryItem inventoryItem = new InventoryItem(newItem, this.GetActualPlayerSkillValue(PlayerSkill.COMPETENCE), this.GetActualPlayerSkillValue(PlayerSkill.INSIGHT));
            inventoryItemArray.Add(inventoryItem);
        }

        //Buy!
        foreach (InventoryItem inventoryItem in inventoryItemArray)
        {
            this.Buy(inventoryItem, 0);
        }
    }

    public GamePhase GamePhase
    {
        get { return this.gamePhase; }
        set { this.gamePhase = value; }
    }

    public EndGameType GameEnding
    {
        get { return this.gameEnding; }
    }

    public DifficultyLevel Difficulty
    {
        get { return this.difficulty; }
    }

    public float TimePlayed
    {
        get { return this.timePlayed; }
    }

    public GameStats GameStats
    {
        get { return this.gameStats; }
    }

    public Player Player
    {
        get { return this.player; }
    }

    public Shop Shop
    {
        get { return this.shop; }
    }

    public MyHome MyHome
    {
        get { return this.myHome; }
    }

    public int Day
    {
        get { return this.day; }
    }

    public long Cash
    {
        get { return this.cash.Value; }
    }

    /// <summary>
    /// Strictly greater than zero: a balance of exactly 0 reports false.
    /// </summary>
    public bool IsCashPositive
    {
        get { return this.cash.Value > 0; }
    }

    public List<Customer> Customers
    {
        get { return this.customers; }
    }

    public bool HasCustomers
    {
        get { return this.customers != null && this.customers.Count > 0; }
    }

    /// <summary>
    /// Guard for the effects that read or replace customers[0]; an existing list whose first slot
    /// is null also reports false.
    /// </summary>
    public bool HasFirstCustomer
    {
        get { return HasCustomers && customers[0] != null; }
    }

    [Obsolete("Use StartDayWindows instead")]
    public List<InventoryItemTask> CompletedTasks
    {
        get { return this.completedTasks; }
    }

    /// <summary>
    /// The sum of player fame and the current base shop's fame, so changing shops can raise
    /// FameLevel; BuyShop relies on this.
    /// </summary>
    public int FamePoints
    {
        get { return this.Player.PlayerFamePoints + this.Shop.BaseShop.FamePoints; }
    }

    public FameLevel FameLevel
    {
        get { return FameLevelMethods.GetFameLevelFromFamePoints(this.FamePoints); }
    }

    public List<Employee> EmployeesForNewspaper
    {
        get { return this.employeesForNewspaper; }
    }

    public List<Article> ArticlesForNewspaper
    {
        get { return this.articlesForNewspaper; }
    }

    public List<ArticleDailyTip> DailyTipsForNewspaper
    {
        get { return this.dailyTipsForNewspaper; }
    }

    public List<AuctionEvent> AuctionsForNewspaper
    {
        get { return this.auctionsForNewspaper; }
    }

    public List<StartDayWindowData> StartDayWindows
    {
        get { return this.startDayWindows; }
    }

    public List<int> CompletedEncounters
    {
        get { return this.completedEncounters; }
    }

    public List<int> CompletedEncounterChoices
    {
        get { return this.completedEncounterChoices; }
    }

    public List<EncounterCharacter> UnlockedSpecialCharacters
    {
        get { return this.unlockedSpecialCharacters; }
    }

    public List<EncounterEffect> ActiveEncounterEffects
    {
        get { return this.activeEncounterEffects; }
    }

    public List<QuestType> ActiveQuests
    {
        get { return this.activeQuests; }
    }

    public List<Loan> Loans
    {
        get { return this.loans; }
    }

    /// <summary>
    /// Adds up the original Value of each loan, not the remaining amount, so repaid installments do
    /// not free borrowing room until the loan is removed.
    /// </summary>
    private long AllLoanValueStanding
    {
        get
        {
            long allLoanValueStanding = 0;
            for (int i = 0; i < this.loans.Count; i++)
            {
                allLoanValueStanding += this.loans[i].Value;
            }
            return allLoanValueStanding;
        }
    }

    /// <summary>
    /// The cap for the current fame level minus the principal already borrowed. For example, a cap
    /// of 10000 with loans of 3000 and 2000 leaves 5000.
    /// </summary>
    public long MaximumLoanAvailable
    {
        get { return FameLevelMethods.GetMaximumLoan(this.FameLevel) - this.AllLoanValueStanding; }
    }

    public List<Investment> Investments
    {
        get { return this.investments; }
    }

    public bool InfiniteMode
    {
        get { return this.infiniteMode; }
    }

    public bool LoseGameGracePeriod
    {
        get { return this.loseGameGracePeriod; }
    }

    /// <summary>
    /// Exact equality with the scheduled day, so this is true only on that one day.
    /// </summary>
    public bool IsTreasureHunterMissionEnded
    {
        get { return this.day == this.nextTreasureHunterMissionDay; }
    }

    public bool ForceTreasureHunterMissionSuccess
    {
        get { return this.forceTreasureHunterMissionSuccess; }
    }

    public void IncrementTimePlayed(float amountPlayed)
    {
        this.timePlayed += amountPlayed;
    }

    /// <summary>
    /// Day is incremented first, so events, installment checks, investment terms and auction checks
    /// all use the new day. startDayWindows must be recreated before tasks, effects and bank steps,
    /// because each of them can add windows to it. Tasks are resolved with this Game as argument,
    /// so they can move cash before the bank steps run.
    /// </summary>
    public void StartNewDay(bool generateNewspaper = true)
    {
        this.day++;
        OnChangeDay?.Invoke();
        // Restores the shop's per-day charges before any of the day's activity uses them.
        shop.ResetChargesPerDay();

        startDayWindows = new List<StartDayWindowData>();

        shop.ConsumeAndResolveTasks(this);

        ConsumeActiveEncounterEffects();

        //Bank
        List<string> completedLoanIds = new List<string>();
        foreach (Loan loan in loans)
        {
            if (loan.IsInstallmentDay(day))
            {
                // The installment is charged with no balance check, so cash can go negative;
                // CompleteEndDay's weekly grace rule deals with that.
                PayForBank(loan.WeeklyInstallment);
                if (loan.IsTermEndDay(day))
                {
                    completedLoanIds.Add(loan.Id);
                }

                // One warning window is added per loan that pays an installment today.
                StartDayWindowData dayWindow = new StartDayWindowData(TextService.ColoredText(TextService.RED_TEXT_COLOR, TextService.Warning()), TextService.LoansPaid(loan.WeeklyInstallment));
                startDayWindows.Add(dayWindow);
            }
        }
        foreach (string loanId in completedLoanIds)
        {
            CompleteLoan(loanId);
        }

        // Uses the same deferred removal as the loans, for the same enumerator reason.
        List<string> completedInvestmentIds = new List<string>();
        foreach (Investment investment in investments)
        {
            if (investment.IsTermEndDay(day))
            {
                // The result is derived from the risk and the principal and is earned in full,
                // because the principal was already deducted when AddInvestment created the
                // investment.
                long investmentResult = InvestmentRiskMethods.GenerateInvestmentResult(investment.Risk, investment.Value);
                EarnFromBank(investmentResult);
                if (investment.IsTermEndDay(day))
                {
                    completedInvestmentIds.Add(investment.Id);
                }

                // Gives the gain as a percentage of the principal, formatted as colored text for
                // the window.
                string resultText = TextService.ColoredFloatToPercentageString(Utils.GetPercetangeOfGain(investment.Value, investmentResult), false, true);
                string yourInvestmentText = LocalizationManager.Instance.GetLocalizedStringForCurrency(investmentResult);
                // The localized template gets the currency-formatted amount and the percentage
                // through its two named placeholders.
                StartDayWindowData dayWindow = new StartDayWindowData(TextService.ColoredText(TextService.RED_TEXT_COLOR, TextService.Warning()), TextService.ReplacePlaceholders(LocalizationManager.Instance.GetTextByKey("investmentResultText"), new KeyValuePair<string, string>("investmentGain", yourInvestmentText), new KeyValuePair<string, string>("investmentResult", resultText)));
                startDayWindows.Add(dayWindow);
            }
        }
        foreach (string investmentId in completedInvestmentIds)
        {
            CompleteInvestment(investmentId);
        }

        //Newspaper
        if (generateNewspaper)
        {
            // The page has a fixed number of slots. Employees, due auctions and a tip each use
            // one, and random articles fill the rest. For example, with 6 slots, 2 employee ads, 1
            // due auction and a tip, 6 − 2 − 1 − 1 = 2 random articles are requested.
            int articleQuantityWanted = NewspaperAdList.TOTAL_NEWSPAPER_SLOTS;

            this.employeesForNewspaper = NewspaperGeneratorService.GetEmployeesForNewspaperArticles(this.FameLevel);
            articleQuantityWanted -= this.employeesForNewspaper.Count;

            this.auctionsForNewspaper = new List<AuctionEvent>();
            // When an auction is published, its next day is rescheduled from today; if it is not
            // yet due, no auction of that type appears.
            if (this.day >= this.nextAuctionBuyDay)
            {
                this.auctionsForNewspaper.Add(NewspaperGeneratorService.GenerateAuctionEvent(AuctionType.BUY));
                this.nextAuctionBuyDay = NewspaperGeneratorService.GenerateNextAuctionDay(this.day, AuctionType.BUY);
                articleQuantityWanted--;
            }
            if (this.day >= this.nextAuctionStorageDay)
            {
                this.auctionsForNewspaper.Add(NewspaperGeneratorService.GenerateAuctionEvent(AuctionType.STORAGE));
                this.nextAuctionStorageDay = NewspaperGeneratorService.GenerateNextAuctionDay(this.day, AuctionType.STORAGE);
                articleQuantityWanted--;
            }
            if (this.day >= this.nextAuctionSellDay)
            {
                this.auctionsForNewspaper.Add(NewspaperGeneratorService.GenerateAuctionEvent(AuctionType.SELL));
                this.nextAuctionSellDay = NewspaperGeneratorService.GenerateNextAuctionDay(this.day, AuctionType.SELL);
                articleQuantityWanted--;
            }

            this.dailyTipsForNewspaper = new List<ArticleDailyTip>();
            // The grace-period tip takes precedence. Only outside the grace period does a coin
            // toss decide whether a random tip appears, so at most one tip is published per day.
            if (this.loseGameGracePeriod) {
                this.dailyTipsForNewspaper.Add(NewspaperGeneratorService.GetLoseGameGracePeriodDailyTip());
                articleQuantityWanted--;
            } else if (Utils.CoinToss()) {
                this.dailyTipsForNewspaper.Add(NewspaperGeneratorService.GenerateRandomArticleDailyTip());
                articleQuantityWanted--;
            }

            // Called last, so the count passed in already has every other slot subtracted.
            this.articlesForNewspaper = NewspaperGeneratorService.GenerateRandomArticleList(articleQuantityWanted);
        }
    }

    /// <summary>
    /// A null choice is logged and returns null, but encounter is dereferenced without a check. The
    /// effects are applied first, and the encounter, choice and character are then recorded, each
    /// only if not already present, so replaying an encounter adds no duplicates.
    /// </summary>
    public string ResolveEncounterChoice(EncounterChoice encounterChoice, Encounter encounter)
    {
        if (encounterChoice == null)
        {
            Debug.LogError("Can't ResolveEncounterChoice, encounterChoice is null!");
            return null;
        }

        string result = ResolveChoice(encounterChoice);
        if (!this.completedEncounters.Contains(encounter.Id))
        {
            this.completedEncounters.Add(encounter.Id);
        }
        if (!this.completedEncounterChoices.Contains(encounterChoice.Id))
        {
            this.completedEncounterChoices.Add(encounterChoice.Id);
        }
        if (!this.unlockedSpecialCharacters.Contains(encounter.Character))
        {
            this.unlockedSpecialCharacters.Add(encounter.Character);
        }
        return result;
    }

    /// <summary>
    /// Each effect is resolved in list order, and its cash or inventory changes happen immediately.
    /// Effects that fail or produce no text return an empty string and are left out.
    /// </summary>
    private string ResolveChoice(EncounterChoice encounterChoice)
    {
        List<string> descriptions = new List<string>();

        foreach (EncounterEffect encounterEffect in encounterChoice.EffectList)
        {
            string encounterEffectDescription = ResolveEncounterEffect(encounterEffect);
            if (!string.IsNullOrEmpty(encounterEffectDescription))
            {
                descriptions.Add(encounterEffectDescription);
            }
        }

        // Only a final choice whose effects produced no text gets the "nothing happens" line; a
        // non-final choice in the same case returns an empty string.
        if (descriptions.Count == 0 && encounterChoice.IsFinal)
        {
            return TextService.NothingHappens();
        }
        
        return string.Join("\n", descriptions);
    }

    /// <summary>
    /// Day 1 gets exactly the base customer slots. Later days get a length generated from slots,
    /// inventory, luck, advertiser bonus and active MOD_CUSTOMERS effects. The encounter customer,
    /// if any, is inserted before the regular ones and is not counted in queueLength.
    /// </summary>
    public void OpenShop(bool generateEncounter = true)
    {
        List<Customer> customersDayQueue = new List<Customer>();

        int queueLength;
        if (this.day == 1)
        {
            queueLength = this.shop.BaseShop.CustomerSlots;
        }
        else
        {
            queueLength = CustomerGeneratorService.GenerateCustomersQueueLength(this.shop.BaseShop.CustomerSlots, this.shop.Inventory, this.GetActualPlayerSkillValue(PlayerSkill.LUCK), this.shop.GetCustomerBonusByAdvertiser(), this.GetActiveEncounterEffectCustomerQueueModifier());
        }

        if (generateEncounter)
        {
            // A priority encounter, when one is returned, is used regardless of nextEncounterDay
            // and does not reschedule it.
            Encounter encounter = EncounterGeneratorService.GeneratePriorityEncounter(this);
            if (encounter == null && this.day >= this.nextEncounterDay)
            {
                // Whether the encounter is positive is rolled with a probability derived from the
                // actual luck value.
                bool isEncounterPositive = Utils.ProbabilityCheck(PlayerSkillMethods.GetPositiveEncounterProbability(this.GetActualPlayerSkillValue(PlayerSkill.LUCK)));

                encounter = EncounterGeneratorService.GenerateNonPriorityEncounter(this, isEncounterPositive);
                if (encounter != null)
                {
                    this.nextEncounterDay = EncounterGeneratorService.GenerateNextEncounterDay(this.day, this.shop.BaseShop.District);
                    Debug.Log("NextEncounterDay set to " + this.nextEncounterDay);
                }
            }

            if (encounter != null)
            {
                // Placed at index 0, which is why the first-customer effects in
                // ResolveEncounterEffect read customers[0].
                customersDayQueue.Add(CustomerGeneratorService.GenerateNewEncounterCustomer(encounter)); //encounter!
            }
        }

        // Regular customers are generated with the current fame, difficulty, shop and actual
        // insight.
        for (int queuePosition = 0; queuePosition < queueLength; queuePosition++)
        {
            Customer newCustomer = CustomerGeneratorService.GenerateNewCustomer(this.FameLevel, this.difficulty, this.Shop, this.GetActualPlayerSkillValue(PlayerSkill.INSIGHT), false);
            customersDayQueue.Add(newCustomer);
        }

        this.customers = customersDayQueue;
        // The people count includes the encounter customer.
        this.gameStats.IncrementPeople(customersDayQueue.Count);
    }

    /// <summary>
    /// The weekly shop cost is charged only on the last day of a week. CompleteEndDay checks for
    /// negative cash on that same day, so the charge counts toward that check only if this runs
    /// first.
    /// </summary>
    public void ShowEndDay()
    {
        if (Utils.IsLastDayOfWeek(this.day))
        {
            this.PayForShop(this.Shop.GetTotalWeeklyCost());
        }
    }

    /// <summary>
    /// Daily stats are reset first. Outside infinite mode, a win by assets also requires the final
    /// challenge encounter to be completed, while a win by days needs only the day count. Either
    /// win returns before the cash check, so a winning day cannot also lose. Infinite mode skips
    /// both win checks but keeps the cash rule.
    /// </summary>
    public void CompleteEndDay()
    {
        gameStats.EndDayResetStats(day);

        if (!infiniteMode)
        {
            if (GetAllAssetsTotalValue() >= GameManager.CASH_TO_WIN && IsFinalChallengeActive())
            {
                SetGameEnding(EndGameType.WIN_CASH);
                return;
            }
            if (day >= GameManager.DAYS_TO_WIN)
            {
                SetGameEnding(EndGameType.WIN_DAYS);
                return;
            }
        }

        // A worked case: a week ends with cash −500, so the grace flag is set. If the next week
        // ends at −100, the result is LOSE_CASH; if it ends at 200, the flag is cleared. Non-final
        // days of the week never change the flag.
        if (Utils.IsLastDayOfWeek(this.day))
        {
            if (this.Cash < 0)
            {
                if (loseGameGracePeriod)
                {
                    SetGameEnding(EndGameType.LOSE_CASH);
                    return;
                }

                loseGameGracePeriod = true;
            }
            else if(loseGameGracePeriod)
            {
                loseGameGracePeriod = false;
            }
        }
    }

    /// <summary>
    /// Each PayFor and EarnFrom wrapper pairs the cash change with the matching GameStats category,
    /// so the statistics split spending and income by source.
    /// </summary>
    public void PayForItem(long amount)
    {
        Pay(amount);
        gameStats.PayForItem(amount);
    }

    public void PayForShop(long amount)
    {
        Pay(amount);
        gameStats.PayForShop(amount);
    }

    public void PayForSkill(long amount)
    {
        Pay(amount);
        gameStats.PayForSkill(amount);
    }

    public void PayForEncounter(long amount)
    {
        Pay(amount);
        gameStats.PayForEncounters(amount);
    }

    public void PayForBank(long amount)
    {
        Pay(amount);
        gameStats.PayForBank(amount);
    }

    public void PayForMyHome(long amount)
    {
        Pay(amount);
        gameStats.PayForMyHome(amount);
    }

    /// <summary>
    /// Subtracts with no balance check and reports the negated amount. For example, Pay(300) lowers
    /// cash by 300 and raises OnChangeCash(-300).
    /// </summary>
    private void Pay(long amount)
    {
        this.cash -= new SafeLong(amount);
        OnChangeCash?.Invoke(-amount);
    }

    public void EarnFromItem(long amount)
    {
        Earn(amount);
        gameStats.EarnFromItem(amount);
    }

    public void EarnFromShop(long amount)
    {
        Earn(amount);
        gameStats.EarnFromShop(amount);
    }

    public void EarnFromEncounter(long amount)
    {
        Earn(amount);
        gameStats.EarnFromEncounters(amount);
    }

    public void EarnFromBank(long amount)
    {
        Earn(amount);
        gameStats.EarnFromBank(amount);
    }

    public void EarnFromMyHome(long amount)
    {
        Earn(amount);
        gameStats.EarnFromMyHome(amount);
    }

    /// <summary>
    /// Mirrors Pay: adds the amount and reports it unchanged. A negative amount passed here lowers
    /// cash.
    /// </summary>
    private void Earn(long amount)
    {
        this.cash += new SafeLong(amount);
        OnChangeCash?.Invoke(amount);
    }

    /// <summary>
    /// Records the price on the item as Paid, so later profit figures can compare it with Earned.
    /// Free items use pricePaid 0.
    /// </summary>
    public void Buy(InventoryItem inventoryItem, long pricePaid)
    {
        this.PayForItem(pricePaid);

        inventoryItem.Paid = pricePaid;
        this.gameStats.PurchaseItem(inventoryItem);
        this.shop.AddInventoryItem(inventoryItem);
    }

    /// <summary>
    /// Same as Buy, but the cost is filed under encounter spending instead of item spending.
    /// </summary>
    public void BuyFromEncounter(InventoryItem inventoryItem, long pricePaid)
    {
        this.PayForEncounter(pricePaid);

        inventoryItem.Paid = pricePaid;
        this.gameStats.PurchaseItem(inventoryItem);
        this.shop.AddInventoryItem(inventoryItem);
    }

    /// <summary>
    /// The pawn task is attached before the item enters the inventory. The loan counts as item
    /// spending and becomes the item's Paid. No purchase is recorded in GameStats here; PawnEscape
    /// does that.
    /// </summary>
    public void PawnStarted(InventoryItem inventoryItem, long loanPaid, long customerEstimatedPrice)
    {
        InventoryItemTask pawnTask = InventoryItemTaskTypeMethods.GenerateInventoryItemTaskForPawn(inventoryItem, loanPaid, customerEstimatedPrice);
        inventoryItem.AddTask(pawnTask);

        this.PayForItem(loanPaid);
        inventoryItem.Paid = loanPaid;
        this.shop.AddInventoryItem(inventoryItem);
    }

    /// <summary>
    /// Only records the item as a purchase in the statistics; cash and inventory are not touched.
    /// </summary>
    public void PawnEscape(InventoryItem inventoryItem)
    {
        this.gameStats.PurchaseItem(inventoryItem);
    }

    /// <summary>
    /// Cash is earned first, then Earned is stored and stats recorded; the item leaves the shop
    /// last, by id.
    /// </summary>
    public void Sell(InventoryItem inventoryItem, long priceEarned)
    {
        this.EarnFromItem(priceEarned);

        inventoryItem.Earned = priceEarned;
        this.gameStats.SellItem(inventoryItem);
        this.shop.RemoveItem(inventoryItem.Id);
    }

    public void SellForEncounter(InventoryItem inventoryItem, long priceEarned)
    {
        this.EarnFromEncounter(priceEarned);

        inventoryItem.Earned = priceEarned;
        this.gameStats.SellItem(inventoryItem);
        this.shop.RemoveItem(inventoryItem.Id);
    }

    /// <summary>
    /// Fame is sampled before the change because FamePoints includes the shop's points, so the
    /// return value is true only when the new shop raised the fame level. Music is told about a
    /// district change only when the district differs and a MusicManager instance exists. The new
    /// shop's rent is charged with no balance check.
    /// </summary>
    public bool BuyShop(BaseShop baseShop)
    {
        FameLevel currentFameLevel = FameLevel;
        if (baseShop.District != shop.BaseShop.District && MusicManager.Instance != null)
        {
            MusicManager.Instance.DistrictHasChanged(baseShop.District);
        }
        this.shop.ChangeShop(baseShop);
        this.PayForShop(baseShop.RentCost);

        return FameLevel > currentFameLevel;
    }

    /// <summary>
    /// The asset is registered in its slot before its price is charged.
    /// </summary>
    public void BuyMyHomeAsset(MyHomeAsset newAsset)
    {
        myHome.AddNewOwnedAssetId(newAsset.Slot, newAsset.Id);
        this.PayForMyHome(newAsset.Price);
    }

    /// <summary>
    /// The sale price comes from MyHomeAssetSlotMethods.SellPrice, not from the asset's purchase
    /// price.
    /// </summary>
    public void SellMyHomeAsset(MyHomeAsset newAsset)
    {
        myHome.RemoveOwnedAssetId(newAsset.Slot, newAsset.Id);
        this.EarnFromMyHome(MyHomeAssetSlotMethods.SellPrice(newAsset));
    }

    /// <summary>
    /// Hiring a treasure hunter also schedules its mission from today, based on its level.
    /// </summary>
    public void HireEmployee(Employee employee)
    {
        this.shop.AddEmployee(employee);
        this.gameStats.HireEmployee();
        if (employee.Type == EmployeeType.TREASURE_HUNTER)
        {
            UpdateTreasureHunterMission(employee.Level);
        }
    }

    /// <summary>
    /// Firing charges the employee's weekly cost as a shop expense and stops any treasure-hunter
    /// mission. The return value is whatever Shop.RemoveEmployee gives for that id;
    /// FireRandomEmployee joins these into its name list.
    /// </summary>
    public string FireEmployee(Employee employeeToBeFired)
    {
        this.PayForShop(employeeToBeFired.WeeklyCost);

        this.gameStats.FireEmployee();
        if (employeeToBeFired.Type == EmployeeType.TREASURE_HUNTER)
        {
            DisableTreasureHunterMission();
        }
        return this.Shop.RemoveEmployee(employeeToBeFired.Id);
    }

    /// <summary>
    /// Fires up to numberOfEmployees employees chosen at random, stopping early when none are
    /// left. Returns the fired names joined by commas, or an empty string.
    /// </summary>
    public string FireRandomEmployee(int numberOfEmployees)
    {
        List<string> names = new List<string>();
        for (int i = 0; i < numberOfEmployees; i++)
        {
            if (!this.shop.HasEmployee)
            {
                break;
            }
            // The random index is taken in the range of NumberOfFilledEmployeeSlots and applied to
            // the Employees sequence, so both must describe the same set. Each firing also charges
            // that employee's weekly cost.
            names.Add(FireEmployee(this.Shop.Employees.ElementAt(Utils.GetRandomIndexForList(this.Shop.NumberOfFilledEmployeeSlots))));
        }
        return string.Join(", ", names);
    }

    /// <summary>
    /// Throws UnityException when no employee of the type is available. The task is only created
    /// here; AddTask charges for it and attaches it.
    /// </summary>
    public InventoryItemTask CreateTask(string inventoryItemId, EmployeeType employeeType)
    {
        InventoryItem inventoryItem = this.Shop.GetInventoryItem(inventoryItemId);
        if (this.Shop.GetHighestLevelAvailableEmployeeOfType(employeeType) == null)
        {
            throw new UnityException("Can't create task, no available employee of type " + employeeType);
        }
        return inventoryItem.CreateEmployeeTask(this.Shop.GetHighestLevelAvailableEmployeeOfType(employeeType));
    }

    /// <summary>
    /// The task cost is charged as a shop expense and added to the item's Paid, so the item's
    /// profit reflects money spent on it. The item must be in the inventory, because the lookup
    /// result is used without a null check.
    /// </summary>
    public void AddTask(InventoryItemTask task)
    {
        this.PayForShop(task.Cost);

        InventoryItem inventoryItem = this.Shop.GetInventoryItem(task.InventoryItemId);
        inventoryItem.Paid += task.Cost;
        inventoryItem.AddTask(task);
    }

    /// <summary>
    /// Schedules the next mission from the current day and the hunter's level, and clears any
    /// forced success.
    /// </summary>
    public void UpdateTreasureHunterMission(int treasureHunterLevel)
    {
        this.nextTreasureHunterMissionDay = EmployeeTypeMethods.GetNextTreasureHunterMissionDay(this.day, treasureHunterLevel);
        this.forceTreasureHunterMissionSuccess = false;
    }

    /// <summary>
    /// Moves the mission one day later and guarantees its success.
    /// </summary>
    public void IncrementTreasureHunterSuccessMissionDay()
    {
        this.nextTreasureHunterMissionDay += 1;
        this.forceTreasureHunterMissionSuccess = true;
    }

    private void DisableTreasureHunterMission()
    {
        this.nextTreasureHunterMissionDay = 0;
        this.forceTreasureHunterMissionSuccess = false;
    }

    /// <summary>
    /// The price is read before the increment, so the player pays the cost for the current level.
    /// Returns true when the new skill raised the fame level.
    /// </summary>
    public bool IncrementPlayerSkillByOne(PlayerSkill playerSkill)
    {
        FameLevel currentFameLevel = this.FameLevel;
        this.PayForSkill(this.Player.GetSkillIncrementPrice(playerSkill));
        this.player.IncrementSkillByOne(playerSkill);
        return this.FameLevel > currentFameLevel;
    }

    /// <summary>
    /// The shop gives up the charges and the statistics count the same number.
    /// </summary>
    public void ConsumeBrainwashCharge(int numberOfCharges = 1)
    {
        shop.UseBrainwasherCharge(numberOfCharges);
        gameStats.IncrementBrainwasherBrainwash(numberOfCharges);
    }

    public void ConsumeExpertCharge(int numberOfCharges = 1)
    {
        shop.UseExpertCharge(numberOfCharges);
        gameStats.IncrementExpertQuickEstimate(numberOfCharges);
    }

    public void EndDeal(bool isClosedDeal)
    {
        if (isClosedDeal)
        {
            gameStats.IncrementDeals();
        }
        else
        {
            gameStats.IncrementNoDeals();
        }
    } 

    /// <summary>
    /// A charge is used only when one is available; otherwise an error is logged and false is
    /// returned with no estimate.
    /// </summary>
    public bool PerformExpertQuickEstimate(InventoryItem inventoryItem)
    {
        if (shop.HasExpertCharges)
        {
            ConsumeExpertCharge();
            return inventoryItem.QuickEstimate();
        }
        else
        {
            Debug.LogError("Carica expert non disponibile!");
            return false;
        }
    }

    /// <summary>
    /// The base player value plus the shop's bonus. For example, base 4 with shop bonus 2 gives 6.
    /// Every generator in this class uses this sum, except the cheat loops in the constructor.
    /// </summary>
    public int GetActualPlayerSkillValue(PlayerSkill skill)
    {
        return this.Player.GetSkillValue(skill) + this.Shop.GetPlayerSkillBonus(skill);
    }

    /// <summary>
    /// Wraps loose values in an EncounterEffect so code elsewhere, and the nested reputation
    /// penalty below, can reuse the same resolver. Life defaults to 0, which matters for the MOD
    /// effects and for the percentage used by the REMOVE effects.
    /// </summary>
    public string ResolveEffect(Effect effect, string value, int life = 0)
    {
        EncounterEffect encounterEffect = new EncounterEffect();
        encounterEffect.Key = effect;
        encounterEffect.Value = value;
        encounterEffect.Life = life;

        return ResolveEncounterEffect(encounterEffect);
    }

    /// <summary>
    /// Value is a string parsed by each case as a number, rarity, quest or text. Any exception is
    /// caught, logged and turned into an empty string. Changes made before the exception, such as
    /// items already added in a loop, are kept.
    /// </summary>
    private string ResolveEncounterEffect(EncounterEffect encounterEffect)
    {
        try
        {
            switch (encounterEffect.Key)
            {
                case Effect.NOTHING:
                {
                    return EffectMethods.GetDescription(encounterEffect.Key, 0, 0, "");
                }
                case Effect.CASH:
                {
                    // A positive value earns and any other value pays its absolute value; "0" pays
                    // 0. For example, "-250" calls PayForEncounter(250), and the description
                    // receives -250.
                    long cashReward = Int64.Parse(encounterEffect.Value);
                    if (cashReward > 0)
                    {
                        EarnFromEncounter(cashReward);
                    }
                    else
                    {
                        PayForEncounter(Math.Abs(cashReward));
                    }
                    return EffectMethods.GetDescription(encounterEffect.Key, cashReward, 0, "");
                }
                case Effect.LEVEL_CASH:
                {
                    // Value is an integer parameter for FameLevel.GetLevelCash, and the amount it
                    // yields is earned or paid using the same sign rule as CASH.
                    long cashReward = this.FameLevel.GetLevelCash(Int32.Parse(encounterEffect.Value));
                    if (cashReward > 0)
                    {
                        EarnFromEncounter(cashReward);
                    }
                    else
                    {
                        PayForEncounter(Math.Abs(cashReward));
                    }
                    return EffectMethods.GetDescription(encounterEffect.Key, cashReward, 0, "");
                }
                case Effect.ITEM:
                {
                    // A non-negative Value adds that many free generated items and stops early
                    // when the inventory fills. A negative Value asks the shop to remove |Value|
                    // random items and report how many through itemsCount. A count of zero is
                    // logged and returns an empty string, so ResolveChoice drops it.
                    int itemNumber = Int32.Parse(encounterEffect.Value);
                    string itemsNames;
                    int itemsCount = 0;
                    if (itemNumber >= 0)
                    {
                        List<string> descriptions = new List<string>();
                        for (int i = 1; i <= itemNumber; i++)
                        {
                            if (shop.IsInventoryFull)
                            {
                                Debug.LogError("Trying to resolve Effect.ITEM but no inventorySlot available!");
                                break;
                            }
                            // The fake-item chance is shifted by the active MOD_FAKES effects.
                            InventoryItem newInventoryItem = new InventoryItem(ItemGeneratorService.GenerateNewItem(this.FameLevel, this.GetActiveEncounterEffectFakeItemModifier()), this.GetActualPlayerSkillValue(PlayerSkill.COMPETENCE), this.GetActualPlayerSkillValue(PlayerSkill.INSIGHT));
                            descriptions.Add(newInventoryItem.Item.BaseItem.Name);
                            this.BuyFromEncounter(newInventoryItem, 0);
                            itemsCount++;
                        }
                        itemsNames = string.Join(", ", descriptions);
                    }
                    else
                    {
                        itemsNames = this.shop.RemoveRandomItemForEncounter(Math.Abs(itemNumber), out itemsCount);
                    }
                    if (itemsCount == 0)
                    {
                        Debug.LogError("Trying to resolve Effect.ITEM " + itemNumber + " but nothing happened!");
                        return "";
                    }
                    return EffectMethods.GetDescription(encounterEffect.Key, itemsCount, 0, itemsNames);
                }
                case Effect.ITEM_REPAIR:
                {
                    // Each chosen item is removed from the candidate list, so no item is repaired
                    // twice. For example, Value "3" with 2 repairable items repairs both, and the
                    // loop stops at the third pass.
                    int itemNumber = Int32.Parse(encounterEffect.Value);
                    List<string> descriptions = new List<string>();
                    List<InventoryItem> repairableItems = shop.GetRepairableItems();
                    int itemsCount = 0;
                    for (int i = 1; i <= itemNumber; i++)
                    {
                        if (repairableItems.Count == 0)
                        {
                            Debug.LogWarning("Trying to resolve Effect.ITEM_REPAIR but no more repairable item available!");
                            break;
                        }
                        int randIndex = Utils.GetRandomIndexForList(repairableItems.Count);
                        InventoryItem pickedInventoryItem = shop.GetInventoryItem(repairableItems.ElementAt(randIndex).Id);
                        // Raises the condition by one step, with actual competence passed along.
                        pickedInventoryItem.ChangeItemCondition(1, GetActualPlayerSkillValue(PlayerSkill.COMPETENCE));
                        descriptions.Add(pickedInventoryItem.Item.BaseItem.Name);
                        repairableItems.RemoveAt(randIndex);
                        itemsCount++;
                    }
                    if (itemsCount == 0)
                    {
                        Debug.LogError("Trying to resolve Effect.ITEM_REPAIR " + itemNumber + " but nothing happened!");
                        return "";
                    }
                    return EffectMethods.GetDescription(encounterEffect.Key, itemsCount, 0, string.Join(", ", descriptions));
                }
                case Effect.ITEM_DAMAGE:
                {
                    int itemNumber = Int32.Parse(encounterEffect.Value);
                    List<string> descriptions = new List<string>();
                    // The mirror of ITEM_REPAIR: distinct random items each lose one condition
                    // step, and the loop stops when none are left.
                    List<InventoryItem> damageableItems = shop.GetDamageableItems();
                    int itemsCount = 0;
                    for (int i = 1; i <= itemNumber; i++)
                    {
                        if (damageableItems.Count == 0)
                        {
                            Debug.LogWarning("Trying to resolve Effect.ITEM_DAMAGE but no more damageable item available!");
                            break;
                        }
                        int randIndex = Utils.GetRandomIndexForList(damageableItems.Count);
                        InventoryItem pickedInventoryItem = shop.GetInventoryItem(damageableItems.ElementAt(randIndex).Id);
                        pickedInventoryItem.ChangeItemCondition(-1, GetActualPlayerSkillValue(PlayerSkill.COMPETENCE));
                        descriptions.Add(pickedInventoryItem.Item.BaseItem.Name);
                        damageableItems.RemoveAt(randIndex);
                        itemsCount++;
                    }
                    if (itemsCount == 0)
                    {
                        Debug.LogError("Trying to resolve Effect.ITEM_DAMAGE " + itemNumber + " but nothing happened!");
                        return "";
                    }
                    return EffectMethods.GetDescription(encounterEffect.Key, itemsCount, 0, string.Join(", ", descriptions));
                }
                case Effect.ITEM_RARITY_ADD_1:
                case Effect.ITEM_RARITY_ADD_2:
                {
                    // The count comes from the fourth underscore-separated part of the enum name:
                    // ITEM_RARITY_ADD_2 splits into ITEM, RARITY, ADD and 2, giving 2 items. Value
                    // gives the rarity, used as both the minimum and the maximum. Unlike ITEM, a
                    // zero count here still returns a description.
                    int itemNumber = Int32.Parse(encounterEffect.Key.ToString().Split('_')[3]);
                    Rarity itemRarity = RarityMethods.ParseRarity(encounterEffect.Value);
                    List<string> descriptions = new List<string>();
                    int itemsCount = 0;
                    for (int i = 1; i <= itemNumber; i++)
                    {
                        if (shop.IsInventoryFull)
                        {
                            Debug.LogError("Trying to resolve Effect." + encounterEffect.Key + " but no inventorySlot available!");
                            break;
                        }
                        InventoryItem newInventoryItem = new InventoryItem(ItemGeneratorService.GenerateItemOfMinAndMaxRarity(this.FameLevel, this.GetActiveEncounterEffectFakeItemModifier(), itemRarity, itemRarity), this.GetActualPlayerSkillValue(PlayerSkill.COMPETENCE), this.GetActualPlayerSkillValue(PlayerSkill.INSIGHT));
                        descriptions.Add(newInventoryItem.Item.BaseItem.Name);
                        this.BuyFromEncounter(newInventoryItem, 0);
                        itemsCount++;
                    }
                    string itemsNames = string.Join(", ", descriptions);
                    return EffectMethods.GetDescription(encounterEffect.Key, itemsCount, 0, itemsNames);
                }
                case Effect.ITEM_RARITY_REMOVE_1:
                case Effect.ITEM_CATEGORY_REMOVE_1:
                {
                    // Acts on the first customer's item, which must already be in the shop
                    // inventory. Life is passed as the percentage argument for the price the shop
                    // receives.
                    if (!HasFirstCustomer || !customers[0].HasInventoryItem)
                    {
                        Debug.LogError("EncounterEffect " + encounterEffect + " trying to operate on a bad state: no first customer or no inventoryItem on it!");
                        return "";
                    }
                    InventoryItem inventoryItem = customers[0].InventoryItem;
                    if (shop.GetInventoryItem(inventoryItem.Id) == null)
                    {
                        Debug.LogError("EncounterEffect " + encounterEffect + " trying to operate with an inventoryItem that's not in inventory!");
                        return "";
                    }
                    long inventoryItemCashValue = Utils.GetPercentagePrice(inventoryItem.Item.FinalPrice, encounterEffect.Life);
                    // The description is built before the sale, while the item's name and price
                    // are still read from the same object.
                    string description = EffectMethods.GetDescription(encounterEffect.Key, -1, 0, inventoryItem.Item.BaseItem.Name);
                    SellForEncounter(inventoryItem, inventoryItemCashValue);
                    if (inventoryItemCashValue > 0)
                    {
                        description += "\n" + EffectMethods.GetDescription(Effect.CASH, inventoryItemCashValue, 0, "");
                    }
                    // Reads the customer's item before the next line clears it. If the item is
                    // identified as fake, a reputation loss of 10 is applied through a nested
                    // effect.
                    if (customers[0].InventoryItem.IdentifiedAsFake)
                    {
                        description += "\n" + ResolveEffect(Effect.REPUTATION, (-10).ToString());
                    }
                    customers[0].InventoryItem = null;
                    return description;
                }
                case Effect.ITEM_FAKE:
                {
                    int itemNumber = Int32.Parse(encounterEffect.Value);
                    string itemsNames;
                    int itemsCount = 0;
                    if (itemNumber >= 0)
                    {
                        List<string> descriptions = new List<string>();
                        for (int i = 1; i <= itemNumber; i++)
                        {
                            if (shop.IsInventoryFull)
                            {
                                Debug.LogError("Trying to resolve Effect.ITEM_FAKE but no inventorySlot available!");
                                break;
                            }
                            // Items are generated as fakes, with the trailing constructor flags
                            // set differently from ordinary generated items.
                            InventoryItem newInventoryItem = new InventoryItem(ItemGeneratorService.GenerateNewFakeItem(this.FameLevel), this.GetActualPlayerSkillValue(PlayerSkill.COMPETENCE), this.GetActualPlayerSkillValue(PlayerSkill.INSIGHT), false, false, true);
                            descriptions.Add(newInventoryItem.Item.BaseItem.Name);
                            this.BuyFromEncounter(newInventoryItem, 0);
                            itemsCount++;
                        }
                        itemsNames = string.Join(", ", descriptions);
                    }
                    else
                    {
                        // Same removal as ITEM, but with an extra positional filter argument set
                        // to true. ITEM_STOLEN uses the next position instead.
                        itemsNames = shop.RemoveRandomItemForEncounter(Math.Abs(itemNumber), out itemsCount, null, null, true);
                    }
                    if (itemsCount == 0)
                    {
                        Debug.LogError("Trying to resolve Effect.ITEM_FAKE " + itemNumber + " but nothing happened!");
                        return "";
                    }
                    return EffectMethods.GetDescription(encounterEffect.Key, itemsCount, 0, itemsNames);
                }
                case Effect.ITEM_STOLEN:
                {
                    int itemNumber = Int32.Parse(encounterEffect.Value);
                    string itemsNames;
                    int itemsCount = 0;
                    if (itemNumber >= 0)
                    {
                        List<string> descriptions = new List<string>();
                        for (int i = 1; i <= itemNumber; i++)
                        {
                            if (shop.IsInventoryFull)
                            {
                                Debug.LogError("Trying to resolve Effect.ITEM_STOLEN but no inventorySlot available!");
                                break;
                            }
                            // Generated through the stolen-item generator instead of the fake-item
                            // one; otherwise the flow matches ITEM.
                            InventoryItem newInventoryItem = new InventoryItem(ItemGeneratorService.GenerateNewStolenItem(this.FameLevel), this.GetActualPlayerSkillValue(PlayerSkill.COMPETENCE), this.GetActualPlayerSkillValue(PlayerSkill.INSIGHT));
                            descriptions.Add(newInventoryItem.Item.BaseItem.Name);
                            this.BuyFromEncounter(newInventoryItem, 0);
                            itemsCount++;
                        }
                        itemsNames = string.Join(", ", descriptions);
                    }
                    else
                    {
                        itemsNames = shop.RemoveRandomItemForEncounter(Math.Abs(itemNumber), out itemsCount, null, null, null, true);
                    }
                    if (itemsCount == 0)
                    {
                        Debug.LogError("Trying to resolve Effect.ITEM_STOLEN " + itemNumber + " but nothing happened!");
                        return "";
                    }
                    return EffectMethods.GetDescription(encounterEffect.Key, itemsCount, 0, itemsNames);
                }
                case Effect.REPUTATION:
                {
                    // The signed reputation change goes straight to the player; fame, and so
                    // FameLevel, may change as a result.
                    int repReward = Int32.Parse(encounterEffect.Value);
                    player.ChangeReputation(repReward);
                    return EffectMethods.GetDescription(encounterEffect.Key, repReward, 0, "");
                }
                case Effect.MOD_CUSTOMERS:
                case Effect.MOD_ITEM_PRICES:
                case Effect.MOD_FAKES:
                {
                    // A copy is stored with its Life. It lasts across days until
                    // ConsumeActiveEncounterEffects uses it up, and the modifier getters sum its
                    // Value meanwhile.
                    AddActiveEncounterEffect(encounterEffect);
                    return EffectMethods.GetDescription(encounterEffect.Key, Int32.Parse(encounterEffect.Value), encounterEffect.Life, "");
                }
                case Effect.EMPLOYEE_HIRE:
                {
                    int level = Int32.Parse(encounterEffect.Value);
                    // Value is the employee level. Hiring goes through HireEmployee, so a treasure
                    // hunter also gets a mission scheduled.
                    Employee newEmployee = EmployeeGeneratorService.GenerateNewRandomHirableEmployee(this.shop, level);
                    this.HireEmployee(newEmployee);

                    string employeeDescription = newEmployee.GetDescription(true);
                    return EffectMethods.GetDescription(encounterEffect.Key, 1, 0, employeeDescription);
                }
                case Effect.EMPLOYEE_FIRE:
                {
                    int numberOfEmployees = Int32.Parse(encounterEffect.Value);
                    // The description shows the requested count as negative even when fewer
                    // employees existed; the names list only the ones actually fired.
                    string descriptions = FireRandomEmployee(numberOfEmployees);
                    return EffectMethods.GetDescription(encounterEffect.Key, -numberOfEmployees, 0, descriptions);
                }
                case Effect.CONSUME_CHARGE_BRAINWASHER:
                {
                    // Value is the number of charges to use, passed straight to the shop; this
                    // case does not check that enough charges exist.
                    int numberOfCharges = Int32.Parse(encounterEffect.Value);
                    ConsumeBrainwashCharge(numberOfCharges);
                    return EffectMethods.GetDescription(encounterEffect.Key, -numberOfCharges, 0, "");
                }
                case Effect.CONSUME_CHARGE_EXPERT:
                {
                    int numberOfCharges = Int32.Parse(encounterEffect.Value);
                    ConsumeExpertCharge(numberOfCharges);
                    return EffectMethods.GetDescription(encounterEffect.Key, -numberOfCharges, 0, "");
                }
                case Effect.FLAVOR_TEXT:
                {
                    // Value is passed through as the text shown, with no parsing.
                    return EffectMethods.GetDescription(encounterEffect.Key, 0, 0, encounterEffect.Value);
                }
                case Effect.ITEM_STOLEN_CREATE:
                {
                    if (!HasFirstCustomer)
                    {
                        Debug.LogError("EncounterEffect " + encounterEffect + " trying to operate on a bad state: no first customer!");
                        return "";
                    }
                    // Replaces whatever the first customer was carrying with a newly generated
                    // stolen item.
                    customers[0].InventoryItem = new InventoryItem(ItemGeneratorService.GenerateNewStolenItem(this.FameLevel), GetActualPlayerSkillValue(PlayerSkill.COMPETENCE), GetActualPlayerSkillValue(PlayerSkill.INSIGHT));
                    return EffectMethods.GetDescription(encounterEffect.Key, 0, 0, "");
                }
                case Effect.ITEM_FAKE_CREATE:
                {
                    if (!HasFirstCustomer)
                    {
                        Debug.LogError("EncounterEffect " + encounterEffect + " trying to operate on a bad state: no first customer!");
                        return "";
                    }
                    customers[0].InventoryItem = new InventoryItem(ItemGeneratorService.GenerateNewFakeItem(this.FameLevel), GetActualPlayerSkillValue(PlayerSkill.COMPETENCE), GetActualPlayerSkillValue(PlayerSkill.INSIGHT), false, false, true);
                    return EffectMethods.GetDescription(encounterEffect.Key, 0, 0, "");
                }
                // The first customer sells its item to the shop for Value percent of the item's
                // final price. This needs both the item and a free slot. The payment goes through
                // BuyFromEncounter, which is why the CASH line shows a negative amount, and the
                // customer's item is then cleared.
                case Effect.ITEM_SELL:
                {
                    if (!HasFirstCustomer || !customers[0].HasInventoryItem)
                    {
                        Debug.LogError("EncounterEffect " + encounterEffect + " trying to operate on a bad state: no first customer or no inventoryItem on it!");
                        return "";
                    }
                    if (shop.IsInventoryFull)
                    {
                        Debug.LogError("Trying to resolve Effect.ITEM_SELL but no inventorySlot available!");
                        return "";
                    }
                    InventoryItem inventoryItem = customers[0].InventoryItem;
                    long cashReward = Utils.GetPercentagePrice(inventoryItem.Item.FinalPrice, Int32.Parse(encounterEffect.Value));
                    BuyFromEncounter(inventoryItem, cashReward);
                    string description = EffectMethods.GetDescription(Effect.CASH, -cashReward, 0, "") + "\n" + EffectMethods.GetDescription(encounterEffect.Key, 1, 0, inventoryItem.Item.BaseItem.Name);
                    customers[0].InventoryItem = null;
                    return description;
                }
                case Effect.QUEST_ADD:
                {
                    // Returns null for a wrong key, an unknown quest or a duplicate; the
                    // description is empty in each of those cases.
                    QuestType? newQuestType = AddActiveQuest(encounterEffect);
                    if (newQuestType != null)
                    {
                        return EffectMethods.GetDescription(encounterEffect.Key, 0, 0, newQuestType.ToString());
                    }
                    return "";
                }
                case Effect.QUEST_REMOVE:
                {
                    // Removal produces no description text, so ResolveChoice adds no line for it.
                    RemoveActiveQuest(encounterEffect.Value.ToString());
                    return "";
                }
                default:
                {
                    // Unhandled keys are logged and return an empty string, so they change
                    // nothing.
                    Debug.LogError("EncounterEffect " + encounterEffect + " not managed by Game.ResolveEncounterEffect!");
                    return "";
                }
            }
        }
        catch (Exception e)
        {
            Debug.LogError("Exception while resolving EncounterEffect " + encounterEffect + ": " + e);
            return "";
        }
    }

    /// <summary>
    /// Stores a field-by-field copy, so ConsumeLife on the stored effect does not change the Life
    /// of the effect object passed in from the encounter choice.
    /// </summary>
    private void AddActiveEncounterEffect(EncounterEffect encounterEffect)
    {
        EncounterEffect copyEncounterEffect = new EncounterEffect();
        copyEncounterEffect.Id = encounterEffect.Id;
        copyEncounterEffect.EncounterChoiceId = encounterEffect.EncounterChoiceId;
        copyEncounterEffect.Key = encounterEffect.Key;
        copyEncounterEffect.Value = encounterEffect.Value;
        copyEncounterEffect.Life = encounterEffect.Life;

        activeEncounterEffects.Add(copyEncounterEffect);
    }

    /// <summary>
    /// Every active effect loses one unit of life. Each one that reaches zero or below adds an
    /// "event ended" window to startDayWindows, which StartNewDay must create first. Expired
    /// effects are removed after the loop, because removing inside foreach would throw. For
    /// example, Life 1 becomes 0, so one window is added and the effect is removed.
    /// </summary>
    private void ConsumeActiveEncounterEffects()
    {
        foreach (EncounterEffect encounterEffect in activeEncounterEffects)
        {
            encounterEffect.ConsumeLife();
            if (encounterEffect.Life <= 0)
            {
                StartDayWindowData dayWindow = new StartDayWindowData(LocalizationManager.Instance.GetTextByKey("eventEnded"), EffectMethods.GetDescription(encounterEffect.Key, Int32.Parse(encounterEffect.Value), 0));
                startDayWindows.Add(dayWindow);
            }
        }
        activeEncounterEffects.RemoveAll(x => (x.Life <= 0));
    }

    /// <summary>
    /// Adds the converted Value of every active effect with the given key, so stacked effects
    /// combine. For example, two MOD_ITEM_PRICES entries of 10 and −5 sum their converted values,
    /// and no active entries give 0.
    /// </summary>
    private float GetActiveEncounterEffectModifier(Effect filteredEffect)
    {
        float resultModifier = 0;

        foreach (EncounterEffect encounterEffect in activeEncounterEffects)
        {
            if (encounterEffect.Key == filteredEffect)
            {
                resultModifier += Utils.PercentageToFloat(Int32.Parse(encounterEffect.Value));
            }
        }

        return resultModifier;
    }

    public float GetActiveEncounterEffectItemPriceModifier()
    {
        return GetActiveEncounterEffectModifier(Effect.MOD_ITEM_PRICES);
    }

    public float GetActiveEncounterEffectFakeItemModifier()
    {
        return GetActiveEncounterEffectModifier(Effect.MOD_FAKES);
    }

    public float GetActiveEncounterEffectCustomerQueueModifier()
    {
        return GetActiveEncounterEffectModifier(Effect.MOD_CUSTOMERS);
    }

    /// <summary>
    /// The checks run in order: the key must be QUEST_ADD, Value must parse as a quest, and the
    /// quest must not already be active. Each failure logs and returns null without changing the
    /// list.
    /// </summary>
    private QuestType? AddActiveQuest(EncounterEffect encounterEffect)
    {
        if (encounterEffect.Key != Effect.QUEST_ADD)
        {
            Debug.LogError("Trying to add a quest with the wrong effect key: " + encounterEffect.Key);
            return null;
        }

        QuestType newQuestType;
        try {
            newQuestType = QuestTypeMethods.ParseQuestType(encounterEffect.Value);
        }
        catch (ArgumentException e)
        {
            Debug.LogError("Trying to add a quest with an unknown value: " + e.Message);
            return null;
        }

        if (IsQuestActive(encounterEffect.Value))
        {
            Debug.LogError("Trying to add an existing quest with key: " + encounterEffect.Key + ", refusing it!");
            return null;
        } 

        activeQuests.Add(newQuestType);
        return newQuestType;
    }

    /// <summary>
    /// An unknown quest string is logged and reported as not active.
    /// </summary>
    public bool IsQuestActive(string questTypeString)
    {
        try
        {
            QuestTypeMethods.ParseQuestType(questTypeString);
        }
        catch (ArgumentException e)
        {
            Debug.LogError("Trying to find a quest with an unknown value: " + e.Message);
            return false;
        }  

        foreach (QuestType questType in activeQuests)
        {
            if (questType == QuestTypeMethods.ParseQuestType(questTypeString))
            {
                return true;
            }
        }

        return false;
    }

    /// <summary>
    /// Unknown or inactive quests are logged and ignored. Otherwise, every entry of that type is
    /// removed.
    /// </summary>
    public void RemoveActiveQuest(string questTypeString)
    {
        try
        {
            QuestTypeMethods.ParseQuestType(questTypeString);
        }
        catch (ArgumentException e)
        {
            Debug.LogError("Trying to remove a quest with an unknown value: " + e.Message);
            return;
        }
        if (!IsQuestActive(questTypeString))
        {
            Debug.LogWarning("Trying to remove a not existing quest with key: " + questTypeString + ", refusing it!");
            return;

        }
        activeQuests.RemoveAll(x => (x == QuestTypeMethods.ParseQuestType(questTypeString)));
    }

    /// <summary>
    /// The principal is credited at once, and the loan records today as its start day for the
    /// installment schedule.
    /// </summary>
    public void AddLoan(long value)
    {
        EarnFromBank(value);
        loans.Add(new Loan(value, day));
    }

    /// <summary>
    /// Pays what remains as of today, then removes the loan and counts it as completed, the same as
    /// a loan reaching its term.
    /// </summary>
    public void PayOffLoan(Loan loan)
    {
        PayForBank(loan.GetRemainingAmount(day));

        CompleteLoan(loan.Id);
    }

    /// <summary>
    /// Shared by term-end completion in StartNewDay and by early payoff, so both are counted in the
    /// statistics.
    /// </summary>
    private void CompleteLoan(string loanId)
    {
        loans.RemoveAll(x => (x.Id == loanId));
        gameStats.LoanCompleted();
    }

    public long GetLoansTotalRemainingAmount()
    {
        long loansTotalRemainingAmount = 0;
        for (int i = 0; i < this.loans.Count; i++)
        {
            loansTotalRemainingAmount += this.loans[i].GetRemainingAmount(this.day);
        }
        return loansTotalRemainingAmount;
    }

    /// <summary>
    /// Returns int.MaxValue when there are no loans, which GetLoanInstallmentTotalValueAtDaysLeft
    /// then matches with no loan and turns into 0.
    /// </summary>
    public int GetDaysLeftToNearestLoanInstallment()
    {
        int toNearestInstallment = int.MaxValue;
        for (int i = 0; i < this.loans.Count; i++)
        {
            int toNearestInstallmentTemp = this.loans[i].GetDaysToNextInstallment(this.day);
            toNearestInstallment = toNearestInstallmentTemp < toNearestInstallment ? toNearestInstallmentTemp : toNearestInstallment;
        }
        return toNearestInstallment;
    }

    /// <summary>
    /// Adds the weekly installments of the loans due in exactly daysLeft days. Several loans due
    /// the same day are summed.
    /// </summary>
    public long GetLoanInstallmentTotalValueAtDaysLeft(int daysLeft)
    {
        long weeklyInstallmentsAtSpecificDays = 0;
        List<Loan> foundLoans = this.loans.FindAll(x => x.GetDaysToNextInstallment(this.day) == daysLeft);
        for (int i = 0; i < foundLoans.Count; i++)
        {
            weeklyInstallmentsAtSpecificDays += foundLoans[i].WeeklyInstallment;
        }
        return weeklyInstallmentsAtSpecificDays;
    }

    /// <summary>
    /// The principal leaves cash now. StartNewDay pays back the generated result at the
    /// investment's term end.
    /// </summary>
    public void AddInvestment(long value, InvestmentRisk risk)
    {
        PayForBank(value);
        investments.Add(new Investment(value, risk, day));
    }

    /// <summary>
    /// Term-end removal. AbortInvestment also removes, but it returns the principal instead of a
    /// generated result and does not count a completed investment.
    /// </summary>
    private void CompleteInvestment(string investmentId)
    {
        investments.RemoveAll(x => (x.Id == investmentId));
        gameStats.InvestmentCompleted();
    }

    public void AbortInvestment(Investment investment)
    {
        EarnFromBank(investment.Value);
        investments.RemoveAll(x => (x.Id == investment.Id));
    }

    public long GetInvestmentsTotalValue()
    {
        long investmentsTotalValue = 0;
        for (int i = 0; i < this.investments.Count; i++)
        {
            investmentsTotalValue += this.investments[i].Value;
        }
        return investmentsTotalValue;
    }

    /// <summary>
    /// Net worth is cash, plus home assets, plus the estimated value of shop items, plus the shop's
    /// rent cost, plus invested principal, minus the remaining loan debt. For example, 1000 + 500 +
    /// 2000 + 300 + 400 − 700 gives 3500. CompleteEndDay compares this with CASH_TO_WIN.
    /// </summary>
    public long GetAllAssetsTotalValue()
    {
        return this.Cash + this.myHome.GetTotalAssetValue(DatabaseManager.Instance.DataService) + this.shop.GetItemsEstimatedTotalValue() + this.shop.BaseShop.RentCost + GetInvestmentsTotalValue() - GetLoansTotalRemainingAmount();
    }

    /// <summary>
    /// True once the encounter with the final-challenge id is among the completed encounters;
    /// CompleteEndDay requires this for a cash win.
    /// </summary>
    private bool IsFinalChallengeActive()
    {
        return completedEncounters.Contains(EncounterGeneratorService.FINAL_CHALLENGE_ENCOUNTER_ID);
    }

    /// <summary>
    /// The shop's weekly cost plus employee wages plus the installments due at the nearest
    /// installment day; with no loans, the last part is 0.
    /// </summary>
    public long GetFutureExpensesTotalCost()
    {
        return this.shop.BaseShop.WeeklyCost + this.shop.GetEmployeeWeeklyCost() + GetLoanInstallmentTotalValueAtDaysLeft(this.GetDaysLeftToNearestLoanInstallment());
    }

    /// <summary>
    /// After this, CompleteEndDay skips both win checks. The quest is removed through
    /// RemoveActiveQuest, which only logs a warning if it is not active.
    /// </summary>
    public void StartInfiniteMode()
    {
        infiniteMode = true;
        RemoveActiveQuest(QuestType.RAPPER_REACH_BILLIONS.ToString());
    }

    public void SetGameEnding(EndGameType endGameType)
    {
        this.gameEnding = endGameType;
    }

    /// <summary>
    /// Public and unconditional, so calling it again replaces the current home and its owned assets
    /// with a new MyHome(0).
    /// </summary>
    public void InitializeMyHome()
    {
        this.myHome = new MyHome(0);
    }

    public override string ToString()
    {
        // A short debug description of player, difficulty, day and shop.
        return string.Format("[GAME: Pc={0}, Difficulty={1}, Day={2}, Shop={3}]", player, this.difficulty, this.day, this.shop);
    }

    //JSON
    public string ToJson()
    {
        // Serializes the SerializeField fields through Unity's JsonUtility. On an exception, it
        // logs the exception and returns null, so callers must handle a null result.
        try
        {
            return JsonUtility.ToJson(this);
        }
        catch (Exception e)
        {
            Debug.LogException(e);
        }

        return null;
    }
}
