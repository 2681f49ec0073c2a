/*
 * Shows a reputation description on two labels and puts the points on a slider. The slider's range
 * is the fixed reputation minimum to maximum, whatever the current level. The info button opens a
 * window with a green enum title and the help text.
 */
using UnityEngine;
using TMPro;
using UnityEngine.UI;

public class PlayerReputationDisplay : MonoBehaviour
{
    [SerializeField] private TextMeshProUGUI reputationLevelName1;
    [SerializeField] private TextMeshProUGUI reputationLevelName2;
    [SerializeField] private Slider reputationLevelSlider;

    public void Initialize(int reputationPoints)
    {
        // The description comes from the raw points passed in, not from the saved game, so the
        // caller picks which reputation is shown.
        reputationLevelName1.text = TextService.GetReputationWithPointsDescription(reputationPoints);
        reputationLevelName2.text = reputationLevelName1.text;

        reputationLevelSlider.minValue = ReputationLevelMethods.MINIMUM_REPUTATION_POINTS;
        reputationLevelSlider.maxValue = ReputationLevelMethods.MAXIMUM_REPUTATION_POINTS;
        reputationLevelSlider.value = reputationPoints;
    }

    public void ReputationInfoButton()
    {
        AllWindowsCanvas.Instance.ShowGenericWindow(TextService.ColoredText(TextService.GREEN_TEXT_COLOR, ReputationLevelMethods.GetEnumName()),
            ReputationLevelMethods.GetEnumHelpText(), true);
    }
}
