/*
 * Sets up the item info panel shown while the tablet picks an item for an encounter. It decides
 * whether the current item can be chosen, and if so hands it to the current customer. An item
 * counts as choosable only when its id appears in the tablet items section's filter list. A
 * confirmed choice only takes effect while that section is in encounter-choosing mode; it then
 * closes the tablet and resumes the dialogue.
 */
using UnityEngine;
using TMPro;
using UnityEngine.UI;

public class InfoPanelItemForEncounter : ItemInfoPanel
{
    [SerializeField] private TabletButton chooseItemButton;
    [SerializeField] private Button infoButton;
    [SerializeField] private TabletCanvas tabletCanvas;
    [SerializeField] private TabletItemsSection tabletItemsSection;

    private MainGameCanvas mainGameCanvas;
    private DialogueManager dialogueManager;

    private void Awake()
    {
        // Finds the scene's MainGameCanvas and takes the DialogueManager from the same GameObject,
        // so both must live on one object.
        mainGameCanvas = FindObjectOfType<MainGameCanvas>();
        dialogueManager = mainGameCanvas.gameObject.GetComponent<DialogueManager>();

        chooseItemButton.GetComponent<Button>().onClick.AddListener(() => ChooseButtonForEncounter());
    }

    private void OnDestroy()
    {
        // Removes the click listener that Awake registered, so a destroyed panel leaves no
        // callback behind.
        chooseItemButton.GetComponent<Button>().onClick.RemoveAllListeners();
    }

    public override void ShowButtons()
    {
        if (infoButton.gameObject.activeSelf)
            infoButton.gameObject.SetActive(false);

        // When the item can't be chosen, the button is disabled and its label explains why; the
        // wording depends on whether the item has a task.
        if (!IsItemChoosable(currentItem.Id))
        {
            chooseItemButton.Initialize(TextService.CannotChooseItemButtonDescription(currentItem.HasTask), false);
            return;
        }

        chooseItemButton.Initialize(TextService.Capitalize(Localization.LocalizationManager.Instance.GetTextByKey("choose")), true);
    }

    public override bool IsItemChoosable(string inventoryItemID = "")
    {
        // An empty id is only logged and does not return early, so the answer still comes from the
        // filter lookup below.
        if (string.IsNullOrEmpty(inventoryItemID))
            Debug.LogError("inventoryItemID cannot be null to choose for an encounter");

        return tabletItemsSection.ItemToChooseFilter.Exists(x => x.Id == inventoryItemID);
    }

    private void ChooseButtonForEncounter()
    {
        // Clicks are ignored unless the section is in encounter-choosing mode, so the same panel
        // can sit in other tablet modes without effect.
        if (tabletItemsSection.CurrentMode != TabletItemSectionMode.CHOOSE_ITEM_FOR_ENCOUNTER)
            return;

        SoundManager.Instance.PlayTabletButtonSound();
        // The customer's item is set before the tablet closes and before the dialogue manager
        // parses the current encounter choice.
        mainGameCanvas.CurrentCustomer.InventoryItem = currentItem;

        tabletCanvas.CloseTablet();
        dialogueManager.DM_ParseEcnounterChoice(dialogueManager.CurrentEncounterChoice);
    }
}
