/*
 * Radio-style difficulty picker in which the selected GameDifficultyButton is highlighted and the
 * others are not. The choice is kept in difficultyLevel and exposed read-only. The default is
 * NORMAL at Start, and presses pass the level as an int.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

/// <summary>
/// These int values are what DifficultyButtonPressed receives and casts.
/// </summary>
public enum DifficultyLevel
{
   EASY = 1,
   NORMAL = 2,
   HARD = 3
}

public class DifficultyButtons : MonoBehaviour
{
    [SerializeField] private GameDifficultyButton easyButton;
    [SerializeField] private GameDifficultyButton normalButton;
    [SerializeField] private GameDifficultyButton hardButton;
    private                  DifficultyLevel      difficultyLevel;
    public                   DifficultyLevel      DifficultyLevel { get => difficultyLevel; }

    private void Start()
    {
        SetSelectedDifficulty((int)DifficultyLevel.NORMAL);
    }

    public void DifficultyButtonPressed(int difficultyLevel)
    {
        SetSelectedDifficulty(difficultyLevel);
        // The sound plays only for presses, not for the default selection made in Start.
        SoundManager.Instance.PlayTabletButtonSound();
    }

    private void SetSelectedDifficulty(int difficultyLevel)
    {
        try
        {
            this.difficultyLevel = (DifficultyLevel)difficultyLevel;
        }
        catch
        {
            Debug.LogError("DifficultyButtonPressed received an unknonwn DifficultyLevel int " + difficultyLevel);
            return;
        }

        switch (this.difficultyLevel)
        {
            case DifficultyLevel.EASY:
                easyButton.SetButton(true);
                normalButton.SetButton(false);
                hardButton.SetButton(false);
                break;
            case DifficultyLevel.NORMAL:
                easyButton.SetButton(false);
                normalButton.SetButton(true);
                hardButton.SetButton(false);
                break;
            case DifficultyLevel.HARD:
                easyButton.SetButton(false);
                normalButton.SetButton(false);
                hardButton.SetButton(true);
                break;
            // An int outside 1–3 still casts to the enum and is stored, then lands here, which
            // logs an error and leaves all three buttons as they were.
            default:
                Debug.LogError("DifficultyButtonPressed for an unknonwn DifficultyLevel " + (DifficultyLevel)difficultyLevel);
                break;
        }
    }

    public void DifficultyInfoButton()
    {
        AllWindowsCanvas.Instance.ShowGenericWindow(
            TextService.ColoredText(TextService.GREEN_TEXT_COLOR, DifficultyLevelMethods.GetEnumName()),
            DifficultyLevelMethods.GetEnumHelpText());
    }
}
