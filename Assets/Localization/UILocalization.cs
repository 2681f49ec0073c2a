using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace Localization
{
    /// <summary>
    /// Put on a label to show the text of a key in the current language. The label is the text
    /// component of the kind textType names, on the same object. Code that sets such a label
    /// itself clashes with this (TabletButton logs it).
    /// </summary>
    public class UILocalization : MonoBehaviour
    {
        [SerializeField]
        private string key;

        [SerializeField]
        private TextType textType = TextType.TextMeshPro;

        /// <summary>
        /// Run on each enable, so a label shown again after a language change is relabelled.
        /// </summary>
        private void OnEnable()
        {
            string text = LocalizationManager.Instance.GetTextByKey(key);
            switch (textType)
            {
                case TextType.UiText:
                    GetComponent<Text>().text = text;
                    break;
                case TextType.TextMeshPro:
                    GetComponent<TMP_Text>().text = text;
                    break;
            }
        }
    }
}
