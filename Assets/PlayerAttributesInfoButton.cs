/*
 * Opens a generic window with the localized "characterAttributes" title and the character
 * attributes help text.
 */
using UnityEngine;
using TMPro;
using UnityEngine.UI;
using Localization;

public class PlayerAttributesInfoButton : MonoBehaviour
{
    public void InfoButton()
    {
        AllWindowsCanvas.Instance.ShowGenericWindow(TextService.Capitalize(LocalizationManager.Instance.GetTextByKey("characterAttributes")), TextService.GetCharacterAttributesHelp(), true);
    }
}
