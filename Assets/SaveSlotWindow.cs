/*
 * Shows one save slot on the main menu. The slot appears either as an empty view or with the saved
 * player's name, fame level, play time, difficulty and avatar. Its new, start and delete buttons
 * hand the stored slot to MainMenuCanvas or to DeleteRequest listeners, so PopulateWindow must run
 * before any press. A backup or failed load opens a notice panel and raises the static
 * WarningWindowActivation event, which each subscribed instance answers by locking its buttons. A
 * SingleButtonInfoWindow press closes the notices on every instance and unlocks them.
 */
using System;
using Localization;
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using UnityEngine.Events;

public class SaveSlotWindow : MonoBehaviour
{
    [SerializeField] private Transform _emptySlotContainer;
    [SerializeField] private Transform _gameDataContainer;
    [SerializeField] private Transform _backupLoadedWindow;
    [SerializeField] private Transform _corruptedLoadWindow;
    [SerializeField] private Image _avatarImage;
    [SerializeField] private TMP_Text _totalTimeTMP, _playerNameTMP, _playerLevelTMP, _difficultyTMP;
    [SerializeField] private Button _newGameButton, _startGameButton, _deleteSlotButton;

    /// <summary>
    /// Static, so one listener receives delete requests from every slot window, along with the slot
    /// concerned.
    /// </summary>
    public static event Action<SaveSlot> DeleteRequest;
    /// <summary>
    /// Static, so a warning raised by one slot locks the buttons of every slot window subscribed in
    /// Awake.
    /// </summary>
    public static event Action<bool> WarningWindowActivation;

    private MainMenuCanvas _mainMenuCanvas;
    private SaveSlot _saveSlot;

    #region Unity Methods

    private void Awake() {
        _mainMenuCanvas = FindObjectOfType<MainMenuCanvas>();
        _newGameButton.onClick.AddListener(OnNewGameButtonPressed);
        _startGameButton.onClick.AddListener(OnStartGameButtonPressed);
        _deleteSlotButton.onClick.AddListener(OnDeleteSlotButtonPressed);
        SingleButtonInfoWindow.ButtonPress += OnInfoWindowButtonPressed;
        // Subscribed before the call below, so that call's false event reaches this instance too
        // and leaves its buttons interactable.
        WarningWindowActivation += OnWarningWindowActivated;
        OnInfoWindowButtonPressed(gameObject); // this one can be inactive from the start so we're disabling them in-case the player loads the game and come back without closing the editor
    }

    /// <summary>
    /// The static events would otherwise keep invoking handlers on this destroyed instance.
    /// </summary>
    private void OnDestroy() {
        _newGameButton.onClick.RemoveAllListeners();
        _startGameButton.onClick.RemoveAllListeners();
        _deleteSlotButton.onClick.RemoveAllListeners();
        SingleButtonInfoWindow.ButtonPress -= OnInfoWindowButtonPressed;
        WarningWindowActivation -= OnWarningWindowActivated;
    }

    #endregion

    public void PopulateWindow(SaveSlot saveSlot) {
        _saveSlot = saveSlot;
        // Any LoadResult outside the four listed cases throws, so a new enum value needs a case
        // here.
        var isDataValid = saveSlot.LoadResult switch {
            LoadResult.EMPTY => false,
            LoadResult.FAILURE => false,
            LoadResult.OK => true,
            LoadResult.BACKUP => true,
            _ => throw new Exception("Unknown Load Result")
        };
        // BACKUP still shows the saved data but adds the backup notice. FAILURE shows the empty
        // view with the corrupted notice.
        if (saveSlot.LoadResult == LoadResult.BACKUP) {
            _backupLoadedWindow.gameObject.SetActive(true);
            WarningWindowActivation?.Invoke(true);
        }

        if (saveSlot.LoadResult == LoadResult.FAILURE) {
            _corruptedLoadWindow.gameObject.SetActive(true);
            WarningWindowActivation?.Invoke(true);
        }

        ActivateGameDataContainer(isDataValid);
    }

    /// <summary>
    /// A slot that reports a valid load but holds empty data falls back to the empty view.
    /// </summary>
    private void ActivateGameDataContainer(bool isActive) {
        if (isActive) {
            if (!_saveSlot.Data.IsEmpty) {
                _playerNameTMP.text = _saveSlot.Data.Player.Nickname;
                _playerLevelTMP.text = _saveSlot.Data.FameLevel.GetName();
                _totalTimeTMP.text = Utils.ConvertSecondsToFormattedString(_saveSlot.Data.TimePlayed);
                _difficultyTMP.text = _saveSlot.Data.Difficulty.GetName();
                _avatarImage.sprite = AssetBundleManager.Instance.GetAvatarPortraitImage(_saveSlot.Data.Player.AvatarId);
            }
            else {
                Debug.LogError("ActivateGameDataContainer - Saveslot " + _saveSlot.Number +
                                " is loaded but empty. Reverting to load result = EMPTY");
                isActive = false;
            }
        }

        // The two containers are always set opposite to each other, so exactly one is visible.
        _emptySlotContainer.gameObject.SetActive(!isActive);
        _gameDataContainer.gameObject.SetActive(isActive);
    }

    private void OnNewGameButtonPressed() {
        SoundManager.Instance.PlayMainMenuButtonSound();
        _mainMenuCanvas.CreateNewGame(_saveSlot);
    }

    private void OnStartGameButtonPressed() {
        SoundManager.Instance.PlayStartGameSound();
        _mainMenuCanvas.LoadGame(_saveSlot);
    }

    /// <summary>
    /// This window does not delete anything itself; it only raises the request with its slot.
    /// </summary>
    private void OnDeleteSlotButtonPressed() {
        DeleteRequest?.Invoke(_saveSlot);
    }

    /// <summary>
    /// The GameObject argument is ignored, so any info window button press hides both notices and
    /// unlocks buttons.
    /// </summary>
    private void OnInfoWindowButtonPressed(GameObject gameObject) {
        _backupLoadedWindow.gameObject.SetActive(false);
        _corruptedLoadWindow.gameObject.SetActive(false);
        WarningWindowActivation?.Invoke(false);
    }

    /// <summary>
    /// Locks all three buttons while a warning is shown and unlocks them when it closes.
    /// </summary>
    private void OnWarningWindowActivated(bool isActive) {
        _newGameButton.interactable = !isActive;
        _startGameButton.interactable = !isActive;
        _deleteSlotButton.interactable = !isActive;
    }

}
