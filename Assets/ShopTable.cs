/*
 * Skins the shop counter for a district: each image and each of the four buttons gets sprites
 * looked up in AssetBundleManager by district, so changing district only needs another Initialize
 * call.
 */
using UnityEngine;
using UnityEngine.UI;

public class ShopTable : MonoBehaviour
{
    [SerializeField] Image table;
    [SerializeField] Image mat;
    [SerializeField] Image tabletHandler;
    [SerializeField] Image arrowConnector;
    [SerializeField] Image offerDisplay;
    [SerializeField] GameObject vButton;
    [SerializeField] GameObject xButton;
    [SerializeField] GameObject arrowUpButton;
    [SerializeField] GameObject arrowDownButton;

    public void Initialize(District shopDistrict)
    {
        // The table, mat, tablet handler, arrow connector and display are plain images with one
        // sprite each.
        table.sprite = AssetBundleManager.Instance.GetTableSprite(shopDistrict);
        mat.sprite = AssetBundleManager.Instance.GetMatSprite(shopDistrict);
        tabletHandler.sprite = AssetBundleManager.Instance.GetTabletHandlerSprite(shopDistrict);
        arrowConnector.sprite = AssetBundleManager.Instance.GetArrowConnectorSprite(shopDistrict);
        offerDisplay.sprite = AssetBundleManager.Instance.GetDisplaySprite(shopDistrict);

        SetButtonSprites(vButton, 
            AssetBundleManager.Instance.GetVButtonSprite(shopDistrict), 
            AssetBundleManager.Instance.GetVButtonPushSprite(shopDistrict));

        SetButtonSprites(xButton,
            AssetBundleManager.Instance.GetXButtonSprite(shopDistrict),
            AssetBundleManager.Instance.GetXButtonPushSprite(shopDistrict));

        SetButtonSprites(arrowUpButton,
            AssetBundleManager.Instance.GetArrowUpSprite(shopDistrict),
            AssetBundleManager.Instance.GetArrowUpPushSprite(shopDistrict));

        SetButtonSprites(arrowDownButton,
            AssetBundleManager.Instance.GetArrowDownSprite(shopDistrict),
            AssetBundleManager.Instance.GetArrowDownPushSprite(shopDistrict));
    }

    /// <summary>
    /// Sets the resting sprite on the Image and builds a fresh SpriteState that carries only the
    /// pressed sprite, so the button's highlighted, selected and disabled sprites are cleared on
    /// each call. The pressed sprite shows only when the Button uses a sprite-swap transition.
    /// </summary>
    private void SetButtonSprites(GameObject button, Sprite normalButtonSprite, Sprite pushedButtonSprite)
    {
        button.GetComponent<Image>().sprite = normalButtonSprite;

        SpriteState spriteState = new SpriteState();
        spriteState.pressedSprite = pushedButtonSprite;
        button.GetComponent<Button>().spriteState = spriteState;
    }

}
