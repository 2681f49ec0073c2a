/*
 * Lists the buy auctions on offer as doors, and routes the player into one of them or out of the
 * auction screen. Initialize generates seller Customers and PopulateScene shows one door per
 * Customer. JoinAuction records the Customer as completed and starts a fade; ExecuteAfterFade then
 * uses exitAuctionAfterFade to open that auction or leave. While the object is enabled, a
 * coroutine watches for the no-deal key and calls ExitButton.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class AuctionBuySelection : MonoBehaviour
{
    private List<Customer> auctionList = new List<Customer>();
    private List<Customer> completedAuctionList = new List<Customer>();

    [SerializeField] private Transform auctionDoorsGroup;

    private bool exitAuctionAfterFade;

    private Customer currentAuction;

    #region auction initialization
    public void Initialize(int itemsNumber)
    {

        // Both lists are reset so that no door from an earlier session shows as sold.
        auctionList = new List<Customer>();
        completedAuctionList = new List<Customer>();

        auctionList = CustomerGeneratorService.GenerateAuctionSellerCustomers(
            itemsNumber,
            AuctionType.BUY,
            GameManager.Instance.Game.FameLevel,
            GameManager.Instance.Game.Difficulty,
            GameManager.Instance.Game.Shop,
            GameManager.Instance.Game.GetActualPlayerSkillValue(PlayerSkill.COMPETENCE),
            GameManager.Instance.Game.GetActiveEncounterEffectItemPriceModifier());

        PopulateScene();
    }

    public void PopulateScene()
    {

        // n counts the Customers still to be placed, so only the first auctionList.Count doors are
        // shown. For example, 3 Customers and 5 doors leave doors 0 to 2 active and doors 3 and 4
        // hidden.
        int n = auctionList.Count;

        for (int i = 0; i < auctionDoorsGroup.childCount; i++)
        {
            if (n > 0)
            {
                auctionDoorsGroup.GetChild(i).gameObject.SetActive(true);

                // An empty reason means the door can be used; otherwise the text is passed to the
                // door as its disabled reason.
                string notInteractableReason = CheckAuctionInteractability(auctionList[i]);

                auctionDoorsGroup.GetChild(i).GetComponent<AuctionDoor>().Initialize(auctionList[i], string.IsNullOrEmpty(notInteractableReason), notInteractableReason);

                n--;
            }
            else
            {
                //deactivate object
                auctionDoorsGroup.GetChild(i).gameObject.SetActive(false);
            }
        }
    }

    private string CheckAuctionInteractability(Customer auctionToCheck)
    {
        // A joined auction shows as sold before the full-inventory check is made, so it keeps that
        // label even when the inventory is full.
        if (completedAuctionList.Find(x => x == auctionToCheck) != null)
            return Localization.LocalizationManager.Instance.GetTextByKey("sold");
        
        if (GameManager.Instance.Game.Shop.IsInventoryFull)
            return TextService.InsufficientSomething(TextService.InventorySlots());

        return "";
    }
    #endregion

    public void JoinAuction(Customer auction)
    {
        currentAuction = auction;
        exitAuctionAfterFade = false;

        FaderCanvas.Instance.Fade(gameObject);

        // The Customer is marked completed on joining, before any result is known, so its door
        // shows as sold on return whether or not the player won.
        completedAuctionList.Add(auction);

        SoundManager.Instance.PlayAuctionSelectSound();
    }

    #region action buttons
    public void ExitButton()
    {
        exitAuctionAfterFade = true;
        FaderCanvas.Instance.Fade(gameObject);
    }

    /// <summary>
    /// JoinAuction clears exitAuctionAfterFade and ExitButton sets it, so the most recent of those
    /// two calls decides the destination.
    /// </summary>
    private void ExecuteAfterFade()
    {
        if(exitAuctionAfterFade)
        {
            SoundManager.Instance.PlayAuctionExitSound();
            transform.GetComponentInParent<AuctionCanvas>().ReadyToExit();
        }
        else
        {
            transform.GetComponentInParent<AuctionCanvas>().ReadyToStartAuctionBuy(currentAuction);
        }
    }
    #endregion


    private IEnumerator LeaveAuctionKeyWatcher()
    {
        while (true)
        {
            yield return new WaitUntil(() => ControlsService.GetNoDealKeyPressed());
            ExitButton();
            // Yields one frame before waiting on the key again.
            yield return null;
        }
    }

    void OnEnable()
    {
        StartCoroutine(LeaveAuctionKeyWatcher());
    }

    void OnDisable()
    {
        StopCoroutine(LeaveAuctionKeyWatcher());
    }

    void OnDestroy()
    {
        StopCoroutine(LeaveAuctionKeyWatcher());
    }
}
