/*
 * Helpers for InventoryItemTaskType: parsing from a string, deciding whether a pawned item will be
 * reclaimed or left with the shop, computing weekly pawn interest, building pawn tasks, and
 * computing how long employee tasks take. Pawn tasks built here last PAWN_DURATION_IN_WEEKS * 7 =
 * 7 and carry the loan amount as their cost. Employee task durations add a level penalty to a
 * base: 2 for level 1, 1 for level 2 and none for other levels.
 */
using System;
using UnityEngine;

public static class InventoryItemTaskTypeMethods {

    private const int PAWN_DURATION_IN_WEEKS = 1;
    /// <summary>
    /// Used as a fraction: 0.2 is 20% of the loan per week.
    /// </summary>
    private const float PAWN_LOAN_INTERESTS_PER_WEEK = 0.2f;
    /// <summary>
    /// Used when the loan lies between the two prices; PAWN_RETURN_PROBABILITY_BAD_LOAN applies
    /// when it is below both.
    /// </summary>
    private const float PAWN_RETURN_PROBABILITY_GOOD_LOAN = 0.4f;
    private const float PAWN_RETURN_PROBABILITY_BAD_LOAN = 0.6f;

    public static InventoryItemTaskType ParseItemTaskType(string inventoryItemTaskTypeString)
    {
        try
        {
            if (!string.IsNullOrEmpty(inventoryItemTaskTypeString))
            {
                return (InventoryItemTaskType)Enum.Parse(typeof(InventoryItemTaskType), inventoryItemTaskTypeString.ToUpper());
            }
        }

        catch (Exception e)
        {
            Debug.LogError("Cannot parse ItemTaskType " + e.Message);
        }
        Debug.LogError("Cannot parse InventoryItemTaskType " + inventoryItemTaskTypeString);
        // After logging, unparseable input falls back to RESTORE.
        return InventoryItemTaskType.RESTORE;
    }

    /// <summary>
    /// The two prices are ordered first, so it makes no difference which of them is larger. With a
    /// final price of 100 and a customer estimate of 80: a loan of 120 gives PAWN_ESCAPE outright;
    /// 90 depends on the GOOD_LOAN check; 50 depends on the BAD_LOAN check.
    /// </summary>
    public static InventoryItemTaskType GenerateTypeOfPawnTask(long loanPaid, long itemFinalPrice, long customerEstimatedPrice)
    {
        long higherPrice, lowerPrice;

        if (itemFinalPrice >= customerEstimatedPrice)
        {
            higherPrice = itemFinalPrice;
            lowerPrice = customerEstimatedPrice;
        }
        else
        {
            higherPrice = customerEstimatedPrice;
            lowerPrice = itemFinalPrice;
        }

        // Ties go to the higher band, so a loan equal to the higher price counts as an escape.
        if(loanPaid >= higherPrice)
        {
            return InventoryItemTaskType.PAWN_ESCAPE;
        }
        else if (loanPaid >= lowerPrice)
        {
            if (!Utils.ProbabilityCheck(PAWN_RETURN_PROBABILITY_GOOD_LOAN))
            {
                return InventoryItemTaskType.PAWN_ESCAPE;
            }
            else
            {
                return InventoryItemTaskType.PAWN_RETURN;
            }
        }
        else
        {
            if (!Utils.ProbabilityCheck(PAWN_RETURN_PROBABILITY_BAD_LOAN))
            {
                return InventoryItemTaskType.PAWN_ESCAPE;
            }
            else
            {
                return InventoryItemTaskType.PAWN_RETURN;
            }
        }
    }

    public static long CalculateLoanInterestForPawn(long loan)
    {
        // The product is a float, which Utils.RoundToLong turns back into a long; a loan of 1000
        // gives 200.
        return Utils.RoundToLong(loan * PAWN_LOAN_INTERESTS_PER_WEEK);
    }

    public static InventoryItemTask GenerateInventoryItemTaskForPawn(InventoryItem inventoryItem, long loanPaid, long customerEstimatedPrice)
    {
        // Both the inventory item and its Item are needed, the latter for FinalPrice.
        if (inventoryItem == null || inventoryItem.Item == null)
        {
            Debug.LogError("GenerateInventoryItemTaskForPawn can't work with null parameters!");
            return null;
        }

        // No employee is involved, so the employee id is null; the task cost records the loan that
        // was paid.
        return new InventoryItemTask(inventoryItem.Id, null, GenerateTypeOfPawnTask(loanPaid, inventoryItem.Item.FinalPrice, customerEstimatedPrice), PAWN_DURATION_IN_WEEKS * 7, loanPaid);
    }

    public static int GetTaskDuration(this InventoryItemTaskType inventoryItemTaskType, int employeeLevel, Item item)
    {
        int result = 0;
        switch (inventoryItemTaskType)
        {
            case InventoryItemTaskType.RESTORE:

                // Restore base 1 day, plus 1, 2 or 3 for good, bad or terrible; e.g. level 1 on
                // terrible gives 6.
                result++;

                if (employeeLevel == 1)
                {
                    result += 2;
                }
                else if (employeeLevel == 2)
                {
                    result++;
                }

                if (item.ItemCondition == ItemCondition.GOOD)
                {
                    result++;
                }
                else if (item.ItemCondition == ItemCondition.BAD)
                {
                    result += 2;
                }
                else if (item.ItemCondition == ItemCondition.TERRIBLE)
                {
                    result += 3;
                }

                return result;
            case InventoryItemTaskType.ESTIMATE:
            case InventoryItemTaskType.ESTIMATE_WITH_TREASURE:

                // Estimate base is 1 day plus the level penalty, plus 1 for legendary or mythic
                // items; level 2 on a mythic item gives 3.
                result++;

                if (employeeLevel == 1)
                {
                    result += 2;
                }
                else if (employeeLevel == 2)
                {
                    result++;
                }

                if (item.FinalRarity == Rarity.LEGENDARY || item.FinalRarity == Rarity.MYTHIC)
                {
                    result++;
                }

                return result;
            case InventoryItemTaskType.FORGE:

                // Forging takes 5 days plus the level penalty, so level 1 gives 7 and level 3
                // gives 5; the item itself does not affect it.
                result = result + 5;

                if (employeeLevel == 1)
                {
                    result += 2;
                }
                else if (employeeLevel == 2)
                {
                    result++;
                }

                return result;
            case InventoryItemTaskType.PAWN_RETURN:
            case InventoryItemTaskType.PAWN_ESCAPE:
                // Matches the 7 used when a pawn task is built.
                return PAWN_DURATION_IN_WEEKS * 7;
            default:
                Debug.LogError("GetTaskDuration unknown for InventoryItemTaskType " + inventoryItemTaskType.ToString());
                // -1 marks an unhandled type; a task given this life would count as completed at
                // once.
                return -1;
        }
    }
}
