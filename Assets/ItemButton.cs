/*
 * Tints an item button's border and icon, and sets whether the button can be clicked. Locked items
 * are shown in red; disabled buttons get low alpha. SetEnabled gives the same result as
 * SetLockButton with isLocked false.
 */
using UnityEngine;
using UnityEngine.UI;

public class ItemButton : MonoBehaviour
{
    [SerializeField] private Image borderImage;
    [SerializeField] private Image iconImage;

    /// <summary>
    /// The two locked reds share their RGB values and differ only in alpha: 255 for enabled, 90 for
    /// disabled.
    /// </summary>
    private static readonly Color32 RED_FOR_LOCKED_ICON = new Color32(173, 69, 69, 255);
    private static readonly Color32 RED_FOR_LOCKED_ICON_DISABLED = new Color32(173, 69, 69, 90);
    private static readonly Color32 BUTTON_DISABLED_COLOR = new Color32(255, 255, 255, 90);

    /// <summary>
    /// Example: isLocked true with isEnabled false gives red at alpha 90 on both images, and the
    /// Button becomes non-interactable.
    /// </summary>
    public void SetLockButton(bool isLocked, bool isEnabled)
    {
        if (isLocked)
        {
            borderImage.color = isEnabled ? RED_FOR_LOCKED_ICON : RED_FOR_LOCKED_ICON_DISABLED;
            iconImage.color = isEnabled ? RED_FOR_LOCKED_ICON : RED_FOR_LOCKED_ICON_DISABLED;
        }
        else
        {
            borderImage.color = isEnabled ? (Color32)Color.white : BUTTON_DISABLED_COLOR;
            iconImage.color = isEnabled ? (Color32)Color.white : BUTTON_DISABLED_COLOR;
        }

        gameObject.GetComponent<Button>().interactable = isEnabled;
    }

    public void SetEnabled(bool isEnabled)
    {
        borderImage.color = isEnabled ? (Color32)Color.white : BUTTON_DISABLED_COLOR;
        iconImage.color = isEnabled ? (Color32)Color.white : BUTTON_DISABLED_COLOR;

        gameObject.GetComponent<Button>().interactable = isEnabled;
    }
}
