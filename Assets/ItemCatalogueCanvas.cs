/*
 * Browses each item category's base items in a paged grid. Each item is shown in VERY_GOOD
 * condition and marked locked or unlocked from lifetime stats. The category tabs show consecutive
 * categories starting at currentFirstCategoryIndex. Choosing one loads its items ordered by id,
 * counts the pages and fills the grid from the first item. Pages are 1-based, sized by the number
 * of grid slots, and wrap around at both ends.
 */
using System.Collections.Generic;
using Localization;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class ItemCatalogueCanvas : MonoBehaviour
{
    [SerializeField]
    private Transform categoryTabs;
    [SerializeField]
    private Transform itemsGrid;
    [SerializeField]
    private Button prevPageButton;
    [SerializeField]
    private Button nextPageButton;
    [SerializeField]
    private Button prevCategoryButton;
    [SerializeField]
    private Button nextCategoryButton;
    [SerializeField]
    private TextMeshProUGUI pageNumber;

    private List<ItemCategory> allCategories;
    private int currentFirstCategoryIndex;

    private ItemCategory currentCategory;
    private List<BaseItem> categoryFilteredItems;

    private int currentPage;
    private int totalPages;

    private void Start()
    {
        // Categories follow the enum's declared order; tab i shows allCategories[first + i].
        allCategories = new List<ItemCategory>((ItemCategory[])System.Enum.GetValues(typeof(ItemCategory)));
        InitializeCategoryTabs(0);
        // Opens on the first tab's category without the tab sound.
        CategoryTabButton(categoryTabs.GetComponentsInChildren<ItemCategoryButton>()[0].ItemCategory, false);
    }

    private void InitializeCategoryTabs(int firstCategoryIndex)
    {
        currentFirstCategoryIndex = firstCategoryIndex;
        int index = firstCategoryIndex;
        for (int i = 0; i < categoryTabs.childCount; i++)
        {
            categoryTabs.GetComponentsInChildren<ItemCategoryButton>()[i].Initialize(allCategories[index]);
            index++;
        }

        prevCategoryButton.interactable = (firstCategoryIndex > 0);
        // Next stays enabled only while categories remain past the last tab. With 8 categories, 5
        // tabs and first index 3, index ends at 8 and next is disabled.
        nextCategoryButton.interactable = (index < allCategories.Count);
    }

    public void CategoryTabButton(ItemCategory category, bool playSound = true)
    {
        currentCategory = category;
        // Unity sends CategorySelect to components on this object and all its children.
        BroadcastMessage("CategorySelect", category);

        categoryFilteredItems = DatabaseManager.Instance.DataService.GetBaseItemByCategoryOrderById(category);
        // 13 items in 6 slots gives ceil(2.17) = 3 pages; an empty category gives 0.
        totalPages = Mathf.CeilToInt((float)categoryFilteredItems.Count / itemsGrid.childCount);
        ShowItems(0);

        if (playSound)
        {
            SoundManager.Instance.PlayTabletButtonSound();
        }
    }

    private void ShowItems(int firstItemIndex)
    {
        currentPage = GetPageByFirstItemIndex(firstItemIndex);

        int itemIndex = firstItemIndex;
        foreach (ItemAssetCatalogue itemAsset in itemsGrid.transform.GetComponentsInChildren<ItemAssetCatalogue>())
        {
            // Slots past the category's last item are hidden and made non-clickable.
            if (itemIndex < categoryFilteredItems.Count)
            {
                itemAsset.Initialize(GenerateItem(categoryFilteredItems[itemIndex]), IsItemUnlocked(categoryFilteredItems[itemIndex].Id));
                itemIndex++;
            }
            else
            {
                itemAsset.GetComponent<ItemAsset>().Invisibilize();
                itemAsset.GetComponent<Button>().interactable = false;
            }
        }

        // Both arrows are enabled whenever there is more than one page, because ScrollItemsButton
        // wraps around.
        prevPageButton.interactable = (totalPages > 1);
        nextPageButton.interactable = (totalPages > 1);
        pageNumber.text = TextService.GetActualValueOnTotalValue(currentPage, totalPages);
    }

    public void ScrollCategoryButton(bool goNext)
    {
        currentFirstCategoryIndex = goNext ? currentFirstCategoryIndex + 1 : currentFirstCategoryIndex - 1;
        InitializeCategoryTabs(currentFirstCategoryIndex);

        // Compares the selected category's numeric value with the new first index and the window's
        // end. If it is too low, the next category is selected; if too high, the previous one.
        // Otherwise the same category is broadcast again so the re-initialized tabs can mark it.
        if ((int)currentCategory - 1 < currentFirstCategoryIndex)
        {
            CategoryTabButton(currentCategory + 1, false);
        }
        else if ((int)currentCategory > currentFirstCategoryIndex + categoryTabs.childCount)
        {
            CategoryTabButton(currentCategory - 1, false);
        }
        else
        {
            BroadcastMessage("CategorySelect", currentCategory);
        }

        SoundManager.Instance.PlayTabletButtonSound();
    }

    public void ScrollItemsButton(bool goNext)
    {
        int firstItemIndex = GetIndexOfFirstItemInPage(currentPage + (goNext ? 1 : -1));
        // Going back from page 1 asks for page 0, which is index -6 with 6 slots, so it jumps to
        // the last page's first index.
        if (firstItemIndex < 0)
        {
            firstItemIndex = GetIndexOfFirstItemInPage(totalPages);
        }
        
        // Going forward past the last page gives an index at or beyond the item count, so it wraps
        // to the first page.
        if (firstItemIndex >= categoryFilteredItems.Count)
        {
            firstItemIndex = 0;
        }

        ShowItems(firstItemIndex);
        SoundManager.Instance.PlayTabletButtonSound();
    }

    private int GetPageByFirstItemIndex(int itemIndex)
    {
        // Index 0 gives page 1; with 6 slots, index 12 gives ceil(13/6) = 3.
        return Mathf.CeilToInt(((float)itemIndex + 1) / itemsGrid.childCount);
    }

    private int GetIndexOfFirstItemInPage(int page)
    {
        return (page - 1) * itemsGrid.childCount;
    }

    private Item GenerateItem(BaseItem baseItem)
    {
        Item newItem = new Item();
        newItem.BaseItem = baseItem;
        newItem.ItemCondition = ItemCondition.VERY_GOOD;

        return newItem;
    }

    private bool IsItemUnlocked(int id)
    {
        return GameManager.Instance.LifetimeStats.IsBaseItemUnlocked(id);
    }

    public void MainMenuButton()
    {
        LevelManager.Instance.LoadMainMenu();
        SoundManager.Instance.PlayTabletBackButtonSound();
    }

    public void InfoButton()
    {
        AllWindowsCanvas.Instance.ShowGenericWindow(LocalizationManager.Instance.GetTextByKey("itemsCatalogue"), LocalizationManager.Instance.GetTextByKey("itemsCatalogueDescription"));
    }
}
