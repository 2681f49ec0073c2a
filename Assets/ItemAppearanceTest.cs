/*
 * Previews how a base item looks. Start loads every base item once. The public methods each change
 * one piece of state (list position, condition or photo flag) and then call RenderItem, which
 * builds an Item from that state and passes it to itemAsset and the three labels. SearchItem moves
 * the position to the item whose Id matches the typed text.
 */
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class ItemAppearanceTest : MonoBehaviour
{
    [SerializeField] private ItemAsset itemAsset;
    [SerializeField] private TextMeshProUGUI itemText;
    [SerializeField] private TextMeshProUGUI conditionText;
    [SerializeField] private TextMeshProUGUI inPhotoText;
    [SerializeField] private Text inputTextId;

    /// <summary>
    /// RenderItem indexes this list directly, so an empty list throws an out-of-range exception as
    /// early as Start.
    /// </summary>
    private List<BaseItem> allBaseItemsList;
    /// <summary>
    /// This is a position in allBaseItemsList, not an item Id, and it starts at 0.
    /// </summary>
    private int currentItemIndex;
    private ItemCondition currentItemCondition = ItemCondition.VERY_GOOD;
    private bool currentItemInPhotoIfLarge = true;

    void Start()
    {
        allBaseItemsList = DatabaseManager.Instance.DataService.GetAllBaseItem();
        RenderItem();
    }

    public void ChangeItem(bool increment)
    {
        // Stepping wraps around both ends of the list.
        currentItemIndex = increment ? ++currentItemIndex : --currentItemIndex;
        // With 10 items, stepping down from 0 gives -1, which becomes 9. Stepping up from 9 gives
        // 10, which becomes 0.
        if (currentItemIndex < 0)
        {
            currentItemIndex = allBaseItemsList.Count - 1;
        }
        else if (currentItemIndex >= allBaseItemsList.Count)
        {
            currentItemIndex = 0;
        }

        RenderItem();
    }

    public void ChangeCondition(bool increment)
    {
        // Conditions are stepped by their integer values 0 to 3; stepping down past 0 wraps to
        // VERY_GOOD and up past 3 to TERRIBLE.
        currentItemCondition = increment ? ++currentItemCondition : --currentItemCondition;
        // C# enum increments do not check for defined values, so the out-of-range value has to be
        // replaced before RenderItem uses it.
        if ((int)currentItemCondition < 0)
        {
            currentItemCondition = ItemCondition.VERY_GOOD;
        }
        else if ((int)currentItemCondition > 3)
        {
            currentItemCondition = ItemCondition.TERRIBLE;
        }

        RenderItem();
    }

    public void ChangePhotoFrame()
    {
        currentItemInPhotoIfLarge = !currentItemInPhotoIfLarge;
        RenderItem();
    }

    public void SearchItem()
    {
        if (string.IsNullOrEmpty(inputTextId.text))
        {
            Debug.LogError("Search id is empty!");
            return;
        }

        // Search matches the item Id, not the list position; non-numeric text throws here.
        int id = int.Parse(inputTextId.text);
        // The scan stops at the first matching Id. On a miss the current index is kept and nothing
        // is re-rendered.
        bool found = false;
        for (int i = 0; i < allBaseItemsList.Count; i++)
        {
            if (allBaseItemsList[i].Id == id)
            {
                found = true;
                currentItemIndex = i;
                break;
            }
        }

        if (!found)
        {
            Debug.LogError("Id not found!");
            return;
        }

        RenderItem();
    }

    private void RenderItem()
    {
        // A bare Item with only base item and condition set is enough to render the preview.
        Item item = new Item();
        // A fresh Item is built on every render, so no earlier preview state carries over.
        item.BaseItem = allBaseItemsList[currentItemIndex];
        item.ItemCondition = currentItemCondition;
        itemAsset.Initialize(item, currentItemInPhotoIfLarge);

        // The Id is shown next to the name, so it can be typed into the search field.
        itemText.text = TextService.GetLabelAndValue(item.BaseItem.Id.ToString(), item.BaseItem.Name);
        conditionText.text = ItemConditionMethods.GetName(currentItemCondition);
        // The flag is shown as True or False.
        inPhotoText.text = currentItemInPhotoIfLarge.ToString();
    }
}
