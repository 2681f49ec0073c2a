/*
 * Builds randomized shop and auction customers and works out the price each one names for an item.
 * GenerateNewCustomer rolls the type and then the greed, competence, impatience and collector
 * traits. An Assign method then attaches an item and calls AssignEstimatedPriceOnCustomer, which
 * feeds those traits into CalculateEstimatedPrice, so the traits must exist before any price is
 * computed. Greed and competence share the -3 to 3 range set by the skill constants, and the
 * per-competence tables throw outside it.
 */
using System.Collections.Generic;
using UnityEngine;

public static class CustomerGeneratorService
{
    /// <summary>
    /// Each 15-entry table is read through a seven-entry window chosen by fame level in
    /// GenerateGreedScore, one weight per greed score from -3 to 3. Lower fame reads the later
    /// entries, so the order of the entries decides how greed shifts with fame.
    /// </summary>
    private static readonly int[] GREED_CUSTOMER_WEIGHTS_ARRAY_DIFFICULTY_EASY = new int[]    //The weights represent numbers of Customers with "index - max greed score" greed 
    {                                                                                           //e.g. There are 5 Customer at Shop Level 1 with -7 greed
        5,7,9,10,12,15,15,16,16,14,11,7,4,1,0                                                   // [-7] = 5
    };

    private static readonly int[] GREED_CUSTOMER_WEIGHTS_ARRAY_DIFFICULTY_NORMAL = new int[]    //The weights represent numbers of Customers with "index - max greed score" greed 
    {                                                                                           //e.g. There are 5 Customer at Shop Level 1 with -7 greed
        2,3,6,9,12,15,18,21,18,15,12,9,6,3,3                                                    // [-7] = 2
    }; 

    private static readonly int[] GREED_CUSTOMER_WEIGHTS_ARRAY_DIFFICULTY_HARD = new int[]      //The weights represent numbers of Customers with "index - max greed score" greed 
    {                                                                                           //e.g. There are 5 Customer at Shop Level 1 with -7 greed
        0,2,4,6,10,13,16,16,16,12,12,9,7,6,5                                                    // [-7] = 0
    };

    /// <summary>
    /// Collectors add 10% to the drawn estimate, summed with the difficulty modifier before
    /// encounter effects and the fake discount.
    /// </summary>
    private const float COLLECTOR_MODIFIER = 0.1f;

    /// <summary>
    /// Caps the buyer chance, so at least one roll in ten goes on to the pawner/seller split
    /// however sellable the shop's stock is.
    /// </summary>
    private const float MAXIMUM_BUYER_PROBABILITY = 0.9f;
    /// <summary>
    /// Rolled only after the buyer check fails, so the overall pawner chance is 0.1 times the
    /// non-buyer chance: a 0.6 buyer chance gives pawners 0.04 and sellers 0.36.
    /// </summary>
    private const float PAWNER_PROBABILITY = 0.1f;
    //The leftover probability is for sellers

    private const float ESTIMATED_PRICE_GREED_MODIFIER = 0.1f;

    /// <summary>
    /// Bounds for both competence and greed. The deviation and confidence tables below cover
    /// exactly -3 to 3 and throw otherwise, so widening these needs matching cases there.
    /// </summary>
    private const int MAXIMUM_NPC_SKILL_VALUE = 3;
    private const int MINIMUM_NPC_SKILL_VALUE = -3;

    /// <summary>
    /// Used twice: it cuts a pawner's reference price before the deviation window, and it cuts a
    /// seller's or pawner's final estimate when the item is identified as fake, so the two compound
    /// for a fake pawned item.
    /// </summary>
    private const float IDENTIFY_FAKE_DISCOUNT = 0.6f;

    private const float IMPATIENT_LEVEL_MODIFIER = 0.07f;

    private const int NUMBER_OF_BUYER_CUSTOMERS_TO_GENERATE_FOR_AUCTIONSELL = 3;

    private const float BASE_QUEUE_PERCENTAGE = 0.5f;
    private const float MAXIMUM_QUEUE_BONUS_PER_ITEM_RARITY = 0.4f;
    private const float PAWNER_PRICE_MODIFIER = -0.4f;

    /// <summary>
    /// Rolls the traits in a fixed order. A null shop marks an auction NPC, but the shop is still
    /// read for its sellable ratio whenever no type is forced, so callers without a shop must pass
    /// forcedCustomerType.
    /// </summary>
    public static Customer GenerateNewCustomer(FameLevel fameLevel, DifficultyLevel difficultyLevel, 
                                               Shop shop, int playerInsight, bool isAuction,
                                               CustomerType? forcedCustomerType = null)
    {
        Customer customer = new Customer();

        // Generality must be set before AssignVisualDetails, which reads its Gender.
        customer.Generality = DatabaseManager.Instance.DataService.GetRandomGenerality(null);

        if (forcedCustomerType == null) customer.Type = GenerateCustomerType(shop.GetRatioOfSellableItems());
        else customer.Type = (CustomerType)forcedCustomerType;

        customer.Greed = GenerateGreedScore(fameLevel, difficultyLevel);
        customer.Competence = GenerateCompetenceScore();

        //if shop == null it is an auction NPC
        float bouncerModifier = 0;
        if (shop != null) bouncerModifier = shop.GetImpatientModifierByBouncer();
        customer.Impatient = GenerateImpatientTrait(fameLevel, difficultyLevel, bouncerModifier);

        customer.Collector = GenerateCollectorTrait();

        // Which of the customer's skills the player sees depends only on playerInsight; auction
        // paths pass 0.
        customer.VisibleSkillList = CustomerSkillMethods.GetVisibleCustomerSkillsByInsight(playerInsight);

        // Auction customers get no body, dress, face, hair or skin values here.
        if (!isAuction) AssignVisualDetails(customer);

        return customer;
    }

    /// <summary>
    /// A wrong customer type or a shop with nothing sellable logs an error and returns, leaving the
    /// customer with no item and no estimated price.
    /// </summary>
    public static void AssignNewItemForBuyerCustomer(Customer customer, DifficultyLevel difficultyLevel, 
                                                     Shop shop, float activeEncounterEffectItemPriceModifier)
    {
        if (customer.Type != CustomerType.BUYER)
        {
            Debug.LogError($"GenerateNewItemForBuyerCustomer called for a {customer.Type.ToString()} customer!");
            return;
        }

        // Buyers ask for an item the shop already holds, unlike sellers and pawners, who bring a
        // newly built one.
        InventoryItem sellableItem = shop.GetRandomSellableItem(true);
        if (sellableItem == null)
        {
            Debug.LogError("GenerateNewItemForBuyerCustomer for an empty sellableItemList");
            return;
        }

        customer.InventoryItem = sellableItem;

        AssignEstimatedPriceOnCustomer(customer, difficultyLevel, activeEncounterEffectItemPriceModifier);
    }

    /// <summary>
    /// The fake modifier only affects a newly generated item, so it has no effect when forcedItem
    /// is given. The estimate then reads the new InventoryItem's IdentifiedAsFake flag.
    /// </summary>
    public static void AssignNewItemForSellerAndPawnerCustomer(Customer customer, FameLevel fameLevel, DifficultyLevel difficultyLevel,
                                                               int playerCompetence, int playerInsight, bool isAuction,
                                                               float activeEncounterEffectItemPriceModifier, float activeEncounterEffectFakeModifier,
                                                               Item forcedItem = null)
    {
        if (customer.Type != CustomerType.SELLER && customer.Type != CustomerType.PAWNER)
        {
            Debug.LogError($"GenerateNewItemForSellerCustomer called for a {customer.Type.ToString()} customer!");
            return;
        }

        customer.InventoryItem = new InventoryItem(forcedItem != null ? forcedItem : ItemGeneratorService.GenerateNewItem(fameLevel, activeEncounterEffectFakeModifier), 
                                                   playerCompetence, playerInsight, isAuction, false, false);

        AssignEstimatedPriceOnCustomer(customer, difficultyLevel, activeEncounterEffectItemPriceModifier);
    }

    /// <summary>
    /// Must run after the item is attached. Logs and leaves EstimatedPrice untouched when the
    /// customer, its item or the Item is missing.
    /// </summary>
    public static void AssignEstimatedPriceOnCustomer(Customer customer, DifficultyLevel difficultyLevel, float activeEncounterEffectItemPriceModifier)
    {
        if (customer == null || !customer.HasInventoryItem || customer.InventoryItem.Item == null)
        {
            Debug.LogError("AssignEstimatedPriceOnCustomer cannot work without Customer, InventoryItem and Item!");
            return;
        }

        customer.EstimatedPrice = CalculateEstimatedPrice(customer.Type, difficultyLevel, customer.InventoryItem.Item.FinalPrice,
                                                          customer.Greed, customer.Competence, customer.Collector, 
                                                          activeEncounterEffectItemPriceModifier, customer.InventoryItem.IdentifiedAsFake);
    }

    /// <summary>
    /// The dress is chosen after the body because its lookup takes the chosen BodyId.
    /// </summary>
    private static void AssignVisualDetails(Customer customer)
    {
        customer.BodyId = AssetBundleManager.GetRandomCustomerBodyId(customer.Generality.Gender);
        customer.DressId = AssetBundleManager.GetRandomCustomerDressId(customer.Generality.Gender, customer.BodyId);
        customer.FaceId = AssetBundleManager.GetRandomCustomerFaceId(customer.Generality.Gender);
        customer.HairId = AssetBundleManager.GetRandomCustomerHairId(customer.Generality.Gender);
        customer.SkinColor = SkinColorMethods.GetRandomSkinColor();
    }

    private static int GenerateCompetenceScore()
    {
        // The integer Range excludes its upper bound, hence the +1: each value from -3 to 3 can
        // come up.
        return UnityEngine.Random.Range(MINIMUM_NPC_SKILL_VALUE, MAXIMUM_NPC_SKILL_VALUE + 1);
    }

    private static int GenerateGreedScore(FameLevel fameLevel, DifficultyLevel difficultyLevel)
    {
        //Get the relative difficultLevel weights array from which to generate the greed score
        int[] greedCustomerWeightsArray;
        switch (difficultyLevel)
        {
            case DifficultyLevel.EASY:
                greedCustomerWeightsArray = GREED_CUSTOMER_WEIGHTS_ARRAY_DIFFICULTY_EASY;
                break;

            case DifficultyLevel.NORMAL:
                greedCustomerWeightsArray = GREED_CUSTOMER_WEIGHTS_ARRAY_DIFFICULTY_NORMAL;
                break;

            case DifficultyLevel.HARD:
                greedCustomerWeightsArray = GREED_CUSTOMER_WEIGHTS_ARRAY_DIFFICULTY_HARD;
                break;

            default:
                Debug.LogError($"GenerateGreedScore for an unknonwn DifficultyLevel {difficultyLevel.ToString()}");
                greedCustomerWeightsArray = GREED_CUSTOMER_WEIGHTS_ARRAY_DIFFICULTY_NORMAL;
                break;
        }

        //Identify the interval of indexes for the relative fameLevel
        int relativeMinWeightIndex = 8 - ((int)fameLevel - 1);
       
        //Initialize the greedScoreWeightsArray to use
        List<float> greedScoreWeightsList = new List<float>();
        // Collects one weight per greed score from -3 to 3, so the chosen position is shifted back
        // by MINIMUM_NPC_SKILL_VALUE on return.
        for (int i = MINIMUM_NPC_SKILL_VALUE; i <= MAXIMUM_NPC_SKILL_VALUE; i++)
        {
            // The window starts at 8 - (fame - 1), so (int)fameLevel must be 1 to 9 to stay inside
            // the table. For example, EASY at fame 1 reads entries 8 to 14 (16,14,11,7,4,1,0), so
            // greed 3 gets weight 0, while fame 9 reads entries 0 to 6.
            int weightNumber = greedCustomerWeightsArray[relativeMinWeightIndex + i + Mathf.Abs(MINIMUM_NPC_SKILL_VALUE)];
            greedScoreWeightsList.Add(weightNumber);
        }

        //Calculate the customer greed score using the weights
        return MINIMUM_NPC_SKILL_VALUE + RandomFromDistribution.RandomChoiceFollowingDistribution(greedScoreWeightsList);
    }

    /// <summary>
    /// The chance is the difficulty's base plus 0.07 per fame level above 1 plus the bouncer
    /// modifier; fame 5 with no bouncer adds 0.28.
    /// </summary>
    private static bool GenerateImpatientTrait(FameLevel fameLevel, DifficultyLevel difficultyLevel, float bouncerModifier)
    {
        return Utils.ProbabilityCheck(DifficultyLevelMethods.GetBaseImpatientProbability(difficultyLevel) 
                                      + (((int)fameLevel - 1) * IMPATIENT_LEVEL_MODIFIER)
                                      + bouncerModifier);
    }

    private static bool GenerateCollectorTrait()
    {
        return Utils.CoinToss();
    }

    /// <summary>
    /// A ratio of 0.8 with a +0.2 jitter gives 1.0, which is capped to 0.9.
    /// </summary>
    private static CustomerType GenerateCustomerType(float ratioOfSellableItemsInInventory)
    {
        // An empty sellable ratio skips the jitter, so the buyer check runs at 0 rather than at up
        // to 0.2.
        if (ratioOfSellableItemsInInventory != 0)
        {
            //Integer from -4 to 4, multiplied by 0.05 > to a maximum of 0.2
            float randomRatioModifier = 0.05f * UnityEngine.Random.Range(-4, 5);
            ratioOfSellableItemsInInventory += randomRatioModifier;
        }

        if (Utils.ProbabilityCheck(Mathf.Min(ratioOfSellableItemsInInventory, MAXIMUM_BUYER_PROBABILITY)))
        {
            return CustomerType.BUYER;
        }
        else
        {
            if (Utils.ProbabilityCheck(PAWNER_PROBABILITY))
            {
                return CustomerType.PAWNER;
            }
            else
            {
                return CustomerType.SELLER;
            }
        }
    }

    /// <summary>
    /// Greed shifts a competence-based window around the final price, a normal draw picks a point
    /// in it, and then the collector/difficulty, encounter and fake modifiers apply in that order
    /// before rounding. Take a SELLER with price 1000, greed 2 and competence 0: the window is 1050
    /// to 1350. A collector's draw of 1200 with a zero difficulty modifier becomes 1320, and an
    /// encounter modifier of 0.2 then makes it 1584.
    /// </summary>
    public static long CalculateEstimatedPrice(CustomerType customerType, DifficultyLevel difficultyLevel, long itemFinalPrice, 
                                               int greed, int competence, bool collector, 
                                               float activeEncounterEffectItemPriceModifier, bool identifiedAsFake)
    {
        //PAWNER -> lower the max price
        if (customerType == CustomerType.PAWNER) itemFinalPrice = Utils.GetPriceRoundedByIncrement(Utils.RoundToLong(itemFinalPrice * IDENTIFY_FAKE_DISCOUNT), true);

        //Calculate the greedPriceModifier, that will be added to the deviation range
        float greedPriceModifier = CalculateGreedPriceModifier(customerType, greed);

        //Calculate minEstimation
        long minEstimation = Utils.RoundToLong((itemFinalPrice) * (GetCustomerEstimatedPriceMinDeviation(competence) + greedPriceModifier));

        //Calculate maxEstimation
        long maxEstimation = Utils.RoundToLong((itemFinalPrice) * (GetCustomerEstimatedPriceMaxDeviation(competence) + greedPriceModifier));

        //Get the confidence level from the competence
        RandomFromDistribution.ConfidenceLevel_e confidenceLevel = GetConfidenceLevelFromCompetence(competence);

        //Generate random baseEstimatedPrice from the range [minEstimation, maxEstimation] using the Normal Distribution
        long baseEstimatedPrice = Utils.RoundToLong(RandomFromDistribution.RandomRangeNormalDistribution(minEstimation, maxEstimation, confidenceLevel));

        //Calculate modifiers from Difficulty and Collector modifiers
        float difficultyPriceModifier = CalculateDifficultyPriceModifier(customerType, difficultyLevel);
        // Collector and difficulty shifts are summed and applied once to the draw, while the
        // encounter modifier below compounds on the already shifted value.
        float collectorModifier = CalculateCollectorPriceModifier(collector);

        //Add the computed modifiers to the baseEstimatedPrice
        baseEstimatedPrice += Utils.RoundToLong(baseEstimatedPrice * (collectorModifier + difficultyPriceModifier));

        //Add possible modifiers from active encounters
        if (activeEncounterEffectItemPriceModifier != 0) baseEstimatedPrice += Utils.RoundToLong(baseEstimatedPrice * activeEncounterEffectItemPriceModifier);

        //PAWNER or SELLER -> FAKE lowers the price
        if (((customerType == CustomerType.PAWNER) || (customerType == CustomerType.SELLER)) && identifiedAsFake) baseEstimatedPrice = Utils.RoundToLong(baseEstimatedPrice * IDENTIFY_FAKE_DISCOUNT);

        //Round to the price minimum increment
        long priceRoundedByMinimumIncrement = Utils.GetPriceRoundedByIncrement(baseEstimatedPrice, true);

        return priceRoundedByMinimumIncrement;
    }

    /// <summary>
    /// Greed moves the whole window by 0.1 per point. At competence 0, a greed-2 buyer's window
    /// drops from 0.85–1.15 to 0.65–0.95 of the price, while a greed-2 seller's or pawner's window
    /// rises by 0.2. Other types log and get the unflipped shift.
    /// </summary>
    private static float CalculateGreedPriceModifier(CustomerType customerType, int greed)
    {
        float greedPriceModifier = greed * ESTIMATED_PRICE_GREED_MODIFIER;

        switch (customerType)
        {
            case CustomerType.BUYER:
                //BUYER -> If the Customer is greedy, he'll buy the item spending less
                greedPriceModifier *= -1;
                break;

            case CustomerType.SELLER:
                //SELLER -> If the Customer is greedy, he'll want to sell the item for more
                break;

            // Pawners take the same upward shift as sellers, applied to their already reduced
            // reference price.
            case CustomerType.PAWNER:
                break;

            default:
                Debug.LogError($"CalculateGreedPriceModifier does not know how to apply priceModifier for customerType {customerType.ToString()}");
                break;
        }

        return greedPriceModifier;
    }

    /// <summary>
    /// Difficulty moves buyers one way and sellers and pawners the opposite way by the same amount;
    /// other types, such as ENCOUNTER, get 0.
    /// </summary>
    private static float CalculateDifficultyPriceModifier(CustomerType customerType, DifficultyLevel difficultyLevel)
    {
        switch (customerType)
        {
            case CustomerType.BUYER:
                return DifficultyLevelMethods.GetPriceModifier(difficultyLevel);

            case CustomerType.SELLER:
            case CustomerType.PAWNER:
                return DifficultyLevelMethods.GetPriceModifier(difficultyLevel) * -1;

            default:
                Debug.LogError($"CalculateDifficultyPriceModifier does not know how to calculate priceModifier for customerType {customerType.ToString()}");
                return 0;
        }
    }

    private static float CalculateCollectorPriceModifier(bool collector)
    {
        if (!collector) return 0;

        return COLLECTOR_MODIFIER;
    }

    /// <summary>
    /// Together with the max table, the window narrows from 0.75–1.25 of the price at competence -3
    /// to 0.98–1.02 at 3, mirrored around 1.0 at every step.
    /// </summary>
    private static float GetCustomerEstimatedPriceMinDeviation(int competence)
    {
        switch (competence)
        {
            case -3:
                return 0.75f;

            case -2:
                return 0.78f;

            case -1:
                return 0.81f;

            case 0:
                return 0.85f;

            case 1:
                return 0.89f;

            case 2:
                return 0.93f;

            case 3:
                return 0.98f;

            default:
                throw new System.NotSupportedException($"Unknown min deviation for Customer competence {competence.ToString()}");
        }
    }

    private static float GetCustomerEstimatedPriceMaxDeviation(int competence)
    {
        switch (competence)
        {
            case -3:
                return 1.25f;

            case -2:
                return 1.22f;

            case -1:
                return 1.19f;

            case 0:
                return 1.15f;

            case 1:
                return 1.11f;

            case 2:
                return 1.07f;

            case 3:
                return 1.02f;

            default:
                throw new System.NotSupportedException($"Unknown max deviation for Customer competence {competence.ToString()}");
        }
    }

    /// <summary>
    /// Higher competence maps to a higher confidence level for the normal draw between the window
    /// bounds.
    /// </summary>
    private static RandomFromDistribution.ConfidenceLevel_e GetConfidenceLevelFromCompetence(int competence)
    {
        switch (competence)
        {
            case -3:
                return RandomFromDistribution.ConfidenceLevel_e._80;

            case -2:
                return RandomFromDistribution.ConfidenceLevel_e._90;

            case -1:
                return RandomFromDistribution.ConfidenceLevel_e._95;

            case 0:
                return RandomFromDistribution.ConfidenceLevel_e._98;

            case 1:
                return RandomFromDistribution.ConfidenceLevel_e._99;

            case 2:
                return RandomFromDistribution.ConfidenceLevel_e._998;

            case 3:
                return RandomFromDistribution.ConfidenceLevel_e._999;

            default:
                throw new System.NotSupportedException($"Unknown confidence level for competence {competence.ToString()}");
        }
    }

    /// <summary>
    /// Both bounds end up between 1 and maxQueueSize. Overflow of the upper bound is moved onto the
    /// lower bound, so strong bonuses raise the floor instead of being lost.
    /// </summary>
    public static int GenerateCustomersQueueLength(int maxQueueSize, List<InventoryItem> inventoryList, int luck, float advertiserModifier, float activeEncounterEffectQueueModifier)
    {
        float queuePercentage = BASE_QUEUE_PERCENTAGE;

        queuePercentage += GetCustomerBonusByRarity(inventoryList);

        queuePercentage += PlayerSkillMethods.GetCustomerBonusByLuck(luck);

        queuePercentage += advertiserModifier;

        int minAbsoluteQueueSize = 1;
        // A maxQueueSize of 10 with the 0.5 base and a 0.2 rarity bonus gives ceil(10 * 0.7) = 7,
        // so the lengths run from 1 to 7.
        int maxAbsoluteQueueSize = Mathf.CeilToInt(maxQueueSize * queuePercentage);

        if (activeEncounterEffectQueueModifier != 0) maxAbsoluteQueueSize += Mathf.RoundToInt(maxAbsoluteQueueSize * activeEncounterEffectQueueModifier);

        // Held at 1 when negative bonuses or encounter effects push the bound to 0 or below, so
        // the roll range is never empty.
        if (maxAbsoluteQueueSize < 1) maxAbsoluteQueueSize = 1;
        else if (maxAbsoluteQueueSize > maxQueueSize)
        {
            // With maxQueueSize 10, a bound of 13 gives excess 3 and lengths 4 to 10. A bound of
            // 25 pushes the floor to 16, which is clamped to 10, fixing the length at 10.
            int excessQueueSize = maxAbsoluteQueueSize - maxQueueSize;
            
            maxAbsoluteQueueSize = maxQueueSize;
            minAbsoluteQueueSize += excessQueueSize;

            if (minAbsoluteQueueSize > maxAbsoluteQueueSize)
            {
                minAbsoluteQueueSize = maxAbsoluteQueueSize;
            }
        }

        return Random.Range(minAbsoluteQueueSize, maxAbsoluteQueueSize + 1);
    }

    /// <summary>
    /// COMMON and UNCOMMON add nothing. Summing stops at the first item that brings the total to
    /// 0.4, so later items are not examined, even ones whose rarity would throw. An empty list
    /// gives 0.
    /// </summary>
    private static float GetCustomerBonusByRarity(List<InventoryItem> inventoryList)
    {
        //CAN EXCEED THE MAXIMUM SET FOR MAXIMUM_QUEUE_BONUS_PER_ITEM_RARITY
        //Then the check returns the max value

        float rarityBonus = 0f;

        foreach (InventoryItem inventoryItem in inventoryList)
        {
            Rarity itemFinalRarity = inventoryItem.Item.FinalRarity;
            switch (itemFinalRarity)
            {
                case Rarity.RARE:
                    rarityBonus += 0.05f;
                    break;

                case Rarity.EPIC:
                    rarityBonus += 0.1f;
                    break;

                case Rarity.LEGENDARY:
                    rarityBonus += 0.15f;
                    break;

                case Rarity.MYTHIC:
                    rarityBonus += 0.2f;
                    break;

                case Rarity.COMMON:
                    break;

                case Rarity.UNCOMMON:
                    break;

                default:
                    throw new UnityException($"Customer bonus unknown for rarity {inventoryItem.Item.FinalRarity.ToString()}");
            }

            if (rarityBonus >= MAXIMUM_QUEUE_BONUS_PER_ITEM_RARITY) return MAXIMUM_QUEUE_BONUS_PER_ITEM_RARITY;
        }

        return rarityBonus;
    }

    /// <summary>
    /// Only the type and the encounter are set; traits, item and price stay unset.
    /// </summary>
    public static Customer GenerateNewEncounterCustomer(Encounter encounter)
    {
        return new Customer()
        {
            Type = CustomerType.ENCOUNTER,
            Encounter = encounter
        };
    }

    /// <summary>
    /// Each auction gets its own newly generated item of auctionType and a forced seller; insight
    /// is passed as 0. A zero or negative auctionsNumber returns an empty list.
    /// </summary>
    public static List<Customer> GenerateAuctionSellerCustomers(int auctionsNumber, AuctionType auctionType,
                                                                FameLevel fameLevel, DifficultyLevel difficultyLevel, Shop shop, 
                                                                int playerCompetence, 
                                                                float activeEncounterEffectItemPriceModifier)
    {
        List<Customer> customerList = new List<Customer>();
        for (int i = 0; i < auctionsNumber; i++)
        {
            Item item = ItemGeneratorService.GenerateNewAuctionItem(fameLevel, auctionType);

            Customer customer = GenerateNewCustomer(fameLevel, difficultyLevel, shop, 0, true, CustomerType.SELLER);
            AssignNewItemForSellerAndPawnerCustomer(customer, fameLevel, difficultyLevel, playerCompetence, 0, true, activeEncounterEffectItemPriceModifier, 0, item);

            customerList.Add(customer);
        }

        return customerList;
    }

    /// <summary>
    /// All three buyers share the same inventoryItem, so only their rolled traits and random draws
    /// differ, and the highest estimate wins.
    /// </summary>
    public static Customer GenerateAuctionBuyerCustomer(InventoryItem inventoryItem, 
                                                        FameLevel fameLevel, DifficultyLevel difficultyLevel, Shop shop, 
                                                        float activeEncounterEffectItemPriceModifier)
    {
        List<Customer> customerList = new List<Customer>();
        for (int i = 0; i < NUMBER_OF_BUYER_CUSTOMERS_TO_GENERATE_FOR_AUCTIONSELL; i++)
        {
            Customer customer = GenerateNewCustomer(fameLevel, difficultyLevel, shop, 0, true, CustomerType.BUYER);

            customer.InventoryItem = inventoryItem;

            AssignEstimatedPriceOnCustomer(customer, difficultyLevel, activeEncounterEffectItemPriceModifier);

            customerList.Add(customer);
        }

        return GetBestAuctionSellCustomer(customerList);
    }

    private static Customer GetBestAuctionSellCustomer(List<Customer> customersList)
    {
        Customer bestAuctionSellCustomer = null;

        foreach (Customer customer in customersList)
        {
            // Strict > keeps the earliest customer on ties; an empty list returns null.
            if (bestAuctionSellCustomer == null || customer.EstimatedPrice > bestAuctionSellCustomer.EstimatedPrice)
            {
                bestAuctionSellCustomer = customer;
            }
        }

        return bestAuctionSellCustomer;
    }
}
