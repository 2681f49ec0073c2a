/*
 * Drives the my-home upgrades screen. It browses the database assets of one slot at a time, and
 * lets the player buy, sell or choose the asset shown. currentAssetSlot and currentIndex are
 * shared state: currentIndex is a position in the slot's full asset list from the data service.
 * Selecting a slot moves currentIndex to the asset already chosen. The arrows step through the
 * list, and SetArrowButtons keeps the index within bounds. Buying and selling go through a
 * confirmation window.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using Localization;

public class MyHomeUpgradesUI : MonoBehaviour
{
    [SerializeField] private SelectableButton backgroundButton;
    [SerializeField] private SelectableButton houseButton;
    [SerializeField] private SelectableButton gardenButton;
    [SerializeField] private SelectableButton vehicleButton;

    [SerializeField] private Image assetImage;
    [SerializeField] private GameObject assetShownIcon;
    [SerializeField] private Button prevButton;
    [SerializeField] private Button nextButton;
    [SerializeField] private TabletButton buySellButton;
    [SerializeField] private TabletButton chooseButton;

    private MyHomeAssetSlot currentAssetSlot;
    /// <summary>
    /// Not bounds-checked where it changes; it stays within range only because SetArrowButtons
    /// disables prev at 0 and next at Count - 1.
    /// </summary>
    private int currentIndex;

    /// <summary>
    /// Set when the buy/sell button is pressed and read once the player confirms, so the direction
    /// is decided before the confirmation window opens.
    /// </summary>
    private bool buying;

    private void OnEnable()
    {
        // Each time the screen opens, it starts on the slot whose enum value is 1, pointing at the
        // asset chosen for that slot.
        AssetSlotButton(1);
    }

    public void AssetSlotButton(int assetSlot)
    {
        currentAssetSlot = (MyHomeAssetSlot)assetSlot;
        // Starts browsing from the asset already chosen for this slot rather than from the start
        // of the list.
        currentIndex = GetChosenAssetIndex();

        SetAssetSlotButtonSelection();
        SetAssetDetails();
        SetArrowButtons();

        SoundManager.Instance.PlayTabletButtonSound();
    }

    public void ArrowButton(bool next)
    {
        // Example: with 3 assets at index 2, next is already disabled, so only prev can move the
        // index, down to 1.
        currentIndex += next ? +1 : -1;

        SetAssetDetails();
        SetArrowButtons();

        SoundManager.Instance.PlayTabletButtonSound();
    }

    public void BuySellButton()
    {
        // A sale when the current asset can be sold, otherwise a purchase.
        buying = !GameManager.Instance.Game.MyHome.CanBeSoldAssetId(currentAssetSlot, GetCurrentAsset().Id);

        // The confirmation receives this component and the method name as a string, so
        // ExecuteTransaction's name must stay in step with this argument.
        AllWindowsCanvas.Instance.ShowGenericTwoChoicesWindow(this,
            TextService.ColoredText(TextService.RED_TEXT_COLOR, TextService.Warning()),
            LocalizationManager.Instance.GetTextByKey("areYouSure"),
            "ExecuteTransaction", true, true);
    }

    private void ExecuteTransaction()
    {
        if (buying)
        {
            GameManager.Instance.Game.BuyMyHomeAsset(GetCurrentAsset());
            // A purchased asset is chosen at once. ChooseButton also refreshes the details and the
            // section's background sprites.
            ChooseButton();
        }
        else
        {
            GameManager.Instance.Game.SellMyHomeAsset(GetCurrentAsset());
            // A sale only refreshes this panel's details; the section background sprites are not
            // refreshed here.
            SetAssetDetails();
        }
    }

    public void ChooseButton()
    {
        GameManager.Instance.Game.MyHome.SetChosenAssetId(currentAssetSlot, GetCurrentAsset().Id);

        SetAssetDetails();

        // Updates the my-home scene behind the tablet so it shows the newly chosen asset.
        GetComponentInParent<TabletMyHomeSection>().SetBackgroundSprites();

        SoundManager.Instance.PlayFuckYeahSound();
    }

    public void InfoButton()
    {
        AllWindowsCanvas.Instance.ShowGenericWindow(MyHomeAssetSlotMethods.GetEnumName(), TextService.GetMyHomeAsstesInfoText(MyHomeAssetSlotMethods.DEVALUATION_DISCOUNT), true);
    }

    private int GetChosenAssetIndex()
    {
        // For each slot, Find gets the database record with the chosen id and IndexOf turns it
        // into a position in the same list, matching what GetCurrentAsset indexes into.
        int assetId = GameManager.Instance.Game.MyHome.GetChosenAssetId(currentAssetSlot);
        switch (currentAssetSlot)
        {
            case MyHomeAssetSlot.BACKGROUND:
                List<MyHomeBackground> backgrounds = DatabaseManager.Instance.DataService.GetAllMyHomeBackground();
                return backgrounds.IndexOf(backgrounds.Find(x => x.Id == assetId));

            case MyHomeAssetSlot.HOUSE:
                List<MyHomeHouse> houses = DatabaseManager.Instance.DataService.GetAllMyHomeHouse();
                return houses.IndexOf(houses.Find(x => x.Id == assetId));

            case MyHomeAssetSlot.GARDEN:
                List<MyHomeGarden> gardens = DatabaseManager.Instance.DataService.GetAllMyHomeGarden();
                return gardens.IndexOf(gardens.Find(x => x.Id == assetId));

            case MyHomeAssetSlot.VEHICLE:
                List<MyHomeVehicle> vehicles = DatabaseManager.Instance.DataService.GetAllMyHomeVehicle();
                return vehicles.IndexOf(vehicles.Find(x => x.Id == assetId));
        }

        // Reached only for a slot value outside the four handled cases; the caller then gets -1.
        Debug.LogError("AssetType " + currentAssetSlot.ToString() + "not handled!");
        return -1;
    }

    private MyHomeAsset GetCurrentAsset()
    {
        // The list is fetched again on each call and indexed by currentIndex, so the index must be
        // valid for that slot's list.
        switch (currentAssetSlot)
        {
            case MyHomeAssetSlot.BACKGROUND:
                return DatabaseManager.Instance.DataService.GetAllMyHomeBackground()[currentIndex];
            case MyHomeAssetSlot.HOUSE:
                return DatabaseManager.Instance.DataService.GetAllMyHomeHouse()[currentIndex];
            case MyHomeAssetSlot.GARDEN:
                return DatabaseManager.Instance.DataService.GetAllMyHomeGarden()[currentIndex];
            case MyHomeAssetSlot.VEHICLE:
                return DatabaseManager.Instance.DataService.GetAllMyHomeVehicle()[currentIndex];
        }

        Debug.LogError("AssetType " + currentAssetSlot.ToString() + "not handled!");
        return null;
    }

    private void SetAssetDetails()
    {
        MyHomeAsset asset = GetCurrentAsset();

        assetImage.sprite = AssetBundleManager.Instance.GetMyHomeSprite(currentAssetSlot, asset.SpriteName);

        // The shown icon marks the asset that is currently chosen for this slot.
        assetShownIcon.SetActive(GameManager.Instance.Game.MyHome.IsChosenAssetId(currentAssetSlot, asset.Id));

        string cost;
        bool enabled;

        // Buying and selling are only available in the StartDay phase; in any other phase the
        // button shows the "availableAtMorning" text and stays disabled.
        if (GameManager.Instance.Game.GamePhase == GamePhase.StartDay)
        {
            // An owned asset offers a sale at SellPrice. The sale button is enabled only when
            // CanBeSoldAssetId allows it.
            if (GameManager.Instance.Game.MyHome.IsOwnedAssetId(currentAssetSlot, asset.Id))
            {
                cost = TextService.GetLabelAndValue(TextService.Capitalize(LocalizationManager.Instance.GetTextByKey("sell")),
                    LocalizationManager.Instance.GetLocalizedStringForCurrency(MyHomeAssetSlotMethods.SellPrice(asset)));

                enabled = GameManager.Instance.Game.MyHome.CanBeSoldAssetId(currentAssetSlot, asset.Id);
            }
            else
            {
                // An unowned asset above the player's fame level shows the required level instead
                // of a price.
                if (asset.IsLocked(GameManager.Instance.Game.FameLevel))
                {
                    cost = TextService.GetLabelAndValue(LocalizationManager.Instance.GetTextByKey("requiredFameLevel"),
                        FameLevelMethods.GetName(asset.FameLevelRequired));

                    enabled = false;
                }
                else
                {
                    cost = TextService.GetLabelAndValue(TextService.Capitalize(LocalizationManager.Instance.GetTextByKey("buy")),
                        LocalizationManager.Instance.GetLocalizedStringForCurrency(asset.Price));

                    // Example: with price 500 and cash 400, the button shows the buy price but
                    // stays disabled.
                    enabled = GameManager.Instance.Game.Cash >= asset.Price;
                }
            }
        }
        else
        {
            cost = LocalizationManager.Instance.GetTextByKey("availableAtMorning");
            enabled = false;
        }

        buySellButton.Initialize(cost, enabled);
        // Choose is enabled only for an asset that is owned and not already chosen.
        chooseButton.Initialize(TextService.Capitalize(LocalizationManager.Instance.GetTextByKey("choose")), IsShowButtonEnabled(asset.Id));
    }

    /// <summary>
    /// Despite its name, this result enables the choose button.
    /// </summary>
    private bool IsShowButtonEnabled(int currentAssetID)
    {
        return GameManager.Instance.Game.MyHome.IsOwnedAssetId(currentAssetSlot, currentAssetID) &&
            !GameManager.Instance.Game.MyHome.IsChosenAssetId(currentAssetSlot, currentAssetID);
    }

    private void SetArrowButtons()
    {
        // Example: with 4 assets, prev is enabled at indexes 1 to 3 and next at indexes 0 to 2.
        prevButton.interactable = currentIndex > 0;

        switch (currentAssetSlot)
        {
            case MyHomeAssetSlot.BACKGROUND:
                nextButton.interactable = currentIndex < DatabaseManager.Instance.DataService.GetAllMyHomeBackground().Count - 1;
                return;

            case MyHomeAssetSlot.HOUSE:
                nextButton.interactable = currentIndex < DatabaseManager.Instance.DataService.GetAllMyHomeHouse().Count - 1;
                return;

            case MyHomeAssetSlot.GARDEN:
                nextButton.interactable = currentIndex < DatabaseManager.Instance.DataService.GetAllMyHomeGarden().Count - 1;
                return;

            case MyHomeAssetSlot.VEHICLE:
                nextButton.interactable = currentIndex < DatabaseManager.Instance.DataService.GetAllMyHomeVehicle().Count - 1;
                return;
        }

        Debug.LogError("AssetType " + currentAssetSlot.ToString() + "not handled!");
    }

    private void SetAssetSlotButtonSelection()
    {
        // Exactly one slot button is selected when currentAssetSlot is one of the four handled
        // slots.
        backgroundButton.SetSelected(currentAssetSlot == MyHomeAssetSlot.BACKGROUND);
        houseButton.SetSelected(currentAssetSlot == MyHomeAssetSlot.HOUSE);
        gardenButton.SetSelected(currentAssetSlot == MyHomeAssetSlot.GARDEN);
        vehicleButton.SetSelected(currentAssetSlot == MyHomeAssetSlot.VEHICLE);
    }
}
