/*
 * Lists 50 statistic kinds, numbered 0 to 49 with no gaps. The members fall into groups: earnings
 * and expenses, items sold and bought, people and deals, completed tasks, staff, auctions, stolen
 * items, loans and investments. Unity serializes enum fields by their integer value.
 */
using UnityEngine;

[System.Serializable]
public enum GameStatType
{
    /// <summary>
    /// BALANCE is the only member given a value. Every later member counts up from it, so
    /// TREASURE_HUNT_COMPLETED is 49 as listed. Inserting a member mid-list would shift all values
    /// after it.
    /// </summary>
    BALANCE = 0,

    EARNINGS_ITEM,
    EXPENSES_ITEM,

    EARNINGS_SHOP,
    EXPENSES_SHOP,
    EXPENSES_SKILL,
    EARNINGS_ENCOUNTER,
    EXPENSES_ENCOUNTER,
    EARNINGS_BANK,
    EXPENSES_BANK,

    ITEMS_SOLD,
    ITEMS_SOLD_FAKE_IDENTIFIED,
    ITEMS_SOLD_MAX_PRICE,

    /// <summary>
    /// These six follow the same order as Rarity's COMMON = 0 to MYTHIC = 5. Adding a Rarity value
    /// to ITEMS_SOLD_COMMON lands on the matching member: 13 + RARE (2) = 15, which is
    /// ITEMS_SOLD_RARE. The bought group works the same way, starting at ITEMS_BOUGHT_COMMON = 22.
    /// </summary>
    ITEMS_SOLD_COMMON,
    ITEMS_SOLD_UNCOMMON,
    ITEMS_SOLD_RARE,
    ITEMS_SOLD_EPIC,
    ITEMS_SOLD_LEGENDARY,
    ITEMS_SOLD_MYTHIC,

    ITEMS_BOUGHT,
    ITEMS_BOUGHT_FAKE_IDENTIFIED,
    ITEMS_BOUGHT_MAX_PRICE,

    ITEMS_BOUGHT_COMMON,
    ITEMS_BOUGHT_UNCOMMON,
    ITEMS_BOUGHT_RARE,
    ITEMS_BOUGHT_EPIC,
    ITEMS_BOUGHT_LEGENDARY,
    ITEMS_BOUGHT_MYTHIC,

    TOTAL_PEOPLE,
    DEALS,
    NO_DEALS,

    RESTORE_TASKS_COMPLETED,
    ESTIMATE_TASKS_COMPLETED,
    EXPERT_QUICK_TASKS_COMPLETED,
    BRAINWASHER_TASKS_COMPLETED,
    FORGER_TASKS_COMPLETED,

    PAWN_TASKS_COMPLETED,
    ENCOUNTERS,

    EMPLOYEE_HIRED, 
    EMPLOYEE_FIRED,

    AUCTION_BUY_COMPLETED,
    AUCTION_STORAGE_COMPLETED,
    AUCTION_SELL_COMPLETED,

    EARNINGS_MYHOME,
    EXPENSES_MYHOME,

    ITEMS_SOLD_STOLEN,
    ITEMS_BOUGHT_STOLEN,

    LOANS, 
    INVESTMENTS,

    TREASURE_HUNT_COMPLETED,
}
