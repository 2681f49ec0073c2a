/*
 * Plays whole games automatically: for each of GAME_SIMULATOR_CYCLES cycles it creates a test game
 * and runs days until the game reports an ending. Each day it may buy the weakest incrementable
 * skill and the next shop when their cost fits a share of cash. It then opens the shop and trades
 * with buyers and sellers using a fixed margin around each item's final price, skipping encounter
 * and pawner customers. Wins and losses are collected with their final day and summarised in one
 * log with counts and averages. The coroutine has no yield before its end, so all cycles run
 * within the first step started from Start.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class GameSimulatorTest : MonoBehaviour
{
    public bool go;

    /// <summary>
    /// Public fields are editable in the Inspector; the thresholds are fractions of cash or of item
    /// price.
    /// </summary>
    public DifficultyLevel DIFFICULTY_LEVEL = DifficultyLevel.NORMAL;
    public int AVATAR_ID = 1;
    public float DEAL_THRESHOLD = 0.3f;
    public float UPGRADE_SKILL_THRESHOLD = 0.2f;
    public float UPGRADE_SHOP_THRESHOLD = 0.2f;
    public int GAME_SIMULATOR_CYCLES = 1;

    /// <summary>
    /// Day-end cash is logged only on days that are multiples of this value.
    /// </summary>
    private int DAYS_FOR_LOGGING = 100;

    void Start()
    {
        if (!go) { return; }

        StartCoroutine(GameSimulator());
    }

    private void OnDestroy()
    {
        StopCoroutine(GameSimulator());
    }

    private IEnumerator GameSimulator()
    {
        List<int> endingGameDays = new List<int>();
        List<int> finalDayGameDays = new List<int>();

        for (int cycleIndex = 1; cycleIndex <= GAME_SIMULATOR_CYCLES; cycleIndex++)
        {
            Game game = TestUtils.GetTestGame(DIFFICULTY_LEVEL, true, AVATAR_ID);

            Debug.Log("Starting simulated game!");

            do
            {
                game.StartNewDay(false);

                // Starting the minimum at 100 means a skill valued 100 or more is never picked,
                // and the strict comparison gives ties to the earlier PlayerSkill value.
                int minSkillLevel = 100;
                PlayerSkill skillToIncrement = PlayerSkill.CHARISMA;
                bool foundSkillToIncrement = false;
                foreach (PlayerSkill playerSkill in System.Enum.GetValues(typeof(PlayerSkill)))
                {
                    if (game.Player.IsSkillIncrementable(playerSkill) && game.Player.GetSkillValue(playerSkill) < minSkillLevel)
                    {
                        foundSkillToIncrement = true;
                        minSkillLevel = game.Player.GetSkillValue(playerSkill);
                        skillToIncrement = playerSkill;
                    }
                }
                // With cash 1000 and a threshold of 0.2, the skill is bought only if its price is
                // at most 200.
                if (foundSkillToIncrement && game.Player.GetSkillIncrementPrice(skillToIncrement) <= game.Cash * UPGRADE_SKILL_THRESHOLD)
                {
                    long cashBeforeIncrement = game.Cash;
                    bool levelUp = game.IncrementPlayerSkillByOne(skillToIncrement);
                    // The amount logged is measured as the drop in cash rather than read from the
                    // skill price.
                    long actualPrice = cashBeforeIncrement - game.Cash;
                    Debug.Log("DAY " + game.Day + ": Increased " + skillToIncrement.ToString() + " to " + game.Player.GetSkillValue(skillToIncrement) + " by paying " + actualPrice + "." + (levelUp ? " LEVEL UP - " + game.FameLevel.ToString() + " !" : ""));
                }

                // A null result means there is no next shop; otherwise its rent must fit within
                // the shop threshold share of cash.
                BaseShop baseShop = DatabaseManager.Instance.DataService.GetNextBaseShop(game.Shop.BaseShop);
                if (baseShop != null && baseShop.RentCost <= game.Cash * UPGRADE_SHOP_THRESHOLD)
                {
                    long cashBeforeUpgrade = game.Cash;
                    bool levelUp = game.BuyShop(baseShop);
                    long actualPrice = cashBeforeUpgrade - game.Cash;
                    Debug.Log("DAY " + game.Day + ": Upgraded shop to id " + game.Shop.BaseShop.Id + " by paying " + actualPrice + "." + (levelUp ? " LEVEL UP - " + game.FameLevel.ToString() + " !" : ""));
                }

                game.OpenShop(false);

                foreach (Customer customer in game.Customers)
                {
                    if (customer.Type == CustomerType.ENCOUNTER || customer.Type == CustomerType.PAWNER)
                    {
                        // Non trattabili
                        continue;
                    }

                    if (customer.Type == CustomerType.BUYER)
                    {
                        // A buyer needs an item that is still in the shop and not locked;
                        // otherwise a new one is assigned, or the customer is skipped when nothing
                        // is sellable.
                        if (!customer.HasInventoryItem || !game.Shop.HasInventoryItem(customer.InventoryItem.Id) || customer.InventoryItem.Locked)
                        {
                            // Inventory item doesn't exist anymore, a new item must be assigned to the buyer
                            if (!game.Shop.HasSellableItems())
                            {
                                continue;
                            }
                            CustomerGeneratorService.AssignNewItemForBuyerCustomer(customer, game.Difficulty, game.Shop, game.GetActiveEncounterEffectItemPriceModifier());
                        }
                    }
                    else if (customer.Type == CustomerType.SELLER)
                    {
                        // Sellers always receive a freshly generated item before trading.
                        CustomerGeneratorService.AssignNewItemForSellerAndPawnerCustomer(customer, game.FameLevel, game.Difficulty, game.GetActualPlayerSkillValue(PlayerSkill.COMPETENCE), game.GetActualPlayerSkillValue(PlayerSkill.INSIGHT), false, game.GetActiveEncounterEffectItemPriceModifier(), game.GetActiveEncounterEffectFakeItemModifier(), null);
                    }

                    Trade trade = new Trade(customer, game.GetActualPlayerSkillValue(PlayerSkill.CHARISMA), DIFFICULTY_LEVEL);
                    if (customer.Type == CustomerType.BUYER)
                    {
                        // The buyer target is the final price raised by the threshold and rounded
                        // up: a price of 100 with 0.3 gives a line of 130.
                        long dealLine = Utils.RoundToLong(Mathf.Ceil(customer.InventoryItem.Item.FinalPrice * (1 + DEAL_THRESHOLD)));
                        // Each pass either closes a sale, counter-offers the line, or stops on the
                        // customer's last call; the loop also ends once the trade reports NoDeal.
                        while (!trade.NoDeal)
                        {
                            if (trade.Deal)
                            {
                                game.Sell(customer.InventoryItem, dealLine);
                                break;
                            }
                            else if (trade.CustomerOffer > -1 && trade.CustomerOffer > dealLine)
                            {
                                // Offers of -1 or below are ignored; an offer above the line is
                                // accepted at the customer's price.
                                game.Sell(customer.InventoryItem, trade.CustomerOffer);
                                break;
                            }
                            else if (!trade.LastCall)
                            {
                                trade.CounterOffer(dealLine);
                            }
                            else
                            {
                                break;
                            }
                        }
                    }
                    else if (customer.Type == CustomerType.SELLER)
                    {
                        // With a full inventory the seller is skipped before any trade is created.
                        if (game.Shop.IsInventoryFull)
                        {
                            continue;
                        }

                        // The seller target is the final price lowered by the threshold and
                        // rounded up, then capped at current cash: a price of 100 with 0.3 gives
                        // 70, and with cash 50 the line becomes 50.
                        long dealLine = Utils.RoundToLong(Mathf.Ceil(customer.InventoryItem.Item.FinalPrice * (1 - DEAL_THRESHOLD)));
                        if (game.Cash < dealLine)
                        {
                            dealLine = game.Cash;
                        }
                        while (!trade.NoDeal)
                        {
                            if (trade.Deal)
                            {
                                game.Buy(customer.InventoryItem, dealLine);
                                break;
                            }
                            else if (trade.CustomerOffer > -1 && trade.CustomerOffer < dealLine)
                            {
                                // Here an offer is accepted only when it is below the line, so the
                                // item is bought for less than the target.
                                game.Buy(customer.InventoryItem, trade.CustomerOffer);
                                break;
                            }
                            else if (!trade.LastCall)
                            {
                                trade.CounterOffer(dealLine);
                            }
                            else
                            {
                                break;
                            }
                        }
                    }
                    else
                    {
                        Debug.LogError("Unknown customer type...");
                    }
                }

                // Once the shop with base id 20 is owned, the final challenge encounter is added
                // to the completed list a single time, without being played.
                if (game.Shop.BaseShop.Id == 20 && !game.CompletedEncounters.Contains(EncounterGeneratorService.FINAL_CHALLENGE_ENCOUNTER_ID))
                {
                    game.CompletedEncounters.Add(EncounterGeneratorService.FINAL_CHALLENGE_ENCOUNTER_ID);
                    Debug.Log("Added final encounter " + EncounterGeneratorService.FINAL_CHALLENGE_ENCOUNTER_ID);
                }

                // Both end-of-day calls run before the loop condition checks whether the game has
                // reached an ending.
                game.ShowEndDay();

                game.CompleteEndDay();

                if (game.Day % DAYS_FOR_LOGGING == 0)
                {
                    Debug.Log("DAY " + game.Day + " ended with cash " + game.Cash);
                }
            } while (game.GameEnding == EndGameType.NONE);

            Debug.Log("Game ended at day " + game.Day + " with cash " + game.Cash);

            // endingGameDays collects the day of each win and finalDayGameDays the day of each
            // loss; any other ending is logged as an error.
            switch (game.GameEnding)
            {
                // Every win ending is counted as a win; LOSE_CASH is the only loss.
                case EndGameType.WIN_CASH:
                case EndGameType.WIN_DAYS:
                case EndGameType.WIN_CASH_JEWEL:
                case EndGameType.WIN_CASH_KNOWLEDGE:
                    endingGameDays.Add(game.Day);
                    break;
                case EndGameType.LOSE_CASH:
                    finalDayGameDays.Add(game.Day);
                    break;
                default:
                    Debug.LogError("WTF is this ending?");
                    break;
            }

            Debug.Log("Cycle #" + cycleIndex + " ended at day " + game.Day + " with ending " + game.GameEnding);
        }

        // The per-cycle day lists are printed together with their counts and the averages computed
        // by TestUtils.
        Debug.Log(GAME_SIMULATOR_CYCLES + " cycle(s) ended, days: " + Utils.ListToString(endingGameDays) +
            "\nWon: " + endingGameDays.Count +
            ", Average days to win: " + TestUtils.GetAverageFromListString(endingGameDays) +
            " ||| Lost: " + finalDayGameDays.Count +
            ", Average days to lose: " + TestUtils.GetAverageFromListString(finalDayGameDays));

        yield break;
    }
}
