/*
 * Fills the customer scan panel from a Customer: title, subtitle, asset and four skill widgets.
 * Each skill goes through GetCustomerSkillValue, which substitutes the
 * UNKNOWN_CUSTOMER_SKILL_VALUE sentinel for skills missing from the customer's VisibleSkillList,
 * so the widgets receive the sentinel in place of a real value. Any hidden skill raises a flag
 * that shows a hint pointing at the insight skill. The info buttons only open generic windows with
 * names and descriptions.
 */
using UnityEngine;
using TMPro;
using Localization;

public class TabletScanCustomer : MonoBehaviour
{
  /// <summary>
  /// Sentinel compared by value in Initialize, so a visible skill whose real value equalled it
  /// would also be treated as hidden.
  /// </summary>
  public static readonly int UNKNOWN_CUSTOMER_SKILL_VALUE = 666;
  public static readonly Color32 UNKNOWN_CUSTOMER_SKILL_COLOR = new Color32(255, 255, 255, 80);

  [SerializeField] private CustomerAsset customerAsset;
  [SerializeField] private TextMeshProUGUI customerName;
  [SerializeField] private TextMeshProUGUI customerType;
  [SerializeField] private CustomerSkillSlider competenceSkillSlider;
  [SerializeField] private CustomerSkillSlider greedSkillSlider;
  [SerializeField] private GreedSkillSliderCurrencyIcon greedSkillSliderCurrency;
  [SerializeField] private CustomerSkillToggle impatientSkillToggle;
  [SerializeField] private CustomerSkillToggle collectorSkillToggle;
  [SerializeField] private TextMeshProUGUI traitsMissingText;
  [SerializeField] private GameObject shareButton;

  public void Initialize(Customer customer)
  {
    SoundManager.Instance.PlayScanCustomerSound();
    shareButton.SetActive(ShareManager.IsShareEnabled());
    customerAsset.Initialize(customer);
    // Starts false on every call; any one of the four hidden skills below sets it.
    bool anyAttributeMissing = false;

    customerName.text = customer.GetScanTitle();
    customerType.text = customer.GetScanSubtitle();

    int customerCompetenceAttribute = GetCustomerSkillValue(customer, CustomerSkill.COMPETENCE);
    if (customerCompetenceAttribute == UNKNOWN_CUSTOMER_SKILL_VALUE) { anyAttributeMissing = true; }
    competenceSkillSlider.Initialize(customerCompetenceAttribute);

    int customerGreedAttribute = GetCustomerSkillValue(customer, CustomerSkill.GREED);
    if (customerGreedAttribute == UNKNOWN_CUSTOMER_SKILL_VALUE) { anyAttributeMissing = true; }
    greedSkillSlider.Initialize(customerGreedAttribute);
    // The currency icon gets only a bool: true when greed is known, false when it is hidden.
    greedSkillSliderCurrency.Initialize(customerGreedAttribute != UNKNOWN_CUSTOMER_SKILL_VALUE);

    int customerImpatientAttribute = GetCustomerSkillValue(customer, CustomerSkill.IMPATIENT);
    if (customerImpatientAttribute == UNKNOWN_CUSTOMER_SKILL_VALUE) { anyAttributeMissing = true; }
    impatientSkillToggle.Initialize(customerImpatientAttribute);

    int customerCollectorAttribute = GetCustomerSkillValue(customer, CustomerSkill.COLLECTOR);
    if (customerCollectorAttribute == UNKNOWN_CUSTOMER_SKILL_VALUE) { anyAttributeMissing = true; }
    collectorSkillToggle.Initialize(customerCollectorAttribute);

    // Example: competence visible, greed hidden and a customer type other than ENCOUNTER give the
    // traits-missing text with its insight placeholder replaced by the green skill name. An
    // ENCOUNTER customer, or all four skills visible, gives an empty string.
    traitsMissingText.text = anyAttributeMissing && customer.Type != CustomerType.ENCOUNTER ? TextService.ReplacePlaceholders(LocalizationManager.Instance.GetTextByKey("customerScanTraitsMissing"), "insight", TextService.ColoredText(TextService.GREEN_TEXT_COLOR, LocalizationManager.Instance.GetTextByKey("playerSkillInsight"))) : "";
  }

  private int GetCustomerSkillValue(Customer customer, CustomerSkill skill)
  {
    // A listed skill returns its real value; a skill absent from VisibleSkillList returns the
    // sentinel.
    return customer.VisibleSkillList.Contains(skill) ? customer.GetSkillValue(skill) : UNKNOWN_CUSTOMER_SKILL_VALUE;
  }

  public void InfoButton()
  {
    AllWindowsCanvas.Instance.ShowGenericWindow(LocalizationManager.Instance.GetTextByKey("scanCustomerInfoTitle"), TextService.GetCustomerAttributesInfoDescription(), true);
  }

  private void CustomerSkillButton(CustomerSkill skill)
  {
    AllWindowsCanvas.Instance.ShowGenericWindow(TextService.ColoredText(TextService.GREEN_TEXT_COLOR, CustomerSkillMethods.GetName(skill)), CustomerSkillMethods.GetDescription(skill), true);
  }

  public void CompetenceInfoButton()
  {
    CustomerSkillButton(CustomerSkill.COMPETENCE);
  }

  public void GreedInfoButton()
  {
    CustomerSkillButton(CustomerSkill.GREED);
  }

  public void CollectorInfoButton()
  {
    CustomerSkillButton(CustomerSkill.COLLECTOR);
  }

  public void ImpatientInfoButton()
  {
    CustomerSkillButton(CustomerSkill.IMPATIENT);
  }

  public void ShareButton()
  {
    GetComponent<ShareManager>().Share(ShareType.CUSTOMER);
  }
}
