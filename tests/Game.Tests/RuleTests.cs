/*
 * Exercises the rules of a day directly on the Game, with each fact opening a GameSession first.
 * Customers come from the generator services the same way the game builds them, and trades are
 * driven through CounterOffer. Days pass either through Game.StartNewDay or through GameManager's
 * StartNewDay, ShowEndDay and CompleteEndDay sequence. Most expected values are rebuilt from the
 * same inputs the code reads, such as the threshold formula, rather than written as fixed numbers.
 */
using System;
using System.Linq;
using Xunit;
using static GameSession;


/// <summary>The rules of a day, through Game, Shop and Trade as the program joins them.</summary>
public class RuleTests
{
    /// <summary>
    /// Read from the DatabaseManager singleton on every access.
    /// </summary>
    private static DataService Data => DatabaseManager.Instance.DataService;

    /// <summary>A customer of that type with its item, as MainGameCanvas gives it one.</summary>
    private static Customer NewCustomer(CustomerType type)
    {
        // Reads the Game held by GameManager, which each caller sets up with StartGame beforehand.
        var g = GameManager.Instance.Game;
        Customer customer = CustomerGeneratorService.GenerateNewCustomer(g.FameLevel, g.Difficulty, g.Shop, 0, false, type);
        // Buyer items are assigned with the shop passed in, and seller or pawner items with the
        // fame level; the remaining numeric and boolean arguments are passed as zero and false.
        if (type == CustomerType.BUYER)
            CustomerGeneratorService.AssignNewItemForBuyerCustomer(customer, g.Difficulty, g.Shop, 0);
        else
            CustomerGeneratorService.AssignNewItemForSellerAndPawnerCustomer(customer, g.FameLevel, g.Difficulty, 0, 0, false, 0, 0);
        return customer;
    }

    /// <summary>
    /// Charisma sets each customer type's threshold; at the threshold a patient seller counters
    /// between; an insult ends in a last call and no deal, then no more offers.
    /// </summary>
    [Fact]
    public void TradeThresholdsHagglingAndInsults()
    {
        using var session = new GameSession();
        var game = StartGame();
        game.StartNewDay();
        game.OpenShop();
        int charisma = game.GetActualPlayerSkillValue(PlayerSkill.CHARISMA);
        float discount = game.Difficulty.GetBaseDiscountPercentage() + charisma.GetPriceVariationPercentageModifier();
        // A buyer's threshold is the estimate raised by the discount, and every other type's is
        // lowered by it. For example, an EstimatedPrice of 1000 with a discount of 0.1 gives 1100
        // for a buyer and 900 for a seller, after Utils.RoundToLong.
        long Threshold(Customer c) => Utils.RoundToLong(c.EstimatedPrice * (1 + (c.Type == CustomerType.BUYER ? discount : -discount)));

        // Every type except ENCOUNTER is checked, each through the ThresholdPrice field in Trade's
        // ToString text.
        foreach (CustomerType type in Enum.GetValues<CustomerType>().Where(t => t != CustomerType.ENCOUNTER))
        {
            Customer customer = NewCustomer(type);
            Assert.Contains("ThresholdPrice=" + Threshold(customer) + "]", new Trade(customer, charisma, game.Difficulty).ToString());
        }

        Customer seller = NewCustomer(CustomerType.SELLER);
        // A patient seller offered exactly the threshold keeps the trade open, and its new offer
        // must lie above the threshold and at most at the estimate.
        seller.Impatient = false;
        Trade haggle = new Trade(seller, charisma, game.Difficulty);
        haggle.CounterOffer(Threshold(seller));
        Assert.True(!haggle.Deal && !haggle.NoDeal && !haggle.LastCall);
        Assert.InRange(haggle.CustomerOffer, Threshold(seller) + 1, seller.EstimatedPrice);
        seller.Impatient = true;
        Trade insult = new Trade(seller, charisma, game.Difficulty);
        // Starting previous at long.MaxValue lets the first round pass the no-rise check. The cap
        // of 20 offers turns a trade that never ends into a failed assert rather than an endless
        // loop.
        for (long previous = long.MaxValue; !insult.NoDeal && insult.OfferCount < 20; previous = insult.CustomerOffer)
        {
            // Each offer of 1 must be flagged as an insult, never deal, and never raise the
            // customer's offer.
            insult.CounterOffer(1);
            Assert.True(insult.WtfAreUKiddingMe && !insult.Deal && insult.CustomerOffer <= previous);
        }
        // The second argument prints the trade's state if the assert fails.
        Assert.True(insult.NoDeal && insult.LastCall, insult.ToString());
        // Once the trade has ended, even the full estimate is refused, and the session records the
        // attempt in its Errors.
        insult.CounterOffer(seller.EstimatedPrice);
        Assert.False(insult.Deal);
        Assert.Contains("Trade is not updatable", session.Errors);
    }

    /// <summary>
    /// A buyer sure to spot a fake (competence 3, no charisma) refuses it; fake and stolen items
    /// come and go through the effects, each removal touching only its own kind.
    /// </summary>
    [Fact]
    public void FakesAndStolenItems()
    {
        using var session = new GameSession();
        var game = StartGame();
        game.StartNewDay();

        Customer buyer = NewCustomer(CustomerType.BUYER);
        buyer.Competence = 3;
        buyer.InventoryItem.Item.Fake = true;
        // Per the summary above, competence 3 with charisma 0 always spots the fake, so an offer
        // of 1 ends as NoDeal with IdentifiedAsFake.
        Trade trade = new Trade(buyer, 0, game.Difficulty);
        trade.CounterOffer(1);
        Assert.True(trade.NoDeal && trade.IdentifiedAsFake && !trade.Deal);

        // The effect argument is a count in text form. Removing "-3" fakes when only one exists
        // clears the fakes but leaves the stolen item. The final count shows the inventory ends
        // with as many items as it started with.
        int items = game.Shop.Inventory.Count;
        game.ResolveEffect(Effect.ITEM_FAKE, "1");
        game.ResolveEffect(Effect.ITEM_STOLEN, "1");
        Assert.Single(game.Shop.Inventory, x => x.IdentifiedAsFake);
        Assert.Single(game.Shop.Inventory, x => x.Item.Stolen);

        game.ResolveEffect(Effect.ITEM_FAKE, "-3");
        Assert.DoesNotContain(game.Shop.Inventory, x => x.IdentifiedAsFake);
        Assert.Single(game.Shop.Inventory, x => x.Item.Stolen);
        game.ResolveEffect(Effect.ITEM_STOLEN, "-1");
        Assert.DoesNotContain(game.Shop.Inventory, x => x.Item.Stolen);
        Assert.Equal(items, game.Shop.Inventory.Count);
    }

    /// <summary>Hiring, skill boosts, caps, charges per day, a task's cost and completion, firing.</summary>
    [Fact]
    public void Employees()
    {
        using var session = new GameSession();
        var game = StartGame();
        // Base shop 20 is in place before the day starts, so all the hiring below runs against it.
        game.Shop.ChangeShop(Data.GetBaseShop(20));
        game.StartNewDay();

        int competence = game.GetActualPlayerSkillValue(PlayerSkill.COMPETENCE);
        // A level-2 analyst adds 2 to effective competence, after which a second analyst cannot be
        // hired.
        game.HireEmployee(EmployeeGeneratorService.GenerateNewEmployeeOfLevel(false, 2, EmployeeType.ANALYST));
        Assert.Equal(competence + 2, game.GetActualPlayerSkillValue(PlayerSkill.COMPETENCE));
        Assert.False(game.Shop.EmployeeTypeCanBeHired(EmployeeType.ANALYST));

        Employee expert = EmployeeGeneratorService.GenerateNewEmployeeOfLevel(true, 2, EmployeeType.EXPERT);
        game.HireEmployee(expert);
        game.HireEmployee(EmployeeGeneratorService.GenerateNewEmployeeOfLevel(true, 1, EmployeeType.BRAINWASHER));
        // The level-2 expert gives 2 expert charges and the level-1 brainwasher gives 1 brainwash
        // charge. A spent brainwash charge is back to 1 after the next StartNewDay(false).
        Assert.Equal((2, 1), (game.Shop.ExpertCharges, game.Shop.BrainwashCharges));
        game.ConsumeBrainwashCharge();
        game.StartNewDay(false);
        Assert.Equal(1, game.Shop.BrainwashCharges);

        InventoryItem item = game.Shop.Inventory.First(x => !x.EstimatedByExpert);
        InventoryItemTask task = game.CreateTask(item.Id, EmployeeType.EXPERT);
        // CreateTask only prices the task by employee type and item. AddTask takes the cash and
        // occupies the expert, so no expert is then available.
        Assert.Equal(EmployeeTypeMethods.GetEmployeeTaskCost(EmployeeType.EXPERT, item.Item), task.Cost);
        long cash = game.Cash;
        game.AddTask(task);
        Assert.Equal(cash - task.Cost, game.Cash);
        Assert.Null(game.Shop.GetHighestLevelAvailableEmployeeOfType(EmployeeType.EXPERT));
        // At most 10 days pass; the loop stops once the task is done, and the morning windows must
        // then name the item.
        for (int i = 0; i < 10 && item.HasTask; i++)
            game.StartNewDay(false);
        Assert.True(!item.HasTask && item.EstimatedByExpert);
        Assert.Contains(game.StartDayWindows, w => w.Description.Contains(item.Item.BaseItem.Name));

        (cash, int weekly) = (game.Cash, game.Shop.GetEmployeeWeeklyCost());
        // Firing charges one more weekly cost at once, takes that cost off the weekly total, and
        // drops expert charges to 0.
        game.FireEmployee(expert);
        Assert.Equal((cash - expert.WeeklyCost, weekly - expert.WeeklyCost, 0), (game.Cash, game.Shop.GetEmployeeWeeklyCost(), game.Shop.ExpertCharges));
        Assert.Empty(session.Errors);
    }

    /// <summary>
    /// Searches every dialogue of the encounter; Single throws if the choice id is missing or
    /// repeated.
    /// </summary>
    private static EncounterChoice Choice(int encounter, int id) => Data.GetEncounter(encounter).DialogueList.SelectMany(d => d.ChoiceList).Single(c => c.Id == id);

    /// <summary>
    /// An encounter with no conditions counts as holding.
    /// </summary>
    private static bool AllConditionsHold(int encounter) => Data.GetEncounter(encounter).ConditionList.All(c => c.Key.IsValid(c.Value, GameManager.Instance.Game));

    /// <summary>
    /// Conditions from the data hold or fail with the game state; a choice's effects are applied
    /// and recorded (a hidden quest gets no line); a MOD_* effect ages each morning, then ends.
    /// </summary>
    [Fact]
    public void EncountersConditionsChoicesAndEffects()
    {
        using var session = new GameSession();
        var game = StartGame();
        game.StartNewDay();

        // There is no priority encounter at the start; buying base shop 2 makes encounter 1003 the
        // priority one.
        Assert.Null(EncounterGeneratorService.GeneratePriorityEncounter(game));
        game.BuyShop(Data.GetBaseShop(2));
        Assert.Equal(1003, EncounterGeneratorService.GeneratePriorityEncounter(game).Id);

        Assert.True(AllConditionsHold(2001));
        Assert.False(AllConditionsHold(2005));
        long cash = game.Cash;
        // Choice 2004 costs 1000 and starts THIEF_ROBBERY_BACKED. It records the encounter and the
        // choice and unlocks THIEF, which closes 2001 and opens 2005. Because the quest effect is
        // hidden, the result has only one line.
        string result = game.ResolveEncounterChoice(Choice(2001, 2004), Data.GetEncounter(2001));
        Assert.Single(result.Split('\n'));
        Assert.Equal(cash - 1000, game.Cash);
        Assert.Contains(QuestType.THIEF_ROBBERY_BACKED, game.ActiveQuests);
        Assert.True(game.CompletedEncounters.Contains(2001) && game.CompletedEncounterChoices.Contains(2004) && game.UnlockedSpecialCharacters.Contains(EncounterCharacter.THIEF));
        Assert.False(AllConditionsHold(2001));
        Assert.True(AllConditionsHold(2005));

        (cash, int reputation, int stolen) = (game.Cash, game.Player.Reputation, game.Shop.Inventory.Count(x => x.Item.Stolen));
        // Choice 2007 gives three result lines: 3000 cash gained, 5 reputation lost and one more
        // stolen item. It also ends the quest started by choice 2004.
        result = game.ResolveEncounterChoice(Choice(2005, 2007), Data.GetEncounter(2005));
        Assert.Equal((3, cash + 3000, reputation - 5, stolen + 1), (result.Split('\n').Length, game.Cash, game.Player.Reputation, game.Shop.Inventory.Count(x => x.Item.Stolen)));
        Assert.DoesNotContain(QuestType.THIEF_ROBBERY_BACKED, game.ActiveQuests);

        // MOD_CUSTOMERS "25" for 2 days reads as 0.25 after one morning and 0 after the second,
        // when an "Event ended" window appears.
        game.ResolveEffect(Effect.MOD_CUSTOMERS, "25", 2);
        game.StartNewDay(false);
        Assert.Equal(0.25f, game.GetActiveEncounterEffectCustomerQueueModifier(), 3);
        game.StartNewDay(false);
        Assert.Equal(0f, game.GetActiveEncounterEffectCustomerQueueModifier());
        Assert.Contains(game.StartDayWindows, w => w.Title == "Event ended");
        Assert.Empty(session.Errors);
    }

    /// <summary>
    /// A loan's installment every 7th morning until its term; an investment's payout on its term
    /// day, on a Game that is not GameManager's (as the test scenes run it).
    /// </summary>
    [Fact]
    public void LoansAndInvestments()
    {
        using var session = new GameSession();
        // TestUtils gives a Game that GameManager does not hold, and its StartNewDay must still
        // pay and collect.
        var game = TestUtils.GetTestGame(DifficultyLevel.NORMAL);
        long cash = game.Cash;
        game.AddLoan(10000);
        game.AddInvestment(10000, InvestmentRisk.LOW);
        // A loan of 10000 and an investment of 10000 cancel out, so cash is unchanged.
        Assert.Equal(cash, game.Cash);
        long installment = game.Loans[0].WeeklyInstallment;
        for (int day = 1; day <= 35; day++)
        {
            long before = game.Cash;
            game.StartNewDay(false);
            long change = game.Cash - before;
            // Day 14 is an installment day and also the investment's term, so the payout equals
            // the change plus the installment and must fall between 9800 and 10600. On other days
            // the change is minus the installment on every 7th day and 0 otherwise. The loan is
            // gone on day 35, after 5 installments.
            if (day == 14)
                Assert.InRange(change + installment, 9800, 10600);
            else
                Assert.Equal(day % 7 == 0 ? -installment : 0, change);
            Assert.Equal((day == 35 ? 0 : 1, day < 14 ? 1 : 0), (game.Loans.Count, game.Investments.Count));
        }
        Assert.Empty(session.Errors);
    }

    /// <summary>
    /// CompleteEndDay: a negative week end starts the grace, a positive one clears it, so the next
    /// negative one does not lose; the cash win needs encounter 1007 too.
    /// </summary>
    [Fact]
    public void EndOfDayAndEndOfGame()
    {
        using var session = new GameSession();
        var game = StartGame();
        GameManager.Instance.SaveSlotInUse = SaveSlotNumber.ONE;
        // Seven full days in the order GameManager runs them: start, show end, complete.
        void EndWeek()
        {
            for (int i = 0; i < 7; i++)
            {
                GameManager.Instance.StartNewDay();
                GameManager.Instance.ShowEndDay();
                GameManager.Instance.CompleteEndDay();
            }
        }

        // Paying more than the cash held leaves it negative, so the week ends negative and grace
        // begins. A large earning clears the grace, and the next negative week then does not end
        // the game.
        game.PayForShop(game.Cash + 100000);
        EndWeek();
        Assert.True(game.LoseGameGracePeriod);
        game.EarnFromShop(1000000);
        EndWeek();
        Assert.False(game.LoseGameGracePeriod);
        game.PayForShop(game.Cash + 100000);
        EndWeek();
        Assert.Equal(EndGameType.NONE, game.GameEnding);

        // A fresh game with 5000000000 earned still has no ending until choice 1007 of encounter
        // 1007 is resolved.
        game = StartGame();
        game.EarnFromShop(5000000000);
        GameManager.Instance.CompleteEndDay();
        Assert.Equal(EndGameType.NONE, game.GameEnding);
        game.ResolveEncounterChoice(Choice(1007, 1007), Data.GetEncounter(1007));
        GameManager.Instance.CompleteEndDay();
        Assert.Equal(EndGameType.WIN_CASH, game.GameEnding);
        Assert.Empty(session.Errors);
    }

    /// <summary>REPUTATION_CRIMINAL is set once the reputation reaches its level.</summary>
    [Fact]
    public void Achievements()
    {
        using var session = new GameSession();
        var game = StartGame();
        GameManager.Instance.CompleteEndDay();
        // True only when the Steamworks call succeeds and reports the achievement as set.
        bool Set(AchievementType a) => Steamworks.SteamUserStats.GetAchievement(a.ToString(), out bool set) && set;
        Assert.False(Set(AchievementType.REPUTATION_CRIMINAL));
        // Losing 1000 reputation reaches the criminal level; the next CompleteEndDay sets the
        // achievement.
        game.Player.ChangeReputation(-1000);
        GameManager.Instance.CompleteEndDay();
        Assert.True(Set(AchievementType.REPUTATION_CRIMINAL));
    }

    /// <summary>A level-1 hidden treasure adds a common, uncommon or rare feature, common included.</summary>
    [Fact]
    public void HiddenTreasureFeatureRarity()
    {
        using var session = new GameSession();
        StartGame();
        var rarities = Enumerable.Range(0, 40).Select(_ =>
        {
            // Forty seller items have context and personality cleared, so the rarity of whatever
            // GenerateTreasure(1) adds is read through HasContext.
            InventoryItem treasure = NewCustomer(CustomerType.SELLER).InventoryItem;
            (treasure.Item.Context, treasure.Item.Personality) = (null, null);
            treasure.GenerateTreasure(1);
            return treasure.Item.HasContext ? treasure.Item.Context.Rarity : treasure.Item.Personality.Rarity;
        }).ToList();
        Assert.All(rarities, r => Assert.InRange(r, Rarity.COMMON, Rarity.RARE));
        Assert.Contains(Rarity.COMMON, rarities);
    }

    /// <summary>
    /// Rarity draws run COMMON (most often) to EPIC; a positive draw gives GOOD or NEUTRAL, a
    /// negative one BAD or NEUTRAL (order BAD &lt; NEUTRAL &lt; GOOD).
    /// </summary>
    [Fact]
    public void EncounterGeneratorTypeAndRarity()
    {
        using var session = new GameSession();
        var game = StartGame();
        // Ordering 2000 draws by frequency must give COMMON, UNCOMMON, RARE, EPIC, which also
        // requires all four to appear.
        var rarities = Enumerable.Range(0, 2000).Select(_ => EncounterGeneratorService.GetRandomEncounterRarity()).ToList();
        Assert.Equal(new[] { EncounterRarity.COMMON, EncounterRarity.UNCOMMON, EncounterRarity.RARE, EncounterRarity.EPIC },
            rarities.GroupBy(r => r).OrderByDescending(g => g.Count()).Select(g => g.Key));

        // Sixty draws each way. The order BAD < NEUTRAL < GOOD lets comparisons bound each side,
        // and each side must show its extreme type at least once.
        var positive = Enumerable.Range(0, 60).Select(_ => EncounterGeneratorService.GenerateNonPriorityEncounter(game, true)).ToList();
        var negative = Enumerable.Range(0, 60).Select(_ => EncounterGeneratorService.GenerateNonPriorityEncounter(game, false)).ToList();
        Assert.All(positive, e => Assert.True(e.Type >= EncounterType.NEUTRAL));
        Assert.All(negative, e => Assert.True(e.Type <= EncounterType.NEUTRAL));
        Assert.Contains(positive, e => e.Type == EncounterType.GOOD);
        Assert.Contains(negative, e => e.Type == EncounterType.BAD);
    }
}
