/*
 * Builds randomized and fixed Item objects for the game: rolls condition, rarity, base item,
 * optional context and personality features, a production year, and fake or stolen flags. Public
 * entry points mostly forward to GenerateItem with different rarity bounds and forced flags.
 * GenerateItem runs a fixed order: condition, base item, special features, then year, because
 * feature lookups need the base item's year range and the year must fall inside the ranges of
 * every feature chosen. Random draws come from UnityEngine.Random and lookups from
 * DatabaseManager.Instance.DataService, so a data service must be ready before any call. The
 * year-slot and special-feature tables shift odds as fame level rises, with modifiers that sum to
 * zero so each table still totals 1.
 */
using System.Collections.Generic;
using UnityEngine;
using System;
using System.Linq;

public static class ItemGeneratorService
{
  // CONSTANTS
  private const int BONUS_ITEM_ID = 786;
    private const int BONUS_ITEM_PERSONALITY_ID = 116;
    private const int BONUS_ITEM_CONTEXT_ID = 16;

    private const int BONUS_ITEM_PRICE = 2000;

  // PUBLIC METHODS

  public static List<Item> GenerateStartingItems(DifficultyLevel difficulty)
  {
    // The first uncommonItems of the loop are uncommon and the rest common; if uncommonItems is at
    // least numberOfItems, every starting item is uncommon.
    int numberOfItems = DifficultyLevelMethods.GetStartingNumberOfItems(difficulty);
    int uncommonItems = DifficultyLevelMethods.GetStartingUncommonItems(difficulty);

    List<Item> generatedItems = new List<Item>();
    for(int i = 1; i <= numberOfItems; i++)
    {
      if(i <= uncommonItems)
      {
        // Starting items skip special features, draw years from the upper half of the allowed
        // range, and leave Fake and Stolen untouched.
        generatedItems.Add(GenerateItem(FameLevel.NOVICE, 0, true, Rarity.UNCOMMON, Rarity.UNCOMMON));
      }
      else
      {
        generatedItems.Add(GenerateItem(FameLevel.NOVICE, 0, true, Rarity.COMMON, Rarity.COMMON));
      }
    }

    return generatedItems;
  }

  public static InventoryItem GenerateBonusStartingInventoryItem(int playerCompetence, int playerInsight)
  {
    // Builds the fixed bonus item in very good condition with a set context, personality and
    // price, dated to the current calendar year and not fake, then wraps it with the player's
    // stats.
    return new InventoryItem(GenerateFixedItem(BONUS_ITEM_ID, ItemCondition.VERY_GOOD, BONUS_ITEM_CONTEXT_ID, BONUS_ITEM_PERSONALITY_ID, DateTime.Now.Year, false, BONUS_ITEM_PRICE), playerCompetence, playerInsight, false, true, false);
  }

  public static Item GenerateNewItem(FameLevel fameLevel, float activeEncounterEffectFakeModifier)
  {
    return GenerateItem(fameLevel, activeEncounterEffectFakeModifier);
  }

  public static Item GenerateNewFakeItem(FameLevel fameLevel)
  {
    // Fake is forced true; stolen stays null, so GenerateItem sets Stolen to false.
    return GenerateItem(fameLevel, 0, false, null, null, null, true);
  }

  public static Item GenerateNewStolenItem(FameLevel fameLevel)
  {
    // Stolen is forced true while fake stays null, so the item can still roll as fake with no
    // encounter modifier.
    return GenerateItem(fameLevel, 0, false, null, null, null, false, true);
  }

  public static Item GenerateItemOfMinRarity(FameLevel fameLevel, float activeEncounterEffectFakeModifier, Rarity minRarity, ItemCondition? condition = null, bool? fake = null)
  {
    return GenerateItem(fameLevel, activeEncounterEffectFakeModifier, false, minRarity, null, condition, fake);
  }

  public static Item GenerateItemOfMaxRarity(FameLevel fameLevel, float activeEncounterEffectFakeModifier, Rarity maxRarity, ItemCondition? condition = null, bool? fake = null)
  {
    return GenerateItem(fameLevel, activeEncounterEffectFakeModifier, false, null, maxRarity, condition, fake);
  }

  public static Item GenerateItemOfMinAndMaxRarity(FameLevel fameLevel, float activeEncounterEffectFakeModifier, Rarity minRarity, Rarity maxRarity, ItemCondition? condition = null, bool? fake = null)
  {
    return GenerateItem(fameLevel, activeEncounterEffectFakeModifier, false, minRarity, maxRarity, condition, fake);
  }

  public static Item GenerateTreasureHunterItem(FameLevel fameLevel, float activeEncounterEffectFakeModifier)
  {
    // Limits rarity to RARE through LEGENDARY and forces the item to be genuine; condition is
    // still rolled.
    return GenerateItemOfMinAndMaxRarity(fameLevel, activeEncounterEffectFakeModifier, Rarity.RARE, Rarity.LEGENDARY, null, false);
  }

  // PRIVATE METHODS

  private static Item GenerateItem(FameLevel fameLevel, float activeEncounterEffectFakeModifier, bool isStartingItem = false, Rarity? minimumRarity = null, Rarity? maximumRarity = null, ItemCondition? condition = null, bool? fake = null, bool? stolen = null)
  {
    // Optional arguments left null fall back to random rolls, so callers only pin down what they
    // need.
    Item generatedItem = new Item();
    if(condition == null)
    {
      generatedItem.ItemCondition = ItemConditionGeneratorService.GenerateItemCondition(fameLevel);
    }
    else
    {
      generatedItem.ItemCondition = condition.Value;
    }
    // The base item must be set before AssignSpecialFeature and AssignYears, since both read
    // BaseItem.YearMin and YearMax.
    BaseItem generatedBaseItem = GenerateBaseItem(fameLevel, minimumRarity, maximumRarity);

    generatedItem.BaseItem = generatedBaseItem;

    AssignSpecialFeature(generatedItem, isStartingItem, fameLevel);
    AssignYears(generatedItem, isStartingItem, fameLevel);

    // With maximumRarity null the lifted comparison is false and this is skipped; otherwise, if
    // added features pushed FinalRarity past the cap, both features are dropped and the year is
    // re-rolled from the base item's range alone.
    if(generatedItem.FinalRarity > maximumRarity)
    {
      generatedItem.Context = null;
      generatedItem.Personality = null;
      AssignYears(generatedItem, isStartingItem, fameLevel);
    }

    // Fake and stolen are decided only for non-starting items, after features are final, because
    // the fake odds depend on FinalRarity.
    if(!isStartingItem)
    {
      if(fake == null)
      {
        generatedItem.Fake = CheckGeneratedFake(generatedItem.FinalRarity, activeEncounterEffectFakeModifier);
      }
      else
      {
        generatedItem.Fake = fake.Value;
      }

      if(stolen == null)
      {
        generatedItem.Stolen = false;
      }
      else
      {
        generatedItem.Stolen = stolen.Value;
      }
    }

    return generatedItem;
  }

  public static Item GenerateFixedItem(int id, ItemCondition? condition = null, int contextId = 0, int personalityId = 0, int dating = 0, bool fake = false, int forcedPrice = 0)
  {
    Item item = new Item();
    // Zero or null arguments mean "not given": condition falls back to GOOD, context and
    // personality are left unset, dating falls back to the current year, and ForcedPrice is left
    // at its default.
    item.ItemCondition = condition != null ? condition.Value : ItemCondition.GOOD;
    BaseItem fixedBaseItem = GetFixedBaseItem(id);
    item.BaseItem = fixedBaseItem;

    if(contextId != 0)
    {
      ItemContext fixedContext = GetFixedContext(contextId);
      // A missing context or personality is logged by the lookup and simply not applied, so the
      // item is still returned.
      if(fixedContext != null)
      {
        item.Context = fixedContext;
      }
    }

    if(personalityId != 0)
    {
      ItemPersonality fixedPersonality = GetFixedPersonality(personalityId);
      if(fixedPersonality != null)
      {
        item.Personality = fixedPersonality;
      }
    }

    if(dating != 0)
    {
      item.ProductionYear = dating;
    }
    else
    {
      item.ProductionYear = DateTime.Now.Year;
    }

    item.Fake = fake;

    if(forcedPrice != 0)
    {
      item.ForcedPrice = forcedPrice;
    }

    return item;
  }

  private static BaseItem GenerateBaseItem(FameLevel fameLevel, Rarity? minimumRarity = null, Rarity? maximumRarity = null)
  {
    // Rarity is rolled within the optional bounds first, then a random base item of that rarity is
    // fetched; a null result is logged and returned to the caller as is.
    Rarity rarity = RarityGeneratorService.GenerateItemRarity(fameLevel, minimumRarity, maximumRarity);
    BaseItem baseItem = DatabaseManager.Instance.DataService.GetRandomBaseItemOfRarity(rarity);

    if(baseItem == null)
    {
      Debug.LogError("Generated baseItem is null, rarity: " + rarity);
    }

    return baseItem;
  }

  private static BaseItem GetFixedBaseItem(int id)
  {
    BaseItem baseItem = DatabaseManager.Instance.DataService.GetBaseItem(id);

    if(baseItem == null)
    {
      Debug.LogError("Selected baseItem is null, id: " + id);
    }

    return baseItem;
  }

  private static ItemContext GenerateContext(int yearMin, int yearMax, Rarity rarity)
  {
    // Only contexts of the given rarity whose years fit the yearMin and yearMax passed in are
    // candidates; a null result is logged, and callers keep the item without a context.
    ItemContext context = DatabaseManager.Instance.DataService.GetRandomContextOfRarity(rarity, yearMin, yearMax);

    if(context == null)
    {
      Debug.LogError("Generated context is null, rarity: " + rarity + ", yearMin: " + yearMin + ", yearMax: " + yearMax);
    }

    return context;
  }

  private static ItemContext GetFixedContext(int id)
  {
    ItemContext context = DatabaseManager.Instance.DataService.GetItemContext(id);

    if(context == null)
    {
      Debug.LogError("Selected context is null, id: " + id);
    }

    return context;
  }

  private static ItemPersonality GeneratePersonality(int yearMin, Rarity rarity)
  {
    // Personalities are filtered by rarity and by yearMin only.
    ItemPersonality personality = DatabaseManager.Instance.DataService.GetRandomPersonalityOfRarity(rarity, yearMin);

    if(personality == null)
    {
      Debug.LogError("Generated personality is null, rarity: " + rarity + ", yearMin: " + yearMin);
    }

    return personality;
  }

  private static ItemPersonality GetFixedPersonality(int id)
  {
    ItemPersonality personality = DatabaseManager.Instance.DataService.GetItemPersonality(id);

    if(personality == null)
    {
      Debug.LogError("Selected personality is null, id: " + id);
    }

    return personality;
  }

  private static void AssignYears(Item newItem, bool isStartingItem, FameLevel fameLevel)
  {
    // The allowed range is the base item's range narrowed by the context on both ends and by the
    // personality on the upper end.
    int yearMin = newItem.BaseItem.YearMin;
    if(newItem.HasContext && newItem.Context.YearMin > yearMin )
    {
      yearMin = newItem.Context.YearMin;
    }

    int yearMax = newItem.BaseItem.YearMax;
    if(newItem.HasContext && newItem.Context.YearMax < yearMax)
    {
      yearMax = newItem.Context.YearMax;
    }

    if(newItem.HasPersonality && newItem.Personality.YearMax < yearMax)
    {
      yearMax = newItem.Personality.YearMax;
    }

    // An empty range, such as a context ending before the base item begins, cannot be dated, so
    // generation aborts with an exception.
    if(yearMin > yearMax)
    {
      Debug.LogError("Invalid date range - YearMin: " + yearMin + ", YearMax: " + yearMax);
      throw new UnityException("Dating extraction: invalid year range");
    }
    
    int startingYearMin = yearMin;
    if(isStartingItem)
    {
      // Starting items use the upper half: for 1900 to 1999, integer division gives 3899 / 2 =
      // 1949, so years come from 1949 to 1999.
      startingYearMin = Mathf.FloorToInt((yearMax + yearMin) / 2);
    }
    
    newItem.ProductionYear = GetRandomYear(startingYearMin, yearMax, fameLevel);
  }
  
  private static int GetRandomYearSlot(FameLevel fameLevel)
  {
    // Walks slots 1 to 4 adding each slot's probability to a running total and returns the first
    // slot whose total the check accepts; if none does, it throws.
    float randomValue = UnityEngine.Random.value;
    float yearSlotMinimumProbabilityRange = 0;
    
    for(int yearSlot = 1; yearSlot <= NUMBER_OF_YEAR_SLOTS; yearSlot++)
    {
      float currentYearSlotMaximumProbabilityRange = GetYearSlotProbabilityRange(yearSlot, fameLevel);
      yearSlotMinimumProbabilityRange += currentYearSlotMaximumProbabilityRange;
      
      if(Utils.ProbabilityCheck(randomValue, yearSlotMinimumProbabilityRange))
      {
        return yearSlot;
      }
    }
    
    throw new UnityException("The random value " + randomValue + " has no yearSlot equivalent");
  }
  
  private static float GetYearSlotProbabilityRange(int yearSlot, FameLevel fameLevel)
  {
    // Base odds are 0, 0, 0.04 and 0.96, so at the lowest fame level nearly all years land in the
    // last quarter of the range; modifiers move weight toward the earlier slots as fame rises.
    return GetYearSlotBaseProbabilityRange(yearSlot) + GetYearSlotProgressionModifier(yearSlot, fameLevel);
  }
  
  private static float GetYearSlotBaseProbabilityRange(int yearSlot)
  {
    switch(yearSlot)
    {
      case 1: return 0f;
      case 2: return 0f;
      case 3: return 0.04f;
      case 4: return 0.96f;
      default: throw new UnityException("YearSlot " + yearSlot + " has no base probability range");
    }
  }
  
  private static float GetYearSlotProgressionModifier(int yearSlot, FameLevel fameLevel)
  {
    float progressionModifier = 0f;
    
    switch(yearSlot)
    {
      case 1: progressionModifier = 0.035f; break;
      case 2: progressionModifier = 0.045f; break;
      case 3: progressionModifier = 0.04f; break;
      case 4: progressionModifier = -0.12f; break;
      default: throw new UnityException("YearSlot " + yearSlot + " has no progression modifier");
    }
    
    // The modifiers 0.035, 0.045, 0.04 and -0.12 sum to zero, keeping the total at 1. At a fame
    // level whose integer value is 3 they double, giving 0.07, 0.09, 0.12 and 0.72.
    return progressionModifier * ((int)fameLevel - 1);
  }
  
  private static int GetRandomYear(int yearMin, int yearMax, FameLevel fameLevel)
  {
    float randomValue = UnityEngine.Random.value;
    int selectedYearSlot = ItemGeneratorService.GetRandomYearSlot(fameLevel);

    // diff counts the years in the inclusive range.
    int diff = yearMax - yearMin + 1;
    
    if (diff < NUMBER_OF_YEAR_SLOTS)
    {
      // We cannot create the YEAR_SLOTS this way. Just use the slot values
      int tempYear = yearMin + (selectedYearSlot - 1);
      // Example: range 2000 to 2001 has diff 2; slot 3 gives 2002, clamped to 2001.
      if (tempYear > yearMax)
      {
        tempYear = yearMax;
      }
      return tempYear;
    }
    else
    {
      // Example: 1900 to 1999 gives a slot width of 25; slot 2 spans 1925 to 1949, and slot 4
      // always ends at yearMax, so it spans 1975 to 1999.
      float yearSlotRange = (yearMax - yearMin + 1) / (float) ItemGeneratorService.NUMBER_OF_YEAR_SLOTS;
      int tempYearMin = Mathf.FloorToInt(yearMin + yearSlotRange * (selectedYearSlot - 1));
      int tempYearMax = 0;
      if (selectedYearSlot == 4)
      {
        tempYearMax = yearMax;
      }
      else
      {
        tempYearMax = Mathf.FloorToInt(yearMin + yearSlotRange * selectedYearSlot - 1);
      }
      
      if(tempYearMin > yearMax)
      {
        Debug.Log("tempYearMin is more than yearMax, year algorithm is going to approximate...");
        tempYearMin = yearMin;
      }
      
      if(tempYearMax > yearMax)
      {
        Debug.Log("tempYearMax " + tempYearMax + " is more than yearMax " + yearMax + ", slot " + selectedYearSlot + " and width " + yearSlotRange + " : algorithm is going to approximate...");
        tempYearMax = yearMax;
      }

      // Random.Range with int arguments excludes the upper bound, hence the + 1 to make
      // tempYearMax reachable.
      return UnityEngine.Random.Range(tempYearMin, tempYearMax + 1);
    }
  }
  
  private static int GetRandomNumberOfSpecialFeature(FameLevel fameLevel)
  {
    float randomValue = UnityEngine.Random.value;
    float numberOfSpecialFeatureMinimumProbabilityRange = 0;
    
    // Same cumulative walk as the year slots, over 0, 1 or 2 features; running off the end throws.
    for(int numberOfSpecialFeature = 0; numberOfSpecialFeature <= 2; numberOfSpecialFeature++)
    {
      float currentNumberOfSpecialFeatureMaximumProbabilityRange = GetNumberOfSpecialFeatureProbabilityRange(numberOfSpecialFeature, fameLevel);
      numberOfSpecialFeatureMinimumProbabilityRange += currentNumberOfSpecialFeatureMaximumProbabilityRange;
      
      if(Utils.ProbabilityCheck(randomValue, numberOfSpecialFeatureMinimumProbabilityRange))
      {
        return numberOfSpecialFeature;
      }
    }
    
    throw new UnityException("The random value " + randomValue + " has no specialFeatureNumber equivalent");
  }
  
  private static float GetNumberOfSpecialFeatureProbabilityRange(int numberOfSpecialFeature, FameLevel fameLevel)
  {
    // Base odds are 0.96, 0.04 and 0 for 0, 1 and 2 features. Modifiers -0.12, 0.08 and 0.04 sum
    // to zero, so at a fame level whose integer value is 3 the odds become 0.72, 0.20 and 0.08.
    return GetNumberOfSpecialFeatureBaseProbabilityRange(numberOfSpecialFeature) + GetNumberOfSpecialFeatureProgressionModifier(numberOfSpecialFeature, fameLevel);
  }
  
  private static float GetNumberOfSpecialFeatureBaseProbabilityRange(int numberOfSpecialFeature)
  {
    switch(numberOfSpecialFeature)
    {
      case 0: return 0.96f;
      case 1: return 0.04f;
      case 2: return 0f;
      default: throw new UnityException("NumberOfSpecialFeature " + numberOfSpecialFeature + " has no base probability range");
    }
  }
  
  private static float GetNumberOfSpecialFeatureProgressionModifier(int numberOfSpecialFeature, FameLevel fameLevel)
  {
    float progressionModifier = 0f;
    
    switch(numberOfSpecialFeature)
    {
      case 0: progressionModifier = -0.12f; break;
      case 1: progressionModifier = 0.08f; break;
      case 2: progressionModifier = 0.04f; break;
      default: throw new UnityException("NumberOfSpecialFeature " + numberOfSpecialFeature + " has no progression modifier");
    }
    
    return progressionModifier * ((int)fameLevel - 1);
  }
  
  /// <summary>
  /// Must match the four cases handled by the year-slot probability and modifier tables, which
  /// throw for any other slot.
  /// </summary>
  public const int NUMBER_OF_YEAR_SLOTS = 4;
  public const int DEFAULT_FORCED_PRICE_VALUE = -1;
  public const float REPLICA_PRICE_MODIFIER = 0.25f;

  public static void LogSpecialFeatureRanges(FameLevel fameLevel)
  {
    // Logs the three feature-count probabilities for one fame level, useful when tuning the tables
    // above.
    float zeroProbability = GetNumberOfSpecialFeatureProbabilityRange(0, fameLevel);
    float oneProbability = GetNumberOfSpecialFeatureProbabilityRange(1, fameLevel);
    float twoProbability = GetNumberOfSpecialFeatureProbabilityRange(2, fameLevel);

    Debug.Log("Probability to have special feature for level " + fameLevel + ":\nzeroProbability = " + zeroProbability + "\noneProbability = " + oneProbability + "\ntwoProbability = " + twoProbability);
  }

  private static void AssignSpecialFeature(Item newItem, bool isStartingItem, FameLevel fameLevel)
  {
    if(isStartingItem)
    {
      return;
    }

    // One feature is a coin toss between context and personality, and two features means both.
    int numberOfSpecialFeature = GetRandomNumberOfSpecialFeature(fameLevel);

    bool hasContextSpecialFeature = false;
    bool hasPersonalitySpecialFeature = false;

    if(numberOfSpecialFeature == 0)
    {
      return;
    }
    else if (numberOfSpecialFeature == 1)
    {
      if(Utils.CoinToss())
      {
        hasContextSpecialFeature = true;
      }
      else
      {
        hasPersonalitySpecialFeature = true;
      }
    }
    else if (numberOfSpecialFeature == 2)
    {
      hasContextSpecialFeature = true;
      hasPersonalitySpecialFeature = true;
    }
    else
    {
      throw new UnityException("Generated NumberOfSpecialFeature " + numberOfSpecialFeature + " is wrong");
    }

    if(hasContextSpecialFeature)
    {
      Rarity contextRarity = RarityGeneratorService.GenerateSpecialFeatureRarity(fameLevel);
      // The context is picked from the base item's full year range, before any production year
      // exists.
      ItemContext generatedContext = GenerateContext(newItem.BaseItem.YearMin, newItem.BaseItem.YearMax, contextRarity);
      
      if(generatedContext != null)
      {
        newItem.Context = generatedContext;
      }
    }

    if(hasPersonalitySpecialFeature)
    {
      ItemPersonality generatedPersonality = null;
      Rarity personalityRarity = RarityGeneratorService.GenerateSpecialFeatureRarity(fameLevel);
      if(newItem.HasContext)
      {
        // The personality's yearMin is the later of the base item's and context's start years, so
        // AssignYears can still find a year that fits all three.
        generatedPersonality = GeneratePersonality(Mathf.Max(newItem.BaseItem.YearMin, newItem.Context.YearMin), personalityRarity);
      }
      else
      {
        generatedPersonality = GeneratePersonality(newItem.BaseItem.YearMin, personalityRarity);
      }
      
      if(generatedPersonality != null)
      {
        newItem.Personality = generatedPersonality;
      }
    }
  }

  public static void AddSpecialFeature(Item item, int forgerLevel)
  {
    // An item that already has both features is left unchanged and logged.
    if(item == null || (item.HasContext && item.HasPersonality))
    {
      Debug.LogError("Skipping addSpecialFeature because item is null or already has two features!");
      return;
    }

    // Select between CONTEXT and PERSONALITY
    bool selectedContextFeature = false;

    // If personality already exists, only context is available
    if (item.HasPersonality)
    {
      selectedContextFeature = true;
    }
    // if item doesn't have context, it's a coin flip
    else if(!item.HasContext && Utils.CoinToss())
    {
      selectedContextFeature = true;
    }
    
    //Select rarity level based on employee
    List<float> distribution = new List<float>();
    // Weights are relative, not percentages: level 1 is 4:3:1, so common has 4/8 = 50%; level 3 is
    // 1:3:4, favoring rare at 50%. Levels outside 1 to 3 throw.
    if(forgerLevel == 1)
    {
      distribution.Add(4.0f); //probability of common
      distribution.Add(3.0f); //probability of uncommon
      distribution.Add(1.0f); //probability of rare
    }
    else if(forgerLevel == 2)
    {
      distribution.Add(2.0f); //probability of common
      distribution.Add(4.0f); //probability of uncommon
      distribution.Add(2.0f); //probability of rare
    }
    else if(forgerLevel == 3)
    {
      distribution.Add(1.0f); //probability of common
      distribution.Add(3.0f); //probability of uncommon
      distribution.Add(4.0f); //probability of rare
    }
    else
    {
      throw new UnityException("AddSpecialFeature - Unknown employeeLevel " + forgerLevel);
    }

    // The chosen index is cast straight to Rarity, so the weights rely on Rarity's first three
    // values following the order in the comments above.
    Rarity newRarity = (Rarity)RandomFromDistribution.RandomChoiceFollowingDistribution(distribution);

    if(selectedContextFeature)
    {
      // The item is already dated, so the new context must cover exactly its ProductionYear, and a
      // personality must start by that year; no match leaves the item unchanged.
      ItemContext generatedContext = GenerateContext(item.ProductionYear, item.ProductionYear, newRarity);
      if(generatedContext != null)
      {
        item.Context = generatedContext;
      }
    }
    // Search personality
    else
    {
      ItemPersonality generatedPersonality = GeneratePersonality(item.ProductionYear, newRarity);
      if(generatedPersonality != null)
      {
        item.Personality = generatedPersonality;
      }
    }
  }

  private static bool CheckGeneratedFake(Rarity rarity, float activeEncounterEffectFakeModifier)
  {
    // The modifier scales the rarity's base fake chance proportionally: a base of 0.1 with a
    // modifier of 0.5 becomes 0.15, and -1 brings it to 0.
    float fakeProbabilityRange = RarityMethods.GetFakeProbabilityRange(rarity);
    if(activeEncounterEffectFakeModifier != 0)
    {
      fakeProbabilityRange += fakeProbabilityRange * activeEncounterEffectFakeModifier;
    }
    return Utils.ProbabilityCheck(fakeProbabilityRange);
  }

  public static Item GenerateNewAuctionItem(FameLevel fameLevel, AuctionType auctionType)
  {
    // Auction items take their minimum rarity from the auction type and are never fake; condition
    // and features are still rolled.
    return GenerateItemOfMinRarity(fameLevel, 0, AuctionTypeMethods.GetMinimumItemRarity(auctionType), null, false);
  }
}
