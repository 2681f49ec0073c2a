/*
 * Shows the player's fame level name on two labels, plus a slider for progress within the current
 * level. The slider runs from the minimum points of the current level to the minimum of the next
 * level. At GRANDMASTER it runs up to MAXIMUM_FAME_POINTS instead.
 */
using UnityEngine;
using TMPro;
using UnityEngine.UI;

public class PlayerFameLevelDisplay : MonoBehaviour
{
    [SerializeField] private TextMeshProUGUI fameLevelName1;
    [SerializeField] private TextMeshProUGUI fameLevelName2;
    [SerializeField] private Slider fameLevelSlider;

    public void Initialize()
    {
        fameLevelName1.text = FameLevelMethods.GetName(GameManager.Instance.Game.FameLevel);
        fameLevelName2.text = fameLevelName1.text;

        int maxValue;
        if (GameManager.Instance.Game.FameLevel != FameLevel.GRANDMASTER)
        {
            // FameLevel + 1 is the next enum value. GRANDMASTER takes the other branch, so it
            // never asks for a level beyond itself.
            maxValue = FameLevelMethods.GetMinimumPointsForLevel(GameManager.Instance.Game.FameLevel + 1);
        }
        else
        {
            maxValue = FameLevelMethods.MAXIMUM_FAME_POINTS;
        }

        // Example: if the current level starts at 100 points and the next at 250, then 175 points
        // puts the slider halfway.
        fameLevelSlider.minValue = FameLevelMethods.GetMinimumPointsForLevel(GameManager.Instance.Game.FameLevel);
        fameLevelSlider.maxValue = maxValue;
        fameLevelSlider.value = GameManager.Instance.Game.FamePoints;
    }
}
