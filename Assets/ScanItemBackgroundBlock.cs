/*
 * Writes one background text into each active TextMeshPro label on this object or its children.
 */
using UnityEngine;
using TMPro;

public class ScanItemBackgroundBlock : MonoBehaviour
{
    public void Initialize(string backgroundText)
    {
        foreach (var tmText in GetComponentsInChildren<TextMeshProUGUI>())
            tmText.text = backgroundText;
    }
}
