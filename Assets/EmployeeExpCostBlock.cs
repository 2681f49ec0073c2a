/*
 * Shows an employee's level as three cumulative toggles, e.g. level 2 turns on the first two, and
 * shows the weekly cost as localized currency.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class EmployeeExpCostBlock : MonoBehaviour
{
    [SerializeField] private Toggle            toggleLevel1;
    [SerializeField] private Toggle            toggleLevel2;
    [SerializeField] private Toggle            toggleLevel3;
    [SerializeField] private TextMeshProUGUI   employeeCost;
    
    public void Initialize(Employee employee)
    {
        toggleLevel1.isOn       = employee.Level >= (int)EmployeeLevel.Level1;
        toggleLevel2.isOn       = employee.Level >= (int)EmployeeLevel.Level2;
        // Uses == rather than >=, so the third toggle is on only at exactly Level3.
        toggleLevel3.isOn       = employee.Level == (int)EmployeeLevel.Level3;
        employeeCost.text = Localization.LocalizationManager.Instance.GetLocalizedStringForCurrency(employee.WeeklyCost);
    }
}
