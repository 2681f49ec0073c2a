/*
 * Sets a tablet button's label text and its enabled look: label colour, clickability and drop
 * shadow all follow one flag.
 */
using Localization;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class TabletButton : MonoBehaviour
{
    [SerializeField] GameObject shadow;
    [SerializeField] TextMeshProUGUI buttonLabel;
    [SerializeField] Color32 enabledButtonLabelColor = Color.white;
    [SerializeField] Color32 disabledButtonLabelColor = Color.white;

	public void Initialize(string labelText, bool isEnabled)
    {
        // Text set from code clashes with an active localization component on the label, so that
        // case is logged, but the text is still written.
        if (buttonLabel.GetComponent<UILocalization>() && buttonLabel.GetComponent<UILocalization>().isActiveAndEnabled)
        {
            Debug.LogError("Tentativo di valorizzazione testo da codice con component UILocalization attivo!");
        }
        buttonLabel.text = labelText;
        SetEnabled(isEnabled);
    }

    public void SetEnabled(bool isEnabled)
    {
        buttonLabel.color = isEnabled ? enabledButtonLabelColor : disabledButtonLabelColor;
        GetComponent<Button>().interactable = isEnabled;
        // The shadow shows only while the button is enabled.
        shadow.SetActive(isEnabled);
    }
}
