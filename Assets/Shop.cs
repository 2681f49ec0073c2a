/*
 * Models the player's shop: a base shop that sets the employee slot count, inventory slot count
 * and part of the weekly cost; the inventory items; the hired employees; and daily charge pools
 * for experts and brainwashers. Employees are linked to items through each item's task, which
 * carries an employee id. Firing an employee clears those tasks, and tasked items drop out of
 * encounter queries. ConsumeAndResolveTasks calls ConsumeTask on every tasked item, resolves the
 * completed tasks against the Game, queues report windows, and then settles a finished treasure
 * hunter mission. Adding or removing items and changing the base shop raise OnChangeInventory.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

[Serializable]
public class Shop
{
    public delegate void ChangeInventoryCallback();
    /// <summary>
    /// Raised after an item is added or removed and after the base shop is replaced, because that
    /// changes the slot count; no arguments are passed, so listeners re-read the shop.
    /// </summary>
    public event ChangeInventoryCallback OnChangeInventory;

    // General
    [SerializeField]
    private BaseShop baseShop;
    /// <summary>
    /// Items in insertion order; queries return them in this order, and the count measured against
    /// BaseShop.InventorySlots gives the free slots.
    /// </summary>
    [SerializeField]
    private List<InventoryItem> inventory = new List<InventoryItem>();
    /// <summary>
    /// Hired employees in hire order; several queries take the first matching employee, so this
    /// order decides which one counts.
    /// </summary>
    [SerializeField]
    private List<Employee> employees = new List<Employee>();

    // Employee-related
    [SerializeField]
    private int expertCharges;
    /// <summary>
    /// Both charge pools are recomputed from scratch by ResetChargesPerDay and only lowered by the
    /// Use methods, which stop at zero.
    /// </summary>
    [SerializeField]
    private int brainwasherCharges;  

    //------------------------------------------------------------------------------------------------------------------------
    // General
    //------------------------------------------------------------------------------------------------------------------------
    public Shop(BaseShop baseShop)
    {
        // Inventory and employees start empty, and both charge pools stay at zero until
        // ResetChargesPerDay runs.
        this.baseShop = baseShop;
    }

    public BaseShop BaseShop { get => baseShop; }
    public List<InventoryItem> Inventory { get => inventory; }
    public List<Employee> Employees { get => employees; }
    /// <summary>
    /// Builds a new sorted copy on every read, ordered by the numeric value of each employee's
    /// type; OrderBy is stable, so employees of the same type keep hire order. Changes to the copy
    /// don't reach the shop.
    /// </summary>
    public List<Employee> EmployeesOrderedList { get => employees.OrderBy(emp => (int)emp.Type).ToList(); }

    //------------------------------------------------------------------------------------------------------------------------
    // Employee-related
    //------------------------------------------------------------------------------------------------------------------------
    public int ExpertCharges => expertCharges;
    public int BrainwashCharges => brainwasherCharges;
    public bool HasBrainwasherCharges => brainwasherCharges > 0;
    public bool HasExpertCharges => expertCharges > 0;

    /// <summary>
    /// Sums WeeklyCost over all employees; with no staff it returns 0.
    /// </summary>
    public int GetEmployeeWeeklyCost()
    {
        int totalWeeklyCost = 0;
        foreach (var employee in employees)
        {
            totalWeeklyCost += employee.WeeklyCost;
        }
        return totalWeeklyCost;
    }

    public int GetTotalWeeklyCost()
    {
        int employeeWeeklyCost = GetEmployeeWeeklyCost();
        // Base shop cost plus staff cost, e.g. 500 plus employees at 100 and 150 gives 750.
        return baseShop.WeeklyCost + employeeWeeklyCost;
    }

    /// <summary>
    /// Only the base shop is swapped; items and employees are kept even if the new shop has fewer
    /// slots, in which case the free-slot counts below turn negative.
    /// </summary>
    public void ChangeShop(BaseShop baseShop)
    {
        this.baseShop = baseShop;
        // Inventory capacity comes from the base shop, so inventory listeners are notified.
        OnChangeInventory?.Invoke();
    }

    public int NumberOfFilledEmployeeSlots => employees.Count;
    public int NumberOfTotalEmployeeSlots => baseShop.EmployeeSlots;
    /// <summary>
    /// Can be negative after ChangeShop to a smaller shop; HasFreeEmployeeSlot tests for &gt; 0, so
    /// that case reads as full.
    /// </summary>
    public int NumberOfFreeEmployeeSlots => NumberOfTotalEmployeeSlots - NumberOfFilledEmployeeSlots;
    public bool HasFreeEmployeeSlot => NumberOfFreeEmployeeSlots > 0;
    public bool HasEmployee => NumberOfFilledEmployeeSlots > 0;

    public int GetPlayerSkillBonus(PlayerSkill playerSkill)
    {
        // Only the first employee in hire order whose type boosts this skill counts; a later
        // employee boosting the same skill adds nothing. With no match the bonus is 0.
        Employee employee = employees.FirstOrDefault(x => EmployeeTypeMethods.GetPlayerSkillBoost(x.Type) == playerSkill);

        if (employee == null)
        {
            return 0;
        }

        return employee.PlayerSkillBoostValue;
    }

    public void AddEmployee(Employee employee)
    {
        if (NumberOfFreeEmployeeSlots <= 0)
        {
            Debug.LogError("Adding an employee without a free employee slot!");
        }

        employees.Add(employee);

        // Reset charges if it's an active skill
        if (employee.Type.IsActive())
        {
            // ResetChargesPerDay rebuilds both pools from every active employee, so hiring one
            // refills the pools to their full daily total, including charges already spent today.
            ResetChargesPerDay();
        }
    }

    public string RemoveEmployee(string employeeId)
    {
        // The id must belong to a hired employee; otherwise GetEmployee returns null and the next
        // line throws.
        Employee employeeToBeFired = GetEmployee(employeeId);
        // Read before removal, because GetEmployee can no longer find the employee afterwards.
        string result = employeeToBeFired.GetDescription(true);
        // Also captured before removal, for the charge reset below.
        bool isActiveSkill = employeeToBeFired.Type.IsActive();

        employees.RemoveAll(x => x.Id == employeeId);

        // Free inventory slots linked to the removed employee
        foreach (var inventoryItem in inventory)
        {
            // Clearing these tasks makes the items visible to encounter queries again, and it
            // means task resolution never looks up an employee who was fired.
            if (inventoryItem.HasTask && inventoryItem.Task.EmployeeId == employeeId)
            {
                inventoryItem.RemoveTask();
            }
        }

        // Reset charges if it's an active skill
        if (isActiveSkill)
        {
            // Rebuilds the pools without the fired employee; e.g. two experts with 2 charges each
            // give 4, and firing one resets the pool to 2 even if some charges were already used.
            ResetChargesPerDay();
        }

        return result;
    }

    public void UseBrainwasherCharge(int numberOfCharges = 1)
    {
        // Takes one charge per pass; when the pool reaches zero it logs and returns, so asking for
        // 3 with 2 left ends at 0, not -1.
        for (int i = 0; i < numberOfCharges; i++)
        {
            if (!HasBrainwasherCharges)
            {
                Debug.LogError("Using too many Brainwasher charges, now " + brainwasherCharges);
                return;
            }
            brainwasherCharges--;
        }
    }

    public void UseExpertCharge(int numberOfCharges = 1)
    {
        // Same rule as the brainwasher pool: the count never goes below zero.
        for (int i = 0; i < numberOfCharges; i++)
        {
            if (!HasExpertCharges)
            {
                Debug.LogError("Using too many Expert charges, now " + expertCharges);
                return;
            }
            expertCharges--;
        }
    }

    /// <summary>
    /// Sets each pool to the sum of ChargesPerDay over employees of that type, e.g. brainwashers
    /// with 2 and 3 give 5; with none the pool is 0.
    /// </summary>
    public void ResetChargesPerDay()
    {
        brainwasherCharges = 0;
        var brainwasherList = GetEmployeeListByType(EmployeeType.BRAINWASHER);
        foreach (var brainwasher in brainwasherList)
        {
            brainwasherCharges += brainwasher.ChargesPerDay;
        }

        expertCharges = 0;
        var expertList = GetEmployeeListByType(EmployeeType.EXPERT);
        foreach (var expert in expertList)
        {
            expertCharges += expert.ChargesPerDay;
        }
    }

    public bool HasEmployeeOfType(EmployeeType employeeType)
    {
        var employeeList = GetEmployeeListByType(employeeType);
        return employeeList.Count > 0;
    }

    /// <summary>
    /// Returns a new list in hire order; it is empty, never null, when no employee has the type.
    /// </summary>
    public List<Employee> GetEmployeeListByType(EmployeeType employeeType)
    {
        var toReturn = new List<Employee>();
        foreach (var employee in employees)
        {
            if (employee.Type == employeeType)
            {
                toReturn.Add(employee);
            }
        }
        return toReturn;
    }

    public Employee GetEmployee(string employeeId)
    {
        // Null when no employee has this id.
        return employees.FirstOrDefault(x => x.Id == employeeId);
    }

    public InventoryItemTask GetTaskByEmployee(string employeeId)
    {
        InventoryItem taskedItem = GetInventoryItemTaskedByEmployee(employeeId);
        return taskedItem != null ? taskedItem.Task : null;
    }

    public InventoryItem GetInventoryItemTaskedByEmployee(string employeeId)
    {
        // If several items name the same employee, only the first one in inventory order is
        // returned; null when none does.
        return inventory.FirstOrDefault(x => x.Task != null && x.Task.EmployeeId == employeeId);
    }

    public bool EmployeeHasTask(string employeeId)
    {
        return GetTaskByEmployee(employeeId) != null;
    }

    public bool EmployeeHasTask(Employee employee)
    {
        return EmployeeHasTask(employee.Id);
    }

    /// <summary>
    /// With no staff at all, every type is allowed; otherwise the count of that type must stay
    /// below the cap for active or passive types.
    /// </summary>
    public bool EmployeeTypeIsNotCapped(EmployeeType employeeType)
    {
        if (HasEmployee == false)
        {
            return true;
        }

        int numberOfEmployeesOfSameType = GetEmployeeListByType(employeeType).Count;

        int maxNumberByTypeOfEmployeeAllowed = employeeType.IsActive() ? GlobalConstants.MAXIMUM_ACTIVE_EMPLOYEES : GlobalConstants.MAXIMUM_PASSIVE_EMPLOYEES;

        // E.g. with a cap of 1 and one employee of this type already hired, this returns false.
        return numberOfEmployeesOfSameType < maxNumberByTypeOfEmployeeAllowed;
    }

    public bool EmployeeTypeCanBeHired(EmployeeType employeeType)
    {
        // Hiring needs both a free slot and room under the per-type cap.
        return HasFreeEmployeeSlot && EmployeeTypeIsNotCapped(employeeType);
    }

    public Employee GetHighestLevelAvailableEmployeeOfType(EmployeeType employeeType)
    {
        // Only active employees without a task count, so a passive type gives an empty list and
        // therefore null.
        var employeeList = GetTaskableEmployeeList(employeeType);
        if (employeeList == null || employeeList.Count == 0)
        {
            return null;
        }

        Employee highestLevelEmployee = null;
        foreach (var employee in employeeList)
        {
            // Strict less-than keeps the earliest hired employee when levels tie.
            if (highestLevelEmployee == null || highestLevelEmployee.Level < employee.Level)
            {
                highestLevelEmployee = employee;
            }
        }
        return highestLevelEmployee;
    }

    public List<Employee> GetTaskableEmployeeList(EmployeeType type)
    {
        var toReturn = new List<Employee>();

        // Passive types never take item tasks, so they are never taskable.
        if (!type.IsActive())
        {
            return toReturn;
        }

        var employeeList = GetEmployeeListByType(type);
        foreach (var employee in employeeList)
        {
            // An employee already named by an item's task is busy.
            if (!EmployeeHasTask(employee))
            {
                toReturn.Add(employee);
            }
        }
        return toReturn;
    }

    public float GetCustomerBonusByAdvertiser()
    {
        var employeeList = GetEmployeeListByType(EmployeeType.ADVERTISER);
        if (employeeList == null || employeeList.Count == 0)
        {
            return 0f;
        }
        // Only the first advertiser's level is used, so a second advertiser adds no bonus; with
        // none the bonus is 0.
        return EmployeeTypeMethods.GetAdvertiserCustomerBonus(employeeList.First().Level);
    }

    public float GetImpatientModifierByBouncer()
    {
        var employeeList = GetEmployeeListByType(EmployeeType.BOUNCER);
        if (employeeList == null || employeeList.Count == 0)
        {
            return 0f;
        }
        // Same rule as the advertiser bonus: the first bouncer's level decides.
        return EmployeeTypeMethods.GetBouncerImpatientModifier(employeeList.First().Level);
    }

    //------------------------------------------------------------------------------------------------------------------------
    // Inventory items
    //------------------------------------------------------------------------------------------------------------------------
    public int NumberOfFilledInventorySlots => inventory.Count;
    public int NumberOfTotalInventorySlots => baseShop.InventorySlots;
    /// <summary>
    /// Negative when the inventory holds more items than the current base shop allows;
    /// IsInventoryFull uses &lt;= 0 to cover that case.
    /// </summary>
    public int NumberOfFreeInventorySlots => NumberOfTotalInventorySlots - NumberOfFilledInventorySlots;
    public bool IsInventoryFull => NumberOfFreeInventorySlots <= 0;
    public bool IsInventoryEmpty => NumberOfFilledInventorySlots <= 0;
    /// <summary>
    /// True when no item lacks an estimate, which includes an empty inventory.
    /// </summary>
    public bool AreAllItemsEstimated => !inventory.Exists(x => !x.IsPriceEstimated);

    public long GetItemsEstimatedTotalValue()
    {
        long totalValue = 0;
        // Adds the EstimatedPrice of every item into a long, e.g. 1200 and 800 give 2000.
        for (int i = 0; i < NumberOfFilledInventorySlots; i++)
        {
            totalValue += inventory[i].EstimatedPrice;
        }
        return totalValue;
    }

    public void AddInventoryItem(InventoryItem inventoryItem)
    {
        inventory.Add(inventoryItem);
        OnChangeInventory?.Invoke();
    }

    public InventoryItem GetInventoryItem(string inventoryItemId)
    {
        return inventory.FirstOrDefault(x => x.Id == inventoryItemId);
    }

    public bool HasInventoryItem(string inventoryItemId)
    {
        return GetInventoryItem(inventoryItemId) != null;
    }

    public List<InventoryItem> GetRepairableItems()
    {
        var repairableItems = new List<InventoryItem>();
        // Uses the encounter list with no filters, so items with a task are left out.
        var itemsForEncounter = GetItemsForEncounter();
        foreach (var inventoryItem in itemsForEncounter)
        {
            if (inventoryItem.CanBeRepaired)
            {
                repairableItems.Add(inventoryItem);
            }
        }
        return repairableItems;
    }

    public int NumberOfRepairableItems => GetRepairableItems().Count;

    public List<InventoryItem> GetDamageableItems()
    {
        var damageableItems = new List<InventoryItem>();
        // Same base list as for repairable items: tasked items are excluded.
        var itemsForEncounter = GetItemsForEncounter();
        foreach (var inventoryItem in itemsForEncounter)
        {
            if (inventoryItem.CanBeDamaged)
            {
                damageableItems.Add(inventoryItem);
            }
        }
        return damageableItems;
    }

    public int NumberOfDamageableItems => GetDamageableItems().Count;

    // Includes fakes by default, but might want to ignore on certain encounters
    public List<InventoryItem> GetSellableItems(bool includeFakes = true)
    {
        var sellableItems = new List<InventoryItem>();

        foreach (var inventoryItem in inventory)
        {
            // Unlike the encounter list, this keeps tasked items; only Locked items are skipped,
            // and fakes are dropped only when identified as fake and includeFakes is false.
            if (!inventoryItem.Locked)
            {
                if (includeFakes || !inventoryItem.IdentifiedAsFake)
                {
                    sellableItems.Add(inventoryItem);
                }
            }
        }

        return sellableItems;
    }

    public InventoryItem GetRandomSellableItem(bool includeFakes = true)
    {
        var sellableItems = GetSellableItems(includeFakes);

        // Logs and returns null rather than throwing, so callers get null when nothing is
        // sellable.
        if (sellableItems.Count == 0)
        {
            Debug.LogError("GetRandomSellableItem returning no item with includeFakes " + includeFakes);
            return null;
        }

        // The index is drawn over the filtered list, not the full inventory.
        int randomIndex = Utils.GetRandomIndexForList(sellableItems.Count);
        return sellableItems.ElementAt(randomIndex);
    }

    public float GetRatioOfSellableItems()
    {
        float sellables = GetSellableItems(true).Count;
        float maxNumberOfInventoryItems = baseShop.InventorySlots;
        // Float division, e.g. 3 sellable items in 10 slots give 0.3; a base shop with 0 slots
        // gives Infinity or NaN instead of an exception.
        return sellables / maxNumberOfInventoryItems;
    }

    public bool HasSellableItems()
    {
        return GetSellableItems(true).Count != 0;
    }

    /// <summary>
    /// A filter left null is ignored, and a filter that is set keeps only exact matches, e.g. fake:
    /// true keeps items identified as fake. Items with a task are always skipped, so encounter
    /// removal and choice never pick them.
    /// </summary>
    public List<InventoryItem> GetItemsForEncounter(Rarity? rarity = null, ItemCategory? category = null, bool? fake = null, bool? stolen = null)
    {
        var itemList = new List<InventoryItem>();
        
        foreach (var inventoryItem in inventory)
        {
            if (inventoryItem.HasTask)
            {
                continue;
            }

            if (rarity != null && inventoryItem.Item.FinalRarity != rarity)
            {
                continue;
            }

            if (category != null && inventoryItem.Item.BaseItem.Category != category)
            {
                continue;
            }

            if (fake != null && inventoryItem.IdentifiedAsFake != fake)
            {
                continue;
            }

            if (stolen != null && inventoryItem.Item.Stolen != stolen)
            {
                continue;
            }
            itemList.Add(inventoryItem);
        }
        return itemList;
    }

    public List<InventoryItem> GetChoosableItemsForEncounterEffect(Effect effect, string value)
    {
        // Only these two effects parse the value string, as a rarity or as a category; any other
        // effect logs and returns null.
        switch (effect)
        {
            case Effect.ITEM_RARITY_REMOVE_1:
                return GetItemsForEncounter(rarity: RarityMethods.ParseRarity(value));
            case Effect.ITEM_CATEGORY_REMOVE_1:
                return GetItemsForEncounter(category: ItemCategoryMethods.ParseItemCategory(value));
        }

        Debug.LogError("Effect not handled " + effect);
        return null;
    }

    public string RemoveRandomItemForEncounter(int itemsToRemove, out int numberOfRemovedItems, Rarity? rarity = null, ItemCategory? category = null, bool? fake = null, bool? stolen = null)
    {
        List<string> removedItemNameList = new List<string>();
        numberOfRemovedItems = 0;

        // The candidate list is rebuilt on each pass because the previous removal changed the
        // inventory; the loop stops early once nothing matches, so fewer than itemsToRemove items
        // may be removed.
        for (int i = 0; i < itemsToRemove; i++)
        {
            var itemList = GetItemsForEncounter(rarity, category, fake, stolen);
            if (itemList.Count == 0)
            {
                // No more items to discard
                break;
            }

            int randomIndex = Utils.GetRandomIndexForList(itemList.Count);
            var itemToRemove = itemList.ElementAt(randomIndex);
            
            // Remove item
            removedItemNameList.Add(RemoveItem(itemToRemove.Id));

            numberOfRemovedItems -= 1;
        }

        // Names of the removed items joined with the TextService separator; an empty string when
        // none were removed.
        return string.Join(TextService.Comma(), removedItemNameList);
    }

    public string RemoveItem(string inventoryItemIdToBeRemoved)
    {
        // The id must exist in the inventory, or GetInventoryItem returns null and this line
        // throws; the name is read first because the item is gone after the next line.
        var itemName = GetInventoryItem(inventoryItemIdToBeRemoved).Item.BaseItem.Name;
        inventory.RemoveAll(x => x.Id == inventoryItemIdToBeRemoved);

        OnChangeInventory?.Invoke();

        return itemName;
    }

    //------------------------------------------------------------------------------------------------------------------------
    // Task
    //------------------------------------------------------------------------------------------------------------------------
    public void ConsumeAndResolveTasks(Game game)
    {
        // Returned pawns are only collected during the loop, because removing them inside the
        // foreach would change the list being enumerated, which List<T> rejects with an exception.
        List<InventoryItem> pawnedItemsToBeRemoved = new List<InventoryItem>();

        foreach (var inventoryItem in inventory)
        {
            if (!inventoryItem.HasTask)
            {
                continue;
            }

            // ConsumeTask runs before the completion check, so a task is resolved on the same call
            // in which it completes.
            inventoryItem.ConsumeTask();
            if (inventoryItem.Task.Completed)
            {
                // If there is no employee, this is a mission start!
                int employeeLevel = 0;
                if (!string.IsNullOrEmpty(inventoryItem.Task.EmployeeId))
                {
                    // A task with an employee id points at a hired employee, because
                    // RemoveEmployee clears the tasks of anyone who is fired.
                    employeeLevel = GetEmployee(inventoryItem.Task.EmployeeId).Level;
                }

                long moneyReceived = ResolveTask(game, inventoryItem, employeeLevel, pawnedItemsToBeRemoved);
                game.GameStats.IncrementCompletedTask(inventoryItem.Task.Type);

                // Build start day window
                InventoryItemTask completedTask = new InventoryItemTask(inventoryItem.Task.InventoryItemId, inventoryItem.Task.EmployeeId, inventoryItem.Task.Type, 0, moneyReceived);
                // The report uses a copy of the finished task that carries the money received,
                // made before RemoveTask clears the item's task; GetEmployee gives null for a task
                // without an employee id.
                StartDayWindowData completedTaskStartDayWindowData = new StartDayWindowData(TextService.CompletedTaskTitle(completedTask.Type), TextService.CompletedTaskDescription(completedTask, GetEmployee(completedTask.EmployeeId), GetInventoryItem(completedTask.InventoryItemId)));
                game.StartDayWindows.Add(completedTaskStartDayWindowData);

                // Remove Task
                inventoryItem.RemoveTask();
            }
        }

        // Each RemoveItem call here raises OnChangeInventory.
        foreach (var itemToBeRemoved in pawnedItemsToBeRemoved)
        {
            RemoveItem(itemToBeRemoved.Id);
        }

        // This runs after all item tasks, so its report comes after theirs. Returned pawns have
        // left the inventory at this point and free their slots.
        if (HasEmployeeOfType(EmployeeType.TREASURE_HUNTER) && game.IsTreasureHunterMissionEnded)
        {
            game.StartDayWindows.Add(ResolveTreasureHunterMission(game));
        }
    }

    // Returns money received for this action
    public long ResolveTask(Game game, InventoryItem inventoryItem, int employeeLevel, List<InventoryItem> pawnedItemsToBeRemoved)
    {
        // An unfinished task logs an error and yields 0; ConsumeAndResolveTasks only passes
        // completed tasks.
        if (!inventoryItem.Task.Completed)
        {
            Debug.LogError("Trying to resolve Task on inventoryItem " + inventoryItem.Id + " that still has life > 0!");
            return 0;
        }

        long moneyReceived = 0;

        // Only FORGE and PAWN_RETURN return money; the other types change the item or the game and
        // report 0.
        switch (inventoryItem.Task.Type)
        {
            case InventoryItemTaskType.ESTIMATE:
                inventoryItem.ExpertEstimate();
                break;
            case InventoryItemTaskType.ESTIMATE_WITH_TREASURE:
                // Treasure generation runs before the expert estimate.
                inventoryItem.GenerateTreasure(employeeLevel);
                inventoryItem.ExpertEstimate();
                break;
            case InventoryItemTaskType.RESTORE:
                inventoryItem.RestoreItem(game.GetActualPlayerSkillValue(PlayerSkill.COMPETENCE));
                break;
            case InventoryItemTaskType.FORGE:
                moneyReceived = inventoryItem.ForgeItem(employeeLevel, game.GetActualPlayerSkillValue(PlayerSkill.COMPETENCE));
                break;
            case InventoryItemTaskType.PAWN_RETURN:
                // The task's Cost holds the loan; it comes back with interest, e.g. a loan of 1000
                // with interest of 100 credits 1100.
                long loan = inventoryItem.Task.Cost;
                long loanInterest = InventoryItemTaskTypeMethods.CalculateLoanInterestForPawn(loan);
                moneyReceived = loan + loanInterest;
                game.EarnFromItem(moneyReceived);
                // Queued here and removed by ConsumeAndResolveTasks after its loop.
                pawnedItemsToBeRemoved.Add(inventoryItem);
                break;
            case InventoryItemTaskType.PAWN_ESCAPE:
                game.PawnEscape(inventoryItem);
                break;
            default:
                // A task type that isn't listed throws, which stops the rest of
                // ConsumeAndResolveTasks.
                throw new UnityException("No way of resolving task for taskType " + inventoryItem.Task.Type);
        }

        return moneyReceived;
    }

    //------------------------------------------------------------------------------------------------------------------------
    // Treasure Hunter
    //------------------------------------------------------------------------------------------------------------------------
    private StartDayWindowData ResolveTreasureHunterMission(Game game)
    {
        // Uses the first treasure hunter in hire order; the caller has checked that one exists, so
        // First does not throw here.
        var treasureHunter = GetEmployeeListByType(EmployeeType.TREASURE_HUNTER).First();
        // A forced-success flag on the game skips the level-based roll.
        bool missionCompletedSuccessfully = game.ForceTreasureHunterMissionSuccess || EmployeeTypeMethods.CheckTreasureHunterMissionSuccess(treasureHunter.Type, treasureHunter.Level);
        if (missionCompletedSuccessfully)
        {
            // A success with no free slot yields no item, and UpdateTreasureHunterMission is not
            // called on this branch.
            if (IsInventoryFull)
            {
                string missionSuccessButInventoryIsFullDescription = TextService.TreasureHunterMissionSuccessButInventoryFullDescription(treasureHunter);
                // Increment success counter to avoid treasure hunter to be stuck on leave
                game.IncrementTreasureHunterSuccessMissionDay();

                return GetTreasureHunterMissionReportWindow(missionSuccessButInventoryIsFullDescription);
            }
            else
            {
                InventoryItem newInventoryItem = new InventoryItem(ItemGeneratorService.GenerateTreasureHunterItem(game.FameLevel, game.GetActiveEncounterEffectFakeItemModifier()), game.GetActualPlayerSkillValue(PlayerSkill.COMPETENCE), game.GetActualPlayerSkillValue(PlayerSkill.INSIGHT));
                long price = EmployeeTypeMethods.GetEmployeeTaskCost(treasureHunter.Type, newInventoryItem.Item);
                // The found item is bought at the treasure hunter's task cost for it.
                game.Buy(newInventoryItem, price);

                game.GameStats.IncrementTreasureHuntCompleted();

                string missionSuccessAndFoundItemDescription = TextService.TreasureHunterMissionSuccessDescription(treasureHunter, newInventoryItem.Item.BaseItem.Name, price);
                // The mission state is updated with the hunter's level on both success and
                // failure.
                game.UpdateTreasureHunterMission(treasureHunter.Level);

                return GetTreasureHunterMissionReportWindow(missionSuccessAndFoundItemDescription);
            }
        }
        else
        {
            string missionFailedDescription = TextService.TreasureHunterMissionFailedDescription(treasureHunter);
            game.UpdateTreasureHunterMission(treasureHunter.Level);

            return GetTreasureHunterMissionReportWindow(missionFailedDescription);
        }
    }

    private StartDayWindowData GetTreasureHunterMissionReportWindow(string description)
    {
        return new StartDayWindowData(TextService.TreasureHunterCompletedTaskTitle(), description);
    }

    public override string ToString()
    {
        return string.Format("[PlayerShop: BaseShop={0}, Inventory={1}, Employees={2}], ExpertCharges={3}, BrainwasherCharges={4}]",
            baseShop.ToString(), Utils.ListToString(inventory), Utils.ListToString(employees), expertCharges, brainwasherCharges);
    }
}
