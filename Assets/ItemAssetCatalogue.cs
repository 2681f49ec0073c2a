/*
 * Shows one catalogue entry through the ItemAsset on the same object, always in the normal layout.
 * A locked item is darkened, tinted black and made non-clickable, while a click on an unlocked one
 * opens the base item details window for the stored item.
 */
using UnityEngine;
using UnityEngine.UI;

public class ItemAssetCatalogue : MonoBehaviour
{
    [SerializeField] private Image darkenLayer;
    [SerializeField] private Image itemImage;

    [SerializeField] private Color32 darkenLayerColor = new Color32(27, 27, 27, 255);

    private Item item;

    public void Initialize(Item item, bool isItemUnlocked)
    {
        this.item = item;
        darkenLayer.color = darkenLayerColor;

        GetComponent<ItemAsset>().Initialize(item, false, !isItemUnlocked);

        itemImage.color = isItemUnlocked ? Color.white : Color.black;

        GetComponent<Button>().interactable = isItemUnlocked;
    }

    public void ButtonPressed()
    {
        AllWindowsCanvas.Instance.ShowBaseItemDetailsWindow(item);
    }
}
