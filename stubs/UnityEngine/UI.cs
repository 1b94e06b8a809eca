// Stand-in for the Unity engine (UnityEngine.UI): graphics (Text, Image) and controls (Button, Toggle); nothing is drawn.
using UnityEngine.Events;

namespace UnityEngine.UI
{
    [RequireComponent(typeof(RectTransform))]
    public abstract class Graphic : MonoBehaviour
    {
        [SerializeField]
        private Color _color = Color.white;
        [SerializeField]
        private Material _material;

        public Color color
        {
            get { return _color; }
            set { _color = value; }
        }

        /// <summary>The material itself, not a copy (shared by whoever holds it); without one set, a default one.</summary>
        public Material material
        {
            get
            {
                if (_material == null)
                {
                    _material = new Material("Default UI Material");
                }
                return _material;
            }
            set { _material = value; }
        }

        public RectTransform rectTransform { get { return transform as RectTransform; } }
    }

    public abstract class MaskableGraphic : Graphic
    {
    }

    public class Text : MaskableGraphic
    {
        [SerializeField]
        private string _text = "";

        public string text
        {
            get { return _text; }
            set { _text = value; }
        }
    }

    public class Image : MaskableGraphic
    {
    }

    public class Selectable : MonoBehaviour
    {
    }

    public class Button : Selectable
    {
        public class ButtonClickedEvent : UnityEvent
        {
        }

        private ButtonClickedEvent _onClick = new ButtonClickedEvent();

        /// <summary>Listeners called when the button is clicked (the host clicks by invoking it).</summary>
        public ButtonClickedEvent onClick
        {
            get { return _onClick; }
            set { _onClick = value; }
        }
    }

    public class Toggle : Selectable
    {
        public class ToggleEvent : UnityEvent<bool>
        {
        }

        private ToggleEvent _onValueChanged = new ToggleEvent();
        [SerializeField]
        private bool _isOn;

        public ToggleEvent onValueChanged
        {
            get { return _onValueChanged; }
            set { _onValueChanged = value; }
        }

        /// <summary>Setting a different value calls the onValueChanged listeners.</summary>
        public bool isOn
        {
            get { return _isOn; }
            set
            {
                if (_isOn == value)
                {
                    return;
                }
                _isOn = value;
                _onValueChanged.Invoke(value);
            }
        }
    }
}
