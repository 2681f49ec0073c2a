/*
 * Binds a tab button to an ItemCategory, labels it with the category's name, and reports presses
 * to the parent ItemCatalogueCanvas.
 */
using UnityEngine;

public class ItemCategoryButton : MonoBehaviour
{
    private ItemCategory itemCategory;

    public void Initialize(ItemCategory itemCategory)
    {
        this.itemCategory = itemCategory;
        GetComponent<TabletButton>().Initialize(ItemCategoryMethods.GetName(this.itemCategory), true);
    }
    public void ButtonPressed()
    {
        transform.GetComponentInParent<ItemCatalogueCanvas>().CategoryTabButton(this.itemCategory, true);
    }

    private void CategorySelect(ItemCategory itemCategory)
    {
        // The button is marked selected only when the given category equals its own.
        this.GetComponent<SelectableButton>().SetSelected(this.itemCategory == itemCategory);
    }

    public ItemCategory ItemCategory { get { return itemCategory; } }
}
