// Stand-in for the Unity engine (UnityEngine): materials, sprites, renderers, particle systems and the canvas (nothing is drawn).
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>A shader's float properties by name.</summary>
    public class Material : Object
    {
        private readonly Dictionary<string, float> _floats = new Dictionary<string, float>();

        public Material(string name)
        {
            this.name = name;
        }

        /// <summary>0 when the property was never set.</summary>
        public float GetFloat(string name)
        {
            float value;
            return _floats.TryGetValue(name, out value) ? value : 0f;
        }

        public void SetFloat(string name, float value)
        {
            _floats[name] = value;
        }
    }

    /// <summary>A blank sprite of a size in pixels.</summary>
    public class Sprite : Object
    {
        private Rect _rect;

        public Rect rect { get { return _rect; } }

        public static Sprite Create(string name, float width, float height)
        {
            return new Sprite { name = name, _rect = new Rect(0f, 0f, width, height) };
        }
    }

    public class Renderer : Component
    {
        private Material _material;

        /// <summary>This renderer's own material, made on first use.</summary>
        public Material material
        {
            get
            {
                if (_material == null)
                {
                    _material = new Material("Default-Material");
                }
                return _material;
            }
        }
    }

    public class SpriteRenderer : Renderer
    {
        [SerializeField]
        private Color _color = Color.white;
        [SerializeField]
        private Sprite _sprite;

        public Color color
        {
            get { return _color; }
            set { _color = value; }
        }

        public Sprite sprite
        {
            get { return _sprite; }
            set { _sprite = value; }
        }
    }

    public class ParticleSystem : Component
    {
        [SerializeField]
        private Color _startColor = Color.white;

        /// <summary>Colour of the particles emitted from now on.</summary>
        public Color startColor
        {
            get { return _startColor; }
            set { _startColor = value; }
        }

        /// <summary>Particles are not simulated.</summary>
        public void Play()
        {
        }
    }

    /// <summary>The root of a UI; its GameObject carries a RectTransform.</summary>
    [RequireComponent(typeof(RectTransform))]
    public class Canvas : Behaviour
    {
    }
}
