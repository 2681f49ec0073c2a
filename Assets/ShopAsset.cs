/*
 * Draws the player's shop from the current game state. The background sprite comes from the base
 * shop and the table set from its district, while the shelves get the shop's sellable items; the
 * two renders can be called separately.
 */
using UnityEngine;
using UnityEngine.UI;

public class ShopAsset : MonoBehaviour
{
    [SerializeField] Image shopBackground;
    [SerializeField] ShopTable shopTable;

    [SerializeField] ItemsOnShelves itemsOnShelves;

    public void RenderShop()
    {
        shopBackground.sprite = AssetBundleManager.Instance.GetShopSprite(GameManager.Instance.Game.Shop.BaseShop.SpriteName);

        shopTable.Initialize(GameManager.Instance.Game.Shop.BaseShop.District);
    }

    public void RenderItemsOnShelves()
    {
        itemsOnShelves.Initialize(GameManager.Instance.Game.Shop.GetSellableItems(true));
    }
}
