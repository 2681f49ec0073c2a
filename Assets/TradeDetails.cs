/*
 * Fills the trade details board for a customer: the item description, the current offer line, and
 * stamps that are each shown or hidden from a flag on the item, the customer or lifetime stats.
 * The board sprite and, through each stamp's addon, the stamp sprites are taken from the current
 * shop's district.
 */
using Localization;
using UnityEngine;
using TMPro;
using UnityEngine.UI;

public class TradeDetails : MonoBehaviour
{
    [SerializeField]
    private TextMeshProUGUI itemDetails;
    [SerializeField]
    private TextMeshProUGUI currentOffer;
    [SerializeField]
    private Image haggleBoard;

    [SerializeField]
    private TradeDetailsAddonForStamp estimateStamp;
    [SerializeField]
    private TradeDetailsAddonForStamp fakeStamp;
    [SerializeField]
    private TradeDetailsAddonForStamp stolenStamp;
    [SerializeField]
    private TradeDetailsAddonForStamp pawnedStamp;
    [SerializeField]
    private TradeDetailsAddonForStamp newStamp;
    [SerializeField]
    private TradeDetailsAddonForStamp _replicaStamp;


    /// <summary>
    /// Stamps are toggled with SetActive, and a stamp that becomes active refreshes its sprite in
    /// TradeDetailsAddonForStamp.OnEnable. The board sprite itself is set separately by
    /// SetHaggleBoardSprite.
    /// </summary>
    public void Initialize(Customer customer, long currentOffer)
    {
        itemDetails.text = customer.InventoryItem.GetDescription(ItemDescriptionType.FULL_DETAILS_ONLY);
        UpdateCurrentOffer(currentOffer);

        estimateStamp.gameObject.SetActive(customer.InventoryItem.EstimatedByExpert);
        fakeStamp.gameObject.SetActive(customer.InventoryItem.IdentifiedAsFake);
        pawnedStamp.gameObject.SetActive(customer.Type == CustomerType.PAWNER);
        // The new stamp shows while the item's base item is not yet unlocked in lifetime stats.
        newStamp.gameObject.SetActive(!GameManager.Instance.LifetimeStats.IsBaseItemUnlocked(customer.InventoryItem.Item.BaseItem.Id));
        stolenStamp.gameObject.SetActive(customer.InventoryItem.Item.Stolen);

        _replicaStamp.gameObject.SetActive(customer.InventoryItem.Item.Replica);
    }

    public void SetHaggleBoardSprite()
    {
        haggleBoard.sprite = AssetBundleManager.Instance.GetHaggleBoardSprite(GameManager.Instance.Game.Shop.BaseShop.District);
    }

    private string GetCurrentOfferText(long currentOffer)
    {
        // Zero and above show as currency, and any negative offer shows the unknown value.
        if (currentOffer > -1)
            return TextService.GetLabelAndValue(LocalizationManager.Instance.GetTextByKey("now"), LocalizationManager.Instance.GetLocalizedStringForCurrency(currentOffer));
        return TextService.GetLabelAndValue(LocalizationManager.Instance.GetTextByKey("now"), TextService.UnkownValue());
    }

    public void UpdateCurrentOffer(long newCurrentOffer)
    {
        currentOffer.text = GetCurrentOfferText(newCurrentOffer);
    }
}
