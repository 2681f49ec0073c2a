/*
 * Manages the save slot screen, made of this static canvas and a separate dynamic canvas holding
 * the back button, which are shown and hidden together. Awake subscribes to static events from
 * SaveSlotWindow and CharCreationDynamicCanvas, and OnDestroy removes them. OnEnable reloads every
 * slot and fills the windows by index. A static flag keeps its value across scene loads so
 * returning from character creation reopens this screen.
 */
using System.Collections.Generic;
using Localization;
using UnityEngine;
using UnityEngine.UI;

public class SaveSlotsCanvas : MonoBehaviour
{
    [SerializeField]
    private List<SaveSlotWindow> _slotsWindows;
    [SerializeField]
    private Canvas _saveSlotsDynamicCanvas;
    
    private List<SaveSlot> _saveSlots = new();
    private Button _backButton;
    private SaveSlotNumber _deleteRequestSlotNumber;
    /// <summary>
    /// Static, so it outlives this object; set by the character creation back event, read in Awake
    /// and cleared in OnEnable.
    /// </summary>
    private static bool _isComingCharCreation;

    private void Awake()
    {
        // The events are static, so these handlers are removed in OnDestroy.
        SaveSlotWindow.DeleteRequest += OnDeleteRequested;
        SaveSlotWindow.WarningWindowActivation += OnWarningWindowActivated;
        CharCreationDynamicCanvas.CharCreationBackButtonPressed += OnCharCreationBackButtonPressed;
        
        // The back button is the first Button found under the dynamic canvas.
        _backButton = _saveSlotsDynamicCanvas.GetComponentInChildren<Button>();
        _backButton.onClick.AddListener(OnBackButtonPressed);
        
        // Both canvases are hidden unless the player is coming back from character creation; the
        // Canvas component is enabled after that choice.
        ActivateStaticAndDynamicCanvases(_isComingCharCreation);
        GetComponent<Canvas>().enabled = true;
    }

    private void OnEnable()
    {
        // Window i shows slot i, so the slot list must have at least as many entries as there are
        // windows.
        _saveSlots = SaveService.GetAllSaveSlots();

        for(int i = 0; i < _slotsWindows.Count; i++)
            _slotsWindows[i].PopulateWindow(_saveSlots[i]);

        // Cleared so that a later scene load starts with the screen hidden.
        _isComingCharCreation = false;
        _saveSlotsDynamicCanvas.gameObject.SetActive(true);
    }

    private void OnDestroy()
    {
        SaveSlotWindow.DeleteRequest -= OnDeleteRequested;
        SaveSlotWindow.WarningWindowActivation -= OnWarningWindowActivated;
        CharCreationDynamicCanvas.CharCreationBackButtonPressed -= OnCharCreationBackButtonPressed;
    }

    private void OnBackButtonPressed()
    {
        SoundManager.Instance.PlayTabletBackButtonSound();
        ActivateStaticAndDynamicCanvases(false);
    }

    private void OnCharCreationBackButtonPressed()
    {
        _isComingCharCreation = true;
    }
    
    private void OnDeleteRequested(SaveSlot saveSlot)
    {
        // Stored because the confirmation callback is invoked by name with no arguments;
        // OnDeleteYesPressed reads it.
        _deleteRequestSlotNumber = saveSlot.Number;
        // The callback is passed as a name via nameof, which stays in step if the method is
        // renamed.
        AllWindowsCanvas.Instance.ShowGenericTwoChoicesWindow(this,
            TextService.ColoredText(TextService.RED_TEXT_COLOR, TextService.Warning()),
            LocalizationManager.Instance.GetTextByKey("deleteSaveDescription"),
            nameof(OnDeleteYesPressed),
            false,
            true);
    }

    private void OnDeleteYesPressed()
    {
        SoundManager.Instance.PlayTrashItemSound();
        SaveService.DeleteSavegame(_deleteRequestSlotNumber);
        // Calling OnEnable directly reloads the slots so the deleted one is redisplayed.
        OnEnable();
    }

    private void ActivateStaticAndDynamicCanvases(bool areActive)
    {
        gameObject.SetActive(areActive);
        _saveSlotsDynamicCanvas.gameObject.SetActive(areActive);
    }

    private void OnWarningWindowActivated(bool isActive)
    {
        // The back button is disabled while a slot warning window is open.
        _backButton.interactable = !isActive;
    }
}
