// Stand-in for Unity's engine: the UnityEngine.UI layout components (ScrollRect, layout groups).
// They keep their settings; nothing is laid out.
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public class ScrollRect : UIBehaviour
    {
        public bool vertical { get; set; } = true;

        /// <summary>0 is the left edge, 1 the right.</summary>
        public float horizontalNormalizedPosition { get; set; }

        /// <summary>0 is the bottom, 1 the top.</summary>
        public float verticalNormalizedPosition { get; set; }

        public Vector2 normalizedPosition
        {
            get => new Vector2(horizontalNormalizedPosition, verticalNormalizedPosition);
            set
            {
                horizontalNormalizedPosition = value.x;
                verticalNormalizedPosition = value.y;
            }
        }
    }

    public abstract class LayoutGroup : UIBehaviour
    {
    }

    public abstract class HorizontalOrVerticalLayoutGroup : LayoutGroup
    {
        public float spacing { get; set; }
    }

    public class HorizontalLayoutGroup : HorizontalOrVerticalLayoutGroup
    {
    }

    public class GridLayoutGroup : LayoutGroup
    {
        private int _constraintCount = 2;

        /// <summary>At least 1.</summary>
        public int constraintCount
        {
            get => _constraintCount;
            set => _constraintCount = Mathf.Max(1, value);
        }
    }
}
