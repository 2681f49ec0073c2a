/*
 * Four public handlers, one per player skill, each open a generic window showing that skill's name
 * in green and its description.
 */
using UnityEngine;
using TMPro;
using UnityEngine.UI;

public class SkillValuesTutorialButtons : MonoBehaviour
{
    /// <summary>
    /// The shared helper that all four handlers call, so the window layout only changes here.
    /// </summary>
    void SkillTutorialButton(PlayerSkill skill)
    {
        AllWindowsCanvas.Instance.ShowGenericWindow(TextService.ColoredText(TextService.GREEN_TEXT_COLOR, PlayerSkillMethods.GetName(skill)), PlayerSkillMethods.GetDescription(skill), true);
    }

    public void CompetenceTutorialButton()
    {
        SkillTutorialButton(PlayerSkill.COMPETENCE);
    }

    public void CharismaTutorialButton()
    {
        SkillTutorialButton(PlayerSkill.CHARISMA);
    }

    public void InsightTutorialButton()
    {
        SkillTutorialButton(PlayerSkill.INSIGHT);
    }

    public void LuckTutorialButton()
    {
        SkillTutorialButton(PlayerSkill.LUCK);
    }
}
