/*
 * Rebuilds the four layered my-home images (background, house, garden, vehicle) each time the
 * object is enabled. For each slot it reads the chosen asset id from the saved game, looks up that
 * asset's record in the database to get its sprite name, and loads the sprite through the asset
 * bundle manager.
 */
using UnityEngine;
using UnityEngine.UI;

public class MyHomeSectionBackground : MonoBehaviour
{
    [SerializeField] private Image backgroundImage;
    [SerializeField] private Image houseImage;
    [SerializeField] private Image gardenImage;
    [SerializeField] private Image vehicleImage;

    private void OnEnable()
    {
        Initialize();
    }

    /// <summary>
    /// Public so that callers can refresh the images without disabling and re-enabling the object.
    /// </summary>
    public void Initialize()
    {
        // background
        backgroundImage.sprite = AssetBundleManager.Instance.GetMyHomeSprite(MyHomeAssetSlot.BACKGROUND,
            DatabaseManager.Instance.DataService.GetMyHomeBackground(GameManager.Instance.Game.MyHome.GetChosenAssetId(MyHomeAssetSlot.BACKGROUND)).SpriteName);

        // house
        houseImage.sprite = AssetBundleManager.Instance.GetMyHomeSprite(MyHomeAssetSlot.HOUSE,
            DatabaseManager.Instance.DataService.GetMyHomeHouse(GameManager.Instance.Game.MyHome.GetChosenAssetId(MyHomeAssetSlot.HOUSE)).SpriteName);

        // garden
        gardenImage.sprite = AssetBundleManager.Instance.GetMyHomeSprite(MyHomeAssetSlot.GARDEN,
            DatabaseManager.Instance.DataService.GetMyHomeGarden(GameManager.Instance.Game.MyHome.GetChosenAssetId(MyHomeAssetSlot.GARDEN)).SpriteName);

        // vehicle
        vehicleImage.sprite = AssetBundleManager.Instance.GetMyHomeSprite(MyHomeAssetSlot.VEHICLE,
            DatabaseManager.Instance.DataService.GetMyHomeVehicle(GameManager.Instance.Game.MyHome.GetChosenAssetId(MyHomeAssetSlot.VEHICLE)).SpriteName);
    }
}
