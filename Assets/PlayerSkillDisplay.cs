/*
 * Fills one skill row: the current value with the shop bonus, and an upgrade button. The button's
 * label and enabled state depend on the game phase, on whether the skill can still go up, and on
 * whether the player can afford the price.
 */
using UnityEngine;
using TMPro;
using UnityEngine.UI;
using Localization;

public class PlayerSkillDisplay : MonoBehaviour
{
    [SerializeField] private TextMeshProUGUI skillValue;
    [SerializeField] private TabletButton skillButton;

    public void Initialize(PlayerSkill skill)
    {
        // Two spaces separate the base value from the colored bonus supplied by the shop.
        skillValue.text = GameManager.Instance.Game.Player.GetSkillValue(skill).ToString() + "  " +
            TextService.ColoredValue(GameManager.Instance.Game.Shop.GetPlayerSkillBonus(skill));

        if (GameManager.Instance.Game.GamePhase == GamePhase.StartDay)
        {
            if (GameManager.Instance.Game.Player.IsSkillIncrementable(skill))
            {
                // Example: with a price of 350 and cash of 300, the price is shown but the button
                // is disabled.
                skillButton.Initialize(TextService.GetSkillIncrementPriceText(GameManager.Instance.Game.Player.GetSkillIncrementPrice(skill)),
                   GameManager.Instance.Game.Cash >= GameManager.Instance.Game.Player.GetSkillIncrementPrice(skill));
            }
            else
            {
                skillButton.Initialize(LocalizationManager.Instance.GetTextByKey("maxReached"), false);
            }
        }
        else
        {
            // Outside the StartDay phase, upgrades are never offered.
            skillButton.Initialize(LocalizationManager.Instance.GetTextByKey("availableAtMorning"), false);
        }
    }
}
