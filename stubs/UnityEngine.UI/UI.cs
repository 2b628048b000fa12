// Stand-in for the game engine's UI components (UnityEngine.UI): Image, Text, Button, ScrollRect,
// InputField. No drawing: each keeps the state the game's scripts set and read. Written from their
// callers; not the engine's code.
using UnityEngine.Events;

namespace UnityEngine.UI
{
    public class Image : Behaviour
    {
        public Sprite sprite;
        public Color color = Color.white;
    }

    public class Text : Behaviour
    {
        public string text;
        public Color color = Color.white;
    }

    public class Button : Behaviour
    {
        public UnityEvent onClick;
        public bool interactable = true;
        /// <summary>The Image on the button's object.</summary>
        public Image image => GetComponent<Image>();
    }

    public class ScrollRect : MonoBehaviour
    {
        public Vector2 velocity;
        /// <summary>1 at the top, 0 at the bottom.</summary>
        public float verticalNormalizedPosition = 1;

        /// <summary>Host side: a finger drags the view by dy (kept within 0..1); it moves until the finger lifts.</summary>
        public void Drag(float dy)
        {
            if (Input.touchCount == 0) Input.SetTouches(Vector2.zero);
            verticalNormalizedPosition = Mathf.Clamp(verticalNormalizedPosition + dy, 0, 1);
            velocity = new Vector2(0, dy);
        }

        /// <summary>Only a drag moves the view, so with no finger down it is at rest.</summary>
        void Update()
        {
            if (Input.touchCount == 0) velocity = Vector2.zero;
        }
    }

    public class InputField : Behaviour
    {
        string value = "";
        public UnityEvent<string> onValueChanged;
        /// <summary>Setting it, as typing does, fires onValueChanged.</summary>
        public string text
        {
            get => value;
            set { if (this.value == value) return; this.value = value; onValueChanged.Invoke(value); }
        }
    }
}
