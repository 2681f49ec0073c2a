// Stand-in for Unity's engine: the UI graphics (UnityEngine.UI Graphic, Image, Text) and the
// Canvas. They keep their values; nothing is drawn.
using UnityEngine.EventSystems;

namespace UnityEngine
{
    public class Canvas : Behaviour
    {
        public Camera worldCamera { get; set; }
    }
}

namespace UnityEngine.UI
{
    public abstract class Graphic : UIBehaviour
    {
        public virtual Color color { get; set; } = Color.white;

        public RectTransform rectTransform => transform as RectTransform;
    }

    public abstract class MaskableGraphic : Graphic
    {
    }

    public class Image : MaskableGraphic
    {
        private float _fillAmount = 1f;

        [SerializeField] private Sprite m_Sprite;

        /// <summary>The scene's sprite (m_Sprite) until the code sets another.</summary>
        public Sprite sprite { get => m_Sprite; set => m_Sprite = value; }

        /// <summary>0 to 1.</summary>
        public float fillAmount
        {
            get => _fillAmount;
            set => _fillAmount = Mathf.Clamp(value, 0f, 1f);
        }
    }

    /// <summary>The legacy UI text.</summary>
    public class Text : MaskableGraphic
    {
        public virtual string text { get; set; } = "";
    }
}
