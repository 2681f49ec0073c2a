/*
 * Shows the player's avatar, nickname, four skill blocks, fame level and reputation, and lets the
 * player buy skill points one at a time. A skill button stores the chosen skill and opens a
 * confirmation window with the price the player object gives. Confirming calls
 * IncrementSkillWindowButton, which applies the increment, redraws the section and shows a
 * level-up window when the increment caused one.
 */
using Localization;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class TabletPlayerSection : MonoBehaviour
{
    [SerializeField] Image playerImage;
    [SerializeField] TextMeshProUGUI playerName;
    [SerializeField] PlayerSkillDisplay competenceBlock, charismaBlock, insightBlock, luckBlock;
    [SerializeField] PlayerFameLevelDisplay fameLevelBlock;
    [SerializeField] PlayerReputationDisplay reputationBlock;

    /// <summary>
    /// Holds the skill between the confirmation window and its callback; only the last clicked
    /// skill is applied.
    /// </summary>
    PlayerSkill currentSkillToIncrement;

    private void OnEnable()
    {
        Initialize();
    }

    public void Initialize()
    {
        playerImage.sprite = AssetBundleManager.Instance.GetAvatarFullImage(GameManager.Instance.Game.Player.AvatarId);
        playerName.text = GameManager.Instance.Game.Player.Nickname;
        competenceBlock.Initialize(PlayerSkill.COMPETENCE);
        charismaBlock.Initialize(PlayerSkill.CHARISMA);
        insightBlock.Initialize(PlayerSkill.INSIGHT);
        luckBlock.Initialize(PlayerSkill.LUCK);
        fameLevelBlock.Initialize();

        reputationBlock.Initialize(GameManager.Instance.Game.Player.Reputation);
    }

    public void FameLevelInfoButton()
    {
        AllWindowsCanvas.Instance.ShowGenericWindow(TextService.ColoredText(TextService.GREEN_TEXT_COLOR, FameLevelMethods.GetEnumName()), FameLevelMethods.GetEnumHelpText(), true);
    }

    void SkillButton(PlayerSkill skill)
    {
        currentSkillToIncrement = skill;
        // The string names the public callback method below, so the two must stay in step.
        AllWindowsCanvas.Instance.ShowGenericTwoChoicesWindow(this, MonoSingleton<LocalizationManager>.Instance.GetTextByKey("tabletPlayerSkillIncrement"), TextService.GetSkillIncrementConfirmationMessage(currentSkillToIncrement, GameManager.Instance.Game.Player.GetSkillIncrementPrice(skill)), "IncrementSkillWindowButton", true, true, null);
    }

    public void IncrementSkillWindowButton()
    {
        bool isLevelUp = GameManager.Instance.Game.IncrementPlayerSkillByOne(currentSkillToIncrement);
        // Redrawn before any level-up popup so the blocks already show the new values.
        Initialize();

        if (isLevelUp)
        {
            AllWindowsCanvas.Instance.ShowGenericWindow(MonoSingleton<LocalizationManager>.Instance.GetTextByKey("congratulations"), TextService.GetLevelUpText(GameManager.Instance.Game.FameLevel), false);
            SoundManager.Instance.PlayLevelUpSound();
        }
        else
        {
            SoundManager.Instance.PlayBuySkillSound();
        }
    }

    public void IncrementCompetenceButton()
    {
        SkillButton(PlayerSkill.COMPETENCE);
    }

    public void IncrementCharismaButton()
    {
        SkillButton(PlayerSkill.CHARISMA);
    }

    public void IncrementInsightButton()
    {
        SkillButton(PlayerSkill.INSIGHT);
    }

    public void IncrementLuckButton()
    {
        SkillButton(PlayerSkill.LUCK);
    }
}
