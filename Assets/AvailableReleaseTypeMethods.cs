/*
 * Turns the available-release flag into ticker text: a localized string for PRODUCTION, and an
 * empty string for NONE or, with a logged error, for any other value.
 */
using Localization;
using UnityEngine;

public static class AvailableReleaseTypeMethods
{
  public static string GetMessage(this AvailableReleaseType availableReleaseType)
  {
    if (availableReleaseType == AvailableReleaseType.NONE)
      return "";
    if (availableReleaseType == AvailableReleaseType.PRODUCTION)
      return MonoSingleton<LocalizationManager>.Instance.GetTextByKey("availableReleaseProduction");
    Debug.LogError("GetMessage - Unknown availableReleaseType:" + availableReleaseType.ToString());
    return "";
  }
}
