// Stand-in for TextMesh Pro (namespace TMPro): text components, the input field and font assets.
// They keep their values; nothing is drawn, and the measured sizes are plain estimates.
using System;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace TMPro
{
    [Flags]
    public enum FontStyles
    {
        Normal = 0,
        Bold = 1,
        Italic = 2,
        Underline = 4,
        LowerCase = 8,
        UpperCase = 16,
        SmallCaps = 32,
        Strikethrough = 64,
        Superscript = 128,
        Subscript = 256,
        Highlight = 512
    }

    public class TMP_FontAsset : ScriptableObject
    {
    }

    public abstract class TMP_Text : MaskableGraphic
    {
        private string _text = "";

        public virtual string text
        {
            get => _text;
            set => _text = value ?? "";
        }

        public TMP_FontAsset font { get; set; }
        public float fontSize { get; set; } = 36f;
        public FontStyles fontStyle { get; set; }
        public float characterSpacing { get; set; }
        public float lineSpacing { get; set; }

        /// <summary>An estimate: half the font size per character, rich-text tags counted.</summary>
        public float preferredWidth => _text.Length * fontSize * 0.5f;
    }

    public class TextMeshProUGUI : TMP_Text
    {
    }

    public class TMP_InputField : Selectable
    {
        public class OnChangeEvent : UnityEvent<string> { }

        private string _text = "";

        public class SelectionEvent : UnityEvent<string> { }

        public OnChangeEvent onValueChanged { get; set; } = new OnChangeEvent();

        /// <summary>Raised by the start when the user clicks into the field and when the user leaves it.</summary>
        public SelectionEvent onSelect { get; set; } = new SelectionEvent();
        public SelectionEvent onDeselect { get; set; } = new SelectionEvent();

        public TouchScreenKeyboardType keyboardType { get; set; }

        /// <summary>Setting a different text fires onValueChanged.</summary>
        public string text
        {
            get => _text;
            set
            {
                if (_text == value)
                    return;
                _text = value ?? "";
                onValueChanged.Invoke(_text);
            }
        }
    }
}
