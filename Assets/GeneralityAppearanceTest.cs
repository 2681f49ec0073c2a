/*
 * Browses every generality record from the database one at a time in a UI text, showing its full
 * name and gender. Arrow buttons step the index with wrap-around, and a search field jumps to the
 * record whose 1-based position is typed in.
 */
using System.Collections.Generic;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class GeneralityAppearanceTest : MonoBehaviour
{
    [SerializeField] private TextMeshProUGUI recordText;
    [SerializeField] private Text inputTextId;

    private List<Generality> allGeneralityList;
    private int currentGeneralityIndex;

    void Start()
    {
        allGeneralityList = DatabaseManager.Instance.DataService.FindAllGenerality();
        UpdateData();
    }

    public void ChangeGenerality(bool increment)
    {
        // Stepping below 0 wraps to the last record, and stepping past the last wraps back to 0.
        currentGeneralityIndex = increment ? ++currentGeneralityIndex : --currentGeneralityIndex;
        if (currentGeneralityIndex < 0)
        {
            currentGeneralityIndex = allGeneralityList.Count - 1;
        }
        else if (currentGeneralityIndex >= allGeneralityList.Count)
        {
            currentGeneralityIndex = 0;
        }

        UpdateData();
    }

    public void SearchGenerality()
    {
        if (string.IsNullOrEmpty(inputTextId.text))
        {
            Debug.LogError("Search id is empty!");
            return;
        }

        try
        {
            // Typed ids are 1-based positions in the list, so 1 shows index 0; on a parse error
            // the index is left unchanged.
            currentGeneralityIndex = int.Parse(inputTextId.text) - 1;
        }
        catch
        {
            Debug.LogError("Error while parsing Id!");
        }

        UpdateData();
    }

    private void UpdateData()
    {
        try
        {
            // An index outside the list, which a search can produce, is caught and logged instead
            // of shown.
            Generality generality = allGeneralityList.ElementAt(currentGeneralityIndex);
            recordText.text = generality.GetFullName() + " - " + generality.Gender.ToString();
        }
        catch (System.ArgumentOutOfRangeException)
        {
            Debug.LogError("Id not found!");
        }
    }
}
