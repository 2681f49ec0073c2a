/*
 * Each time the stamp is enabled, its Image sprite is set to the addon sprite for the current
 * shop's district.
 */
using UnityEngine;

public class TradeDetailsAddonForStamp : MonoBehaviour
{
    void OnEnable()
    {
        GetComponent<UnityEngine.UI.Image>().sprite = AssetBundleManager.Instance.GetHaggleBoardSpriteAddon(GameManager.Instance.Game.Shop.BaseShop.District);
    }
}
