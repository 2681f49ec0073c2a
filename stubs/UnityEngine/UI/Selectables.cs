// Stand-in for Unity's engine: the UnityEngine.UI controls (Selectable, Button, Toggle, Slider,
// Scrollbar). They keep their values and fire their events as Unity does: a Button's onClick
// keeps its listeners; setting Toggle.isOn or Slider.value fires onValueChanged only when the
// value changes. Nothing is drawn.
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public struct SpriteState
    {
        public Sprite pressedSprite { get; set; }
    }

    public class Selectable : UIBehaviour
    {
        private bool _interactable = true;

        /// <summary>Turning it off deselects the object if it was selected.</summary>
        public bool interactable
        {
            get => _interactable;
            set
            {
                if (_interactable == value)
                    return;
                _interactable = value;
                if (!value && EventSystem.current != null && EventSystem.current.currentSelectedGameObject == gameObject)
                    EventSystem.current.SetSelectedGameObject(null);
            }
        }

        public SpriteState spriteState { get; set; }

        /// <summary>No CanvasGroup here can forbid it, so this is interactable.</summary>
        public virtual bool IsInteractable() => _interactable;
    }

    public class Button : Selectable
    {
        public class ButtonClickedEvent : UnityEvent { }

        public ButtonClickedEvent onClick { get; set; } = new ButtonClickedEvent();
    }

    public class Toggle : Selectable
    {
        public class ToggleEvent : UnityEvent<bool> { }

        private bool _isOn;

        public ToggleEvent onValueChanged = new ToggleEvent();

        public bool isOn
        {
            get => _isOn;
            set
            {
                if (_isOn == value)
                    return;
                _isOn = value;
                onValueChanged.Invoke(value);
            }
        }
    }

    public class Slider : Selectable
    {
        public class SliderEvent : UnityEvent<float> { }

        private float _minValue;
        private float _maxValue = 1f;
        private float _value;

        public SliderEvent onValueChanged { get; set; } = new SliderEvent();

        /// <summary>A new range clamps the value into it (firing onValueChanged if that moves it).</summary>
        public float minValue
        {
            get => _minValue;
            set { if (_minValue != value) { _minValue = value; Set(_value); } }
        }

        public float maxValue
        {
            get => _maxValue;
            set { if (_maxValue != value) { _maxValue = value; Set(_value); } }
        }

        /// <summary>Clamped to the range.</summary>
        public virtual float value
        {
            get => _value;
            set => Set(value);
        }

        private void Set(float input)
        {
            float newValue = Mathf.Clamp(input, _minValue, _maxValue);
            if (_value == newValue)
                return;
            _value = newValue;
            onValueChanged.Invoke(newValue);
        }
    }

    public class Scrollbar : Selectable
    {
        private float _value;
        private float _size = 0.2f;

        /// <summary>0 to 1.</summary>
        public float value
        {
            get => _value;
            set => _value = Mathf.Clamp(value, 0f, 1f);
        }

        /// <summary>The visible fraction of the content, 0 to 1; nothing is laid out here, so it keeps what it is given.</summary>
        public float size
        {
            get => _size;
            set => _size = Mathf.Clamp(value, 0f, 1f);
        }
    }
}
