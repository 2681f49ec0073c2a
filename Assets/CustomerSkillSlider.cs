using UnityEngine;
using UnityEngine.UI;
using TMPro;

/// <summary>
/// Bar for a numeric customer skill. Unknown skills show an empty bar and an unknown marker.
/// </summary>
public class CustomerSkillSlider : MonoBehaviour
{
    private const  float MAX_SLIDER_FILL_VALUE = 0.75f;
    private const  float SKILL_POINTS_NUMBER = 7f; // TO AVOID CHANGES IF WE'LL EVER CHANGE THE TOTAL NUMBER OF POINTS ASSIGNED TO IDENTIFICATION, PRICE KNOWLEDGE AND HAGGLING
    private const  int   BASIC_INCREMENT = 4;
    private        float unityFillAmountValue;

    [SerializeField] private Image            sliderImage;
    [SerializeField] private Image            skillIcon;
    [SerializeField] private TextMeshProUGUI plusChar;
    [SerializeField] private TextMeshProUGUI minusChar;
    [SerializeField] private GameObject       unknownValue;

    private void Start()
    {
        unknownValue.GetComponent<TextMeshProUGUI>().text = TextService.UnkownValue();
    }

    public void Initialize(int skillValue)
    {
        unityFillAmountValue = MAX_SLIDER_FILL_VALUE / SKILL_POINTS_NUMBER; // partial fill returned by Unity = ratio between desired fill percentage and maximum fill percentage
        // Skills -4 to 3 map linearly to fills from 0 to 0.75. Skill 3 gives 0.75 / 7 * 7 = 0.75,
        // and skill 0 gives about 0.43.
        sliderImage.fillAmount = skillValue == TabletScanCustomer.UNKNOWN_CUSTOMER_SKILL_VALUE ? 0f : unityFillAmountValue * (skillValue + BASIC_INCREMENT);
        skillIcon.color        = GetColorBySkillValue(skillValue);
        plusChar.color         = GetColorBySkillValue(skillValue);
        minusChar.color        = GetColorBySkillValue(skillValue);

        unknownValue.SetActive(skillValue == TabletScanCustomer.UNKNOWN_CUSTOMER_SKILL_VALUE);
    }

    private Color32 GetColorBySkillValue(int? skillValue)
    {
        return (skillValue == TabletScanCustomer.UNKNOWN_CUSTOMER_SKILL_VALUE) ? TabletScanCustomer.UNKNOWN_CUSTOMER_SKILL_COLOR : Color.white;
    }
}
