/*
 * Character creation screen that cycles through the avatar list from the data service, showing
 * each avatar's image, starting skills and reputation. It starts a new game with the chosen
 * avatar, the typed name and the difficulty.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using Localization;

public class CharacterCreationCanvas : MonoBehaviour
{
    [SerializeField] private Image characterImage;
    [SerializeField] private TMP_InputField characterName;
    [SerializeField] private PlayerStartingSkillDisplay competenceBlock;
    [SerializeField] private PlayerStartingSkillDisplay charismaBlock;
    [SerializeField] private PlayerStartingSkillDisplay insightBlock;
    [SerializeField] private PlayerStartingSkillDisplay luckBlock;
    [SerializeField] private PlayerReputationDisplay reputationBlock;
    [SerializeField] private DifficultyButtons difficultyButtons;

    /// <summary>
    /// Index into the list from GetAllAvatar; currentAvatar is the entry at that index, refreshed
    /// by Initialize.
    /// </summary>
    private int currentAvatarIndex;
    private Avatar currentAvatar;

    void Start()
    {
        currentAvatarIndex = 0;

        Initialize();
    }

    private void Initialize()
    {
        // Fetches the whole list again on each call; an empty list throws here.
        currentAvatar = DatabaseManager.Instance.DataService.GetAllAvatar()[currentAvatarIndex];

        characterImage.sprite = AssetBundleManager.Instance.GetAvatarFullImage(currentAvatar.Id);

        competenceBlock.Initialize(currentAvatar.Competence);
        charismaBlock.Initialize(currentAvatar.Charisma);
        insightBlock.Initialize(currentAvatar.Insight);
        luckBlock.Initialize(currentAvatar.Luck);
        reputationBlock.Initialize(currentAvatar.Reputation);
    }

    public void ChangeAvatarButton(bool next)
    {
        var avatarsCount = DatabaseManager.Instance.DataService.GetAllAvatar().Count;

        SoundManager.Instance.PlayLeftRightArrowButtonSound();
        // The new index comes from Utils.OtherElementIndex, given the current index, the avatar
        // count and the direction.
        currentAvatarIndex = Utils.OtherElementIndex(currentAvatarIndex, avatarsCount, next);

        Initialize();
    }

    public void StartButton()
    {
        // Only a null or empty name is refused; a name made of spaces passes. On refusal a warning
        // shows with a red title and no game is started.
        if(string.IsNullOrEmpty(characterName.text))
        {
            AllWindowsCanvas.Instance.ShowGenericWindow(TextService.ColoredText(TextService.RED_TEXT_COLOR, TextService.Warning()), LocalizationManager.Instance.GetTextByKey("charCreationPleaseEnterName"));
            SoundManager.Instance.PlayErrorSound();
        }
        else
        {
            // The game is created before the main game scene is requested.
            GameManager.Instance.StartNewGame(characterName.text, currentAvatar, difficultyButtons.DifficultyLevel);
            LevelManager.Instance.LoadMainGame();

            SoundManager.Instance.PlayStartGameSound();
        }
    }
}
