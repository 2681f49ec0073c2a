/*
 * Shows a yes/no customer skill as a tick or a cross, or as unknown text with the unknown-skill
 * colour when the value equals the unknown sentinel.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class CustomerSkillToggle : MonoBehaviour
{
    [SerializeField] private Image      skillIcon;
    [SerializeField] private GameObject checkV;
    [SerializeField] private GameObject checkX;
    [SerializeField] private GameObject unknownValue;

    private void Start()
    {
        unknownValue.GetComponent<TextMeshProUGUI>().text = TextService.UnkownValue();
    }

    public void Initialize(int skillValue)
    {
        skillIcon.color = skillValue == TabletScanCustomer.UNKNOWN_CUSTOMER_SKILL_VALUE ? TabletScanCustomer.UNKNOWN_CUSTOMER_SKILL_COLOR : Color.white;
        // The sentinel is checked before BoolFromInt, so an unknown value shows neither mark.
        checkV.SetActive(skillValue  != TabletScanCustomer.UNKNOWN_CUSTOMER_SKILL_VALUE && Utils.BoolFromInt(skillValue));
        checkX.SetActive(skillValue  != TabletScanCustomer.UNKNOWN_CUSTOMER_SKILL_VALUE && !Utils.BoolFromInt(skillValue));

        unknownValue.SetActive(skillValue == TabletScanCustomer.UNKNOWN_CUSTOMER_SKILL_VALUE);
    }
}
