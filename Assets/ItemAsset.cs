/*
 * Draws an item picture in one of two layouts: a normal block, or a large block with three
 * highlight panels and three darken panels. Only one block is active at a time. Initialize picks
 * the layout, and sprites are looked up in AssetBundleManager by name. RenderMoneyTier and
 * Invisibilize reuse the normal block for a price icon or an empty look. Highlighting is toggled
 * separately and cleared whenever the object is disabled.
 */
using UnityEngine;
using UnityEngine.UI;

public class ItemAsset : MonoBehaviour
{
    [SerializeField] GameObject normalItemBlock;
    [SerializeField] GameObject largeItemBlock;

    [SerializeField] private Image normalItemImage;
    [SerializeField] private Image normalItemConditionLayer;
    [SerializeField] private Image normalItemHighlightPanel;
    [SerializeField] private Image normalItemDarkenPanel;

    [SerializeField] private Image largeItemImage;
    [SerializeField] private Image largeItemConditionLayer;
    [SerializeField] private Image largeItemHighlightPanel1;
    [SerializeField] private Image largeItemHighlightPanel2;
    [SerializeField] private Image largeItemHighlightPanel3;
    [SerializeField] private Image largeItemDarkenPanel1;
    [SerializeField] private Image largeItemDarkenPanel2;
    [SerializeField] private Image largeItemDarkenPanel3;


    /// <summary>
    /// A null item logs an error and returns without touching the display, so whatever was drawn
    /// before stays visible.
    /// </summary>
    public void Initialize(Item item, bool usePhotoFrameForLargeItems = true, bool darken = false)
    {
        if (item == null)
        {
            Debug.LogError("Inizializzazione con item nullo");
            return;
        }

        // The large block is used only when the base item is large and the caller allows the photo
        // frame; ItemAssetCatalogue passes false, so its large items go through RenderNormalItem.
        if (item.BaseItem.IsLarge && usePhotoFrameForLargeItems)
        {
            RenderLargeItem(item, darken);
        }
        else
        {
            RenderNormalItem(item, darken);
        }
    }

    private void RenderNormalItem(Item item, bool darken)
    {
        // Both blocks are set every time because the same object can be re-rendered with items of
        // different sizes.
        normalItemBlock.SetActive(true);
        largeItemBlock.SetActive(false);

        normalItemImage.sprite = AssetBundleManager.Instance.GetItemSprite(item.BaseItem.SpriteName);
        normalItemConditionLayer.sprite = AssetBundleManager.Instance.GetConditionLayerSprite(item.ItemCondition.GetLayerSpriteName());
        // The darken flag is applied on every render, so passing false clears darkening left by an
        // earlier call.
        normalItemDarkenPanel.gameObject.SetActive(darken);
    }

    private void RenderLargeItem(Item item, bool darken)
    {
        normalItemBlock.SetActive(false);
        largeItemBlock.SetActive(true);

        largeItemImage.sprite = AssetBundleManager.Instance.GetItemSprite(item.BaseItem.SpriteName);
        largeItemConditionLayer.sprite = AssetBundleManager.Instance.GetConditionLayerSprite(item.ItemCondition.GetLayerSpriteName());
        // The large layout has three darken panels, and all three follow the same flag.
        largeItemDarkenPanel1.gameObject.SetActive(darken);
        largeItemDarkenPanel2.gameObject.SetActive(darken);
        largeItemDarkenPanel3.gameObject.SetActive(darken);
    }


    /// <summary>
    /// Shows a sprite chosen by AssetBundleManager from the price instead of an item, over the
    /// VERY_GOOD condition layer, and never darkened.
    /// </summary>
    public void RenderMoneyTier(long price)
    {
        normalItemBlock.SetActive(true);
        largeItemBlock.SetActive(false);

        normalItemImage.sprite = AssetBundleManager.Instance.GetMoneyTierSprite(price);
        normalItemConditionLayer.sprite = AssetBundleManager.Instance.GetConditionLayerSprite(ItemCondition.VERY_GOOD.GetLayerSpriteName());
        normalItemDarkenPanel.gameObject.SetActive(false);
    }

    public void Invisibilize()
    {
        // Uses the normal block with the VERY_GOOD condition layer sprite for both the image and
        // the layer, with darkening off.
        normalItemBlock.SetActive(true);
        largeItemBlock.SetActive(false);

        normalItemImage.sprite = AssetBundleManager.Instance.GetConditionLayerSprite(ItemCondition.VERY_GOOD.GetLayerSpriteName());
        normalItemConditionLayer.sprite = AssetBundleManager.Instance.GetConditionLayerSprite(ItemCondition.VERY_GOOD.GetLayerSpriteName());
        normalItemDarkenPanel.gameObject.SetActive(false);
    }

    public void HighlightItem()
    {
        // Highlights only when this object has no Button or its Button is interactable, so a
        // disabled entry does not light up. All four panels are switched on whichever block is
        // active; panels under an inactive block stay hidden with their parent.
        if (GetComponent<Button>() == null || GetComponent<Button>().IsInteractable())
        {
            largeItemHighlightPanel1.gameObject.SetActive(true);
            largeItemHighlightPanel2.gameObject.SetActive(true);
            largeItemHighlightPanel3.gameObject.SetActive(true);
            normalItemHighlightPanel.gameObject.SetActive(true);
        }
    }

    public void StopHighlightingItem()
    {
        largeItemHighlightPanel1.gameObject.SetActive(false);
        largeItemHighlightPanel2.gameObject.SetActive(false);
        largeItemHighlightPanel3.gameObject.SetActive(false);
        normalItemHighlightPanel.gameObject.SetActive(false);
    }

    /// <summary>
    /// Clears any highlight so the item does not come back highlighted the next time it is enabled.
    /// </summary>
    private void OnDisable()
    {
        StopHighlightingItem();
    }
}
