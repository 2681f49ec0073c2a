/*
 * On Start, gives every TextMeshProUGUI under this object, inactive ones included, the assigned
 * font and resets its character spacing, line spacing and style to defaults.
 */
using TMPro;
using UnityEngine;

/// <summary>
/// Designed for converting TMP ASSETS into another font
/// </summary>
public class FontChanger : MonoBehaviour 
{
    [SerializeField]
    private TMP_FontAsset newFont;

    void Start()
    {
        TextMeshProUGUI[] texts = transform.GetComponentsInChildren<TextMeshProUGUI>(true);
        foreach(TextMeshProUGUI text in texts)
        {
            text.font = newFont;
            text.characterSpacing = 0f;
            text.lineSpacing = 0f;
            text.fontStyle = FontStyles.Normal;
        }
    }
}
