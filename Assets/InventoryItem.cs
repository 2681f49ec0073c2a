/*
 * Wraps an Item held in the shop's inventory with the state the shop tracks for it: a generated
 * id, money paid and earned, the current and previous price estimate, fake and expert flags, a
 * lock, and at most one InventoryItemTask. The constructor estimates the price and runs the fake
 * check at once. Changes to condition, fakeness or expert status re-run Estimate, so
 * estimatedPrice follows the item. Tasks are built by CreateEmployeeTask or by pawn code, attached
 * with AddTask, which locks the item, counted down by ConsumeTask and dropped by RemoveTask, which
 * unlocks it.
 */
using System;
using UnityEngine;

[Serializable]
public class InventoryItem {
    [SerializeField] private string id;
    [SerializeField] private Item item;
    [SerializeField] private long paid;
    [SerializeField] private long earned;
    [SerializeField] private long estimatedPrice;
    [SerializeField] private long previousEstimatedPrice;
    [SerializeField] private bool identifiedAsFake;
    [SerializeField] private bool estimatedByExpert;
    [SerializeField] private bool forgedByForger;
    [SerializeField] private bool locked;
    [SerializeField] private bool quickEstimateUsed;
    [SerializeField] private InventoryItemTask task;

    /// <summary>
    /// The expert flag is set before Estimate so that the first estimate already takes the expert
    /// path.
    /// </summary>
    public InventoryItem(Item item, int playerCompetence, int playerInsight, bool isAuction = false, bool forceExpertEstimate = false, bool forceFakeIdentified = false)
    {
        this.item = item;
        // The "D" format gives the hyphenated 32-digit form of the new GUID.
        id = Guid.NewGuid().ToString("D");
        if (forceExpertEstimate)
        {
            estimatedByExpert = true;
        }
        Estimate(playerCompetence, isAuction);
        // A forced identification on a genuine item is refused, and the normal CheckFake is
        // skipped too, so identifiedAsFake stays false.
        if (forceFakeIdentified)
        {
            if (this.item.Fake)
            {
                identifiedAsFake = true;
            }
            else
            {
                Debug.LogError("Trying to create an InventoryItem with forceFakeIdentified = true on a fake = false item! Skipping it...");
            }
        }
        else
        {
            CheckFake(playerInsight);
        }
    }

    public string Id
    {
        get
        {
            return id;
        }
    }

    public Item Item
    {
        get
        {
            return item;
        }
    }

    public long Paid
    {
        get
        {
            return paid;
        }

        set
        {
            paid = value;
        }
    }

    public long Earned
    {
        get
        {
            return earned;
        }

        set
        {
            earned = value;
        }
    }

    public long EstimatedPrice
    {
        get
        {
            return estimatedPrice;
        }
    }

    public long PreviousEstimatedPrice
    {
        get
        {
            return previousEstimatedPrice;
        }
    }

    public bool IdentifiedAsFake
    {
        get
        {
            return identifiedAsFake;
        }

        set
        {
            identifiedAsFake = value;
        }
    }

    public bool EstimatedByExpert
    {
        get
        {
            return estimatedByExpert;
        }
    }

    public bool ForgedByForger
    {
        get
        {
            return forgedByForger;
        }
    }

    public bool Locked
    {
        get
        {
            return locked;
        }

        set
        {
            locked = value;
        }
    }

    public bool QuickEstimateUsed
    {
        get
        {
            return quickEstimateUsed;
        }
    }

    public bool IsPawned
    {
        get
        {
            // Only the two pawn task types count; an item under restore, estimate or forge work is
            // locked but not pawned.
            return HasTask && (task.Type == InventoryItemTaskType.PAWN_RETURN || task.Type == InventoryItemTaskType.PAWN_ESCAPE);
        }
    }

    public bool IsPriceEstimated
    {
        get
        {
            // Zero means no estimate, so an estimate that comes out at zero also reads as not
            // estimated.
            return estimatedPrice > 0L;
        }
    }

    public InventoryItemTask Task
    {
        get
        {
            return task;
        }
    }

    public string GetDescription(ItemDescriptionType descriptionType)
    {
        switch (descriptionType)
        {
            case ItemDescriptionType.BASIC:
                return item.Description;
            case ItemDescriptionType.COMPACT:
                return item.Description + "\n\n" + GetDetailsDescription(false);
            case ItemDescriptionType.FULL:
                return item.Description + "\n\n" + GetDetailsDescription(true);
            case ItemDescriptionType.COMPACT_DETAILS_ONLY:
                return GetDetailsDescription(false);
            case ItemDescriptionType.FULL_DETAILS_ONLY:
                return GetDetailsDescription(true);
            default:
                Debug.LogError("ItemDescription " + descriptionType.ToString() + "not handled!");
                return "";
        }
    }

    private string GetDetailsDescription(bool showMoreDetails)
    {
        // The compact form gives rarity then the estimate; the full form inserts condition and
        // category lines between them. Paid and earned lines are added only when nonzero.
        string detailsDescription = item.RarityDescription + "\n" + (showMoreDetails ? item.ConditionDescription + "\n" : "") + (showMoreDetails ? item.CategoryDescription + "\n" : "")+ TextService.ItemEstimateDescription(estimatedPrice);
        if (paid != 0)
        {
            detailsDescription += "\n" + TextService.ItemPaidDescription(paid);
        }
        if (earned != 0)
        {
            detailsDescription += "\n " + TextService.ItemEarnedDescription(earned);
        }
        return detailsDescription;
    }

    public bool CanBeRepaired
    {
        get
        {
            return item != null && item.ItemCondition != ItemCondition.VERY_GOOD;
        }
    }

    public bool CanBeDamaged
    {
        get
        {
            return item != null && item.ItemCondition != ItemCondition.TERRIBLE;
        }
    }

    public bool CanBeEstimated
    {
        get
        {
            // Once an expert has estimated the item, no further estimate is offered.
            return item != null && !estimatedByExpert;
        }
    }

    public bool CanBeForged
    {
        get
        {
            return CanAddNewSpecialFeature(true);
        }
    }

    public bool CanHaveHiddenTreasure
    {
        get
        {
            return CanAddNewSpecialFeature(false);
        }
    }

    private bool CanAddNewSpecialFeature(bool fromForger)
    {
        if (item == null)
        {
            return false;
        }
        // For a forger the player's identifiedAsFake is checked, for hidden treasure the item's
        // true Fake flag; in both cases replicas, items with both context and personality, and
        // items with a forced price are excluded.
        return !((fromForger ? identifiedAsFake : item.Fake) || item.Replica || (item.HasContext && item.HasPersonality)|| item.HasForcedPrice);
    }

    #region EmployeeTask

    /// <summary>
    /// Builds but does not attach the task; the caller must pass the result to AddTask. Only
    /// restorers, experts and forgers are handled, and any other employee type returns null.
    /// </summary>
    public InventoryItemTask CreateEmployeeTask(Employee employee)
    {
        InventoryItemTaskType taskType;
        long taskCost = 0;

        switch (employee.Type)
        {
            case EmployeeType.RESTORER:
                taskType = InventoryItemTaskType.RESTORE;
                taskCost = EmployeeTypeMethods.GetEmployeeTaskCost(employee.Type, item);
                break;
            case EmployeeType.EXPERT:
                // The hidden-treasure roll happens here, so the outcome is fixed when the task is
                // created, not when it finishes.
                if (CanHaveHiddenTreasure && EmployeeTypeMethods.CheckForExpertHiddenTreasure(employee.Type, employee.Level))
                {
                    taskType = InventoryItemTaskType.ESTIMATE_WITH_TREASURE;
                }
                else
                {
                    taskType = InventoryItemTaskType.ESTIMATE;
                }
                taskCost = EmployeeTypeMethods.GetEmployeeTaskCost(employee.Type, item);
                break;
            case EmployeeType.FORGER:
                // taskCost stays 0 for forging; the forger is charged in ForgeItem, where the
                // price change is known.
                taskType = InventoryItemTaskType.FORGE;
                break;
            default:
                Debug.LogError("Can't createTask for employeeType " + employee.Type.ToString());
                return null;
        }

        return new InventoryItemTask(id, employee.Id, taskType, taskType.GetTaskDuration(employee.Level, item), taskCost);
    }

    /// <summary>
    /// Replaces any existing task without checking it.
    /// </summary>
    public void AddTask(InventoryItemTask inventoryItemTask)
    {
        task = inventoryItemTask;
        locked = true;
    }

    public bool HasTask
    {
        get
        {
            // A task object with an empty item id, which Unity's serializer can leave in place of
            // null, counts as no task.
            return task != null && !string.IsNullOrEmpty(task.InventoryItemId);
        }
    }

    public void ConsumeTask()
    {
        // Decrements life once per call; the caller reads Task.Completed to see whether the work
        // is finished.
        if (HasTask)
        {
            task.ConsumeLife();
        }
    }

    public void RemoveTask()
    {
        task = null;
        locked = false;
    }

    #endregion

    public void Estimate(int competence, bool isAuction)
    {
        // The old value is saved before any branch, so PreviousEstimatedPrice holds the estimate
        // from just before this call.
        previousEstimatedPrice = estimatedPrice;
        if (estimatedByExpert)
        {
            // The expert path ignores competence and the auction flag.
            estimatedPrice = Utils.EstimatePriceForItemByExpert(item.FinalPrice);
        }
        else
        {
            estimatedPrice = Utils.EstimatePriceForItem(item.FinalPrice, item.FinalRarity, competence, isAuction);
        }
    }

    public bool QuickEstimate()
    {
        // The flag is set even when the estimate fails and false is returned.
        quickEstimateUsed = true;
        // A fixed competence of 8 stands in for the player's own.
        long quickEstimatedPrice = Utils.EstimatePriceForItem(item.FinalPrice, item.FinalRarity, 8, false);
        if(quickEstimatedPrice<=0)
        {
            return false;
        }
        // Only a positive quick estimate shifts the old estimate into previousEstimatedPrice.
        previousEstimatedPrice = estimatedPrice;
        estimatedPrice = quickEstimatedPrice;
        // This can only switch identification on, never clear it.
        if (item.Fake && !identifiedAsFake && EmployeeTypeMethods.ExpertQuickEstimateCheckFake())  
        {
            identifiedAsFake = true;
        }
        return true;
    }

    public void CheckFake(int insight)
    {
        // Genuine items are left as they are, so their flag is not reset here.
        if (item.Fake)
        {
            identifiedAsFake = PlayerSkillMethods.CheckFake(insight);
        }
    }

    public void ChangeItemCondition(int value, int competence)
    {
        // The result is clamped to 0..3; a condition value of 1 changed by +3 gives 4, which
        // clamps to 3. The item is re-estimated as a non-auction sale.
        item.ItemCondition = (ItemCondition)Mathf.Clamp((int)item.ItemCondition + value, 0, 3);
        Estimate(competence, false);
    }

    public void ExpertEstimate()
    {
        // The flag is set first so that Estimate takes the expert path; the competence of 0 is
        // unused there.
        estimatedByExpert = true;
        Estimate(0, false);
        // The expert identification reflects the truth, so a genuine item's identification is
        // cleared.
        identifiedAsFake = item.Fake;
    }

    public void RestoreItem(int competence)
    {
        // Adding 3 moves the condition value to the top of the 0..3 range whatever its start.
        ChangeItemCondition(3, competence);
    }

    public void GenerateTreasure(int employeeLevel)
    {
        ItemGeneratorService.AddSpecialFeature(item, employeeLevel);
    }

    public long ForgeItem(int employeeLevel, int competence)
    {
        // The price is captured before the added feature changes FinalPrice, since the forger's
        // cost is computed from both.
        long originalPrice = item.FinalPrice;

        GenerateTreasure(employeeLevel);

        item.Fake = true;
        identifiedAsFake = true;
        forgedByForger = true;

        Estimate(competence, false);

        long cost = EmployeeTypeMethods.GetEmployeeTaskCost(EmployeeType.FORGER, item, originalPrice);
        // The cost is paid from the shop's funds immediately and added to paid, so the item's cost
        // basis includes it.
        GameManager.Instance.Game.PayForShop(cost);
        paid += cost;

        return cost;
    }

    public void ConvertToReplica(int playerCompetence)
    {
        if (!identifiedAsFake || !item.Fake)
        {
            Debug.LogError("Trying to convert to replica for an inventoryItem neither identifiedAsFake or Fake!");
            return;
        }
        // Both fake flags are cleared and Replica is set, after which CanAddNewSpecialFeature
        // returns false for this item.
        item.Replica = true;
        item.Fake = false;
        identifiedAsFake = false;
        Estimate(playerCompetence, false);
    }

    public override string ToString()
    {
        return string.Format("[InventoryItem: Id={0}, Item={1}, Paid={2}, Earned={3}, EstimatedPrice={4}, PreviousEstimatedPrice={5}, IdentifiedAsFake={6}, EstimatedByExpert={7}, ForgedByForger={8}, Locked={9}, QuickEstimateUsed={10}, Task={11}]", id, item.ToString(), paid, earned, estimatedPrice, previousEstimatedPrice, identifiedAsFake, estimatedByExpert, forgedByForger, locked, quickEstimateUsed, task);
    }
}
