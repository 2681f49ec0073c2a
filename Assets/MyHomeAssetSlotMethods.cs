/*
 * Holds shared home-asset constants and computes the localized enum name and a sell price. The
 * sell price is the asset Price multiplied by 0.5 and rounded through Utils.RoundToLong.
 */
using Localization;

public static class MyHomeAssetSlotMethods {

  public const float DEVALUATION_DISCOUNT = 0.5f;
  public const int STARTING_MYHOME_ASSET_ID = 0;

  public static string GetEnumName() {
    return MonoSingleton<LocalizationManager>.Instance.GetTextByKey("myHomeAssets");
  }
  
  public static long SellPrice(MyHomeAsset myHomeAsset) {
    return Utils.RoundToLong(myHomeAsset.Price * DEVALUATION_DISCOUNT);
  }

}
