/*
 * Shows the currency character, white when the greed skill is known and in the unknown-skill
 * colour otherwise.
 */
using UnityEngine;
using TMPro;

public class GreedSkillSliderCurrencyIcon : MonoBehaviour
{
    [SerializeField] private TextMeshProUGUI currency;

    public void Initialize(bool isSkillValueKnown)
    {
        currency.text  = TextService.GetCurrencyCharacter();
        currency.color = isSkillValueKnown ? Color.white : TabletScanCustomer.UNKNOWN_CUSTOMER_SKILL_COLOR;
    }
}
