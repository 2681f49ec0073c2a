/*
 * Models one haggling session between the player and a customer who buys, sells or pawns an item.
 * The constructor fixes a threshold price from the customer's estimated price, the difficulty and
 * the player's charisma, and by chance lets the customer open with the estimate. Each player offer
 * goes through CounterOffer. It ends as a deal, as a refusal when a fake is spotted or the
 * customer walks away, or as a new customer offer that moves toward the player. What counts as
 * better for the customer flips between buyers and sellers, and IsThisOfferBetterForCustomer holds
 * that rule.
 */
using UnityEngine;

public class Trade {

	private const float CUSTOMER_STARTS_WITH_OFFER_BASE_PROBABILITY = 0.5f;
	private const float CUSTOMER_STARTS_WITH_OFFER_IMPATIENT_MODIFIER = 0.2f;
	private const float LAST_CALL_INCREMENTAL_PROBABILITY = 0.3f;
	private const float LAST_CALL_IMPATIENT_PROBABILITY = 0.2f;
	private const int LAST_CALL_PATIENT_TURNS = 1;
	private const float BAD_COUNTER_OFFER_GREED_MODIFIER = -0.01f;
	private const float BAD_COUNTER_OFFER_DISCOUNT_PERCENTAGE = 0.05f;
	private const float COUNTER_OFFER_GREED_MODIFIER = -0.1f;
	private const float COUNTER_OFFER_BASE_MODIFIER = 0.6f;
	private const float IDENTIFY_FAKE_NPC_PROBABILITY = 0.8f;
	private const float IDENTIFY_FAKE_NPC_COMPETENCE_MODIFIER = 0.1f;
	private const float IDENTIFY_FAKE_EXPERT_SELLING_HINT_MODIFIER = 0.1f;

	private readonly Customer customer;
	private bool deal = false;
	private bool noDeal = false;
	private bool identifiedAsFake = false;
	private bool lastCall = false;
	private bool wtfAreUKiddingMe = false;
	/// <summary>
	/// -1 means the customer has not named a price yet.
	/// </summary>
	private SafeLong customerOffer = new SafeLong(-1);
	private long playerOffer = -1;
	private int offerCount = 0;
	private readonly DifficultyLevel difficultyLevel;
	private readonly int playerCharisma;
	/// <summary>
	/// The furthest price from the estimate that the customer can still accept by chance: below the
	/// estimate for sellers and pawners, above it for buyers.
	/// </summary>
	private readonly long thresholdPrice;

	public Customer Customer => customer;
	public bool Deal { get => deal; set => deal = value; }
	public bool NoDeal { get => noDeal; set => noDeal = value; }
	public bool IdentifiedAsFake { get => identifiedAsFake; set => identifiedAsFake = value; }
	public bool LastCall { get => lastCall; set => lastCall = value; }
	public bool WtfAreUKiddingMe { get => wtfAreUKiddingMe; set => wtfAreUKiddingMe = value; }
	public long CustomerOffer { get => customerOffer.Value; set => customerOffer = new SafeLong(value); }
	public long PlayerOffer { get => playerOffer; set => playerOffer = value; }
	public int OfferCount { get => offerCount; set => offerCount = value; }

	public Trade(Customer customer, int playerCharisma, DifficultyLevel difficultyLevel) {
		this.customer = customer;
		this.difficultyLevel = difficultyLevel;
		this.playerCharisma = playerCharisma;
		this.thresholdPrice = CalculateThresholdPrice(this.customer, this.difficultyLevel, this.playerCharisma);

		if (this.customer.Type != CustomerType.BUYER && this.customer.Type != CustomerType.SELLER && this.customer.Type != CustomerType.PAWNER) {
			string errorText = "Customer is neither seller nor buyer nor pawner";
			Debug.LogError(errorText);
			throw new UnityException(errorText);
		}

		if (CheckIfCustomerStartsWithOffer(this.customer.Impatient, this.customer.InventoryItem.IsPriceEstimated, this.difficultyLevel)) {
			customerOffer = new SafeLong(this.customer.EstimatedPrice);
		}
	}

	public void CounterOffer(long counterOffer) {
		// Once a last call or a refusal is set, later counter offers only log an error and change
		// nothing.
		if (noDeal || lastCall) {
			Debug.LogError("Trade is not updatable");
			return;
		}
		playerOffer = counterOffer;
		offerCount++;
		// If the customer did not open, the estimate becomes the baseline before the offer is
		// judged.
		if (customerOffer.Value == -1) {
			customerOffer = new SafeLong(customer.EstimatedPrice);
		}
		// Only a buyer of a fake item can spot it, and every counter offer gives a new chance to
		// do so.
		if (customer.Type == CustomerType.BUYER && customer.InventoryItem.Item.Fake && CheckIdentifiedAsFake()) {
			NoDeal = true;
			identifiedAsFake = true;
		} else if (EvaluateCounterOffer()) {
			Deal = true;
			customerOffer = new SafeLong(counterOffer);
		} else {
			// lastCall and wtfAreUKiddingMe must be set before CheckNoDeal and CalculateNewOffer,
			// which read them. The flag is set when the player's offer is worse for the customer
			// than the threshold.
			lastCall = CheckLastCall();
			wtfAreUKiddingMe = !IsThisOfferBetterForCustomer(customer.Type, thresholdPrice, playerOffer);
			if (CheckNoDeal()) {
				noDeal = true;
			} else {
				customerOffer = new SafeLong(CalculateNewOffer());
				// Rounding or a small gap can leave the new offer already as good for the player
				// as their counter, so the deal closes at the customer's new offer.
				if (IsThisOfferBetterForCustomer(customer.Type, customerOffer.Value, counterOffer)) {
					Deal = true;
				}
			}
		}
	}

	/// <summary>
	/// Base 0.5, plus 0.2 for an impatient customer gives 0.7, plus the difficulty's modifier when
	/// the player has no estimate.
	/// </summary>
	private static bool CheckIfCustomerStartsWithOffer(bool customerIsImpatient, bool playerHasEstimatedPrice, DifficultyLevel difficultyLevel) {
		float percentage = CUSTOMER_STARTS_WITH_OFFER_BASE_PROBABILITY;
		if (customerIsImpatient) {
			percentage += CUSTOMER_STARTS_WITH_OFFER_IMPATIENT_MODIFIER;
		}
		if (playerHasEstimatedPrice == false) {
			percentage += difficultyLevel.GetCustomerStartsWithOfferWhenNoEstimateModifier();
		}
		return Utils.ProbabilityCheck(percentage);
	}

	private bool EvaluateCounterOffer() {
		if (IsThisOfferBetterForCustomer(customer.Type, customerOffer.Value, playerOffer)) {
			return true;
		} else {
			// The chance grows linearly from the threshold to the customer's offer. A seller with
			// an estimate of 1000 and a threshold of 800 accepts 900 with chance
			// (900-800)/(1000-800) = 0.5, and a buyer with 1000 and 1200 accepts 1100 with the
			// same 0.5.
			return Utils.ProbabilityCheck((float)(playerOffer - thresholdPrice) / (customer.EstimatedPrice - thresholdPrice));
		}
	}

	private static float CalculateMaximumDiscountPercentage(DifficultyLevel difficultyLevel, int playerCharisma) {
		return difficultyLevel.GetBaseDiscountPercentage() + playerCharisma.GetPriceVariationPercentageModifier();
	}

	/// <summary>
	/// With a base discount of 0.2 and a charisma modifier of 0.05, the maximum is 0.25, so an
	/// estimate of 1000 gives a threshold of 750 for sellers and 1250 for buyers.
	/// </summary>
	private static long CalculateThresholdPrice(Customer customer, DifficultyLevel difficultyLevel, int playerCharisma) {
		float maximumDiscountPercentage = CalculateMaximumDiscountPercentage(difficultyLevel, playerCharisma);
		float percentage;
		switch (customer.Type) {
			case CustomerType.SELLER:
			case CustomerType.PAWNER:
				percentage = 1 - maximumDiscountPercentage;
				break;
			case CustomerType.BUYER:
				percentage = 1 + maximumDiscountPercentage;
				break;
			default:
				Debug.LogError("Trade - CalculateThresholdPrice - does not know how to work for customerType " + customer.Type.ToString());
				percentage = 1;
				break;
		}
		return Utils.RoundToLong(customer.EstimatedPrice * percentage);
	}

	/// <summary>
	/// Positive while the customer's offer is better for the customer than the player's. A seller
	/// asking 1000 against a player offer of 800 gives 200.
	/// </summary>
	private long CalculateDeltaOffer() {
		switch (customer.Type) {
			case CustomerType.SELLER:
			case CustomerType.PAWNER:
				return customerOffer.Value - playerOffer;
			case CustomerType.BUYER:
				return playerOffer - customerOffer.Value;
			default:
				Debug.LogError("CalculateDeltaOffer does not know how to work for customerType " + customer.Type.ToString());
				return 0;
		}
	}

	private bool CheckLastCall() {
		// A patient customer never makes a last call on the first offer.
		if (customer.Impatient == false && offerCount <= LAST_CALL_PATIENT_TURNS) {
			return false;
		}
		// A patient customer on the second offer with a charisma modifier of 0.05 gets 2 * (0.3 -
		// 0.05) = 0.5, and an impatient one adds 0.2.
		return Utils.ProbabilityCheck(
			(customer.Impatient ? LAST_CALL_IMPATIENT_PROBABILITY : 0)
			+ offerCount * (LAST_CALL_INCREMENTAL_PROBABILITY - playerCharisma.GetLastCallProbabilityModifier())
		);
	}

	private bool CheckNoDeal() {
		// The customer can only walk away on a last call: either by the difficulty's random chance
		// or because the offer was below the threshold.
		if (lastCall == false) {
			return false;
		} else if (Utils.ProbabilityCheck(difficultyLevel.GetNoDealFuckOffProbability())) {
			return true;
		} else {
			return wtfAreUKiddingMe;
		}
	}

	private long CalculateNewOffer() {
		long newCustomerOffer;
		if (wtfAreUKiddingMe) {
			// After an insulting offer the customer concedes 5% less 1% per greed point. A seller
			// with greed 2 asking 1000 moves to 1000 * (1 - 0.03) = 970.
			float customerBadOfferModifier = customer.Greed * BAD_COUNTER_OFFER_GREED_MODIFIER;
			float maximumDiscountPercentage = BAD_COUNTER_OFFER_DISCOUNT_PERCENTAGE + customerBadOfferModifier;
			int percentageModifier;
			switch (customer.Type) {
				case CustomerType.SELLER:
				case CustomerType.PAWNER:
					percentageModifier = -1;
					break;
				case CustomerType.BUYER:
					percentageModifier = 1;
					break;
				default:
					Debug.LogError("Trade - CalculateNewOffer does not know how to apply percentageModifier for customerType " + customer.Type.ToString());
					percentageModifier = 0;
					break;
			}
			newCustomerOffer = Utils.RoundToLong(customerOffer.Value * (1 + percentageModifier * maximumDiscountPercentage));
		} else {
			// The int overload of Random.Range excludes 16, so this is 0.00 to 0.15.
			float randomModifier = 0.01f * UnityEngine.Random.Range(0, 16);
			float playerSkillPriceVariationPercentageModifier = playerCharisma.GetCounterOfferModifier();
			float customerGreedyModifier = customer.Greed * COUNTER_OFFER_GREED_MODIFIER;
			// The customer concedes half the gap scaled by a factor. With a gap of 200, a random
			// 0.10, no charisma modifier and greed 1, the factor is 0.6 - 0.1 - 0.1 = 0.4, so a
			// seller at 1000 drops by 40 to 960 before rounding.
			long distanceFromOffer = Utils.RoundToLong(
				Utils.RoundToLong(CalculateDeltaOffer() * 0.5f)
				* (COUNTER_OFFER_BASE_MODIFIER - randomModifier + playerSkillPriceVariationPercentageModifier + customerGreedyModifier)
			);
			switch (customer.Type) {
				case CustomerType.SELLER:
				case CustomerType.PAWNER:
					distanceFromOffer = -1 * distanceFromOffer;
					break;
				case CustomerType.BUYER:
					break;
				default:
					Debug.LogError("Trade - CalculateNewOffer does not know how to apply distanceFromOffer for customerType " + customer.Type.ToString());
					break;
			}
			newCustomerOffer = customerOffer.Value + distanceFromOffer;
		}
		newCustomerOffer = RoundCustomerOffer(customer.Type, newCustomerOffer);
		// Keeps the customer's offer from ever moving against the player, even when greed drives
		// the concession negative.
		if (IsThisOfferBetterForCustomer(customer.Type, customerOffer.Value, newCustomerOffer)) {
			newCustomerOffer = customerOffer.Value;
		}
		return newCustomerOffer;
	}

	private bool CheckIdentifiedAsFake() {
		// A competence of 2 gives 0.8 + 0.2 = 1.0, less the charisma modifier, less 0.1 if an
		// expert estimated the item.
		float probability = IDENTIFY_FAKE_NPC_PROBABILITY + customer.Competence * IDENTIFY_FAKE_NPC_COMPETENCE_MODIFIER;
		bool estimatedByExpert = customer.Type == CustomerType.BUYER && customer.InventoryItem.EstimatedByExpert;
		return Utils.ProbabilityCheck(probability - playerCharisma.GetFakeDiscoveryProbabilityModifier() - (estimatedByExpert ? IDENTIFY_FAKE_EXPERT_SELLING_HINT_MODIFIER : 0));
	}

	/// <summary>
	/// Equal prices count as better, so an offer that matches exactly is accepted. Unknown types
	/// always get false.
	/// </summary>
	private static bool IsThisOfferBetterForCustomer(CustomerType customerType, long customerCheckingPrice, long receivedOffer) {
		switch (customerType) {
			case CustomerType.SELLER:
			case CustomerType.PAWNER:
				return receivedOffer >= customerCheckingPrice;
			case CustomerType.BUYER:
				return receivedOffer <= customerCheckingPrice;
			default:
				Debug.LogError("Trade - IsThisOfferBetterForCustomer does not know what to do for customerType " + customerType.ToString());
				return false;
		}
	}

	private static long RoundCustomerOffer(CustomerType customerType, long offer) {
		switch (customerType) {
			case CustomerType.SELLER:
			case CustomerType.PAWNER:
				return Utils.GetPriceRoundedByIncrement(offer, true);
			case CustomerType.BUYER:
				return Utils.GetPriceRoundedByIncrement(offer, false);
			default:
				Debug.LogError("Trade - RoundCustomerOffer does not know what to do for customerType " + customerType.ToString());
				return Utils.GetPriceRoundedByIncrement(offer, true);
		}
	}

	public override string ToString() {
		return string.Format("[Trade: Customer={0}, Deal={1}, NoDeal={2}, IdentifiedAsFake={3}, LastCall={4}, WtfAreUKiddingMe={5}, CustomerOffer={6}, PlayerOffer={7}, OfferCount={8}, PlayerCharisma={9}, ThresholdPrice={10}]", customer.ToString(), deal, noDeal, identifiedAsFake, lastCall, wtfAreUKiddingMe, customerOffer, playerOffer, offerCount, playerCharisma, thresholdPrice);
	}
}
