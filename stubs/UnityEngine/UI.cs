// Stand-in for the engine's UI controls and events (UnityEngine.UI, UnityEngine.Events): values
// only, nothing is drawn. Setting a toggle or slider to a new value calls its listeners.
using System.Collections.Generic;
using UnityEngine.Events;

namespace UnityEngine.Events
{
    public delegate void UnityAction<T0>(T0 arg0);
    public delegate void UnityAction<T0, T1>(T0 arg0, T1 arg1);

    public class UnityEvent<T0>
    {
        private readonly List<UnityAction<T0>> listeners = new List<UnityAction<T0>>();

        public void AddListener(UnityAction<T0> call) => listeners.Add(call);

        public void Invoke(T0 arg0)
        {
            foreach (UnityAction<T0> call in listeners.ToArray()) call(arg0);
        }
    }
}

namespace UnityEngine.UI
{
    public class Graphic : Behaviour
    {
        public Color color = Color.white;

        /// <summary>
        /// Does nothing here; in Unity it marks the graphic's layout, vertices and material for
        /// rebuild.
        /// </summary>
        public void SetAllDirty() { }
    }

    public class Text : Graphic
    {
        private string value = string.Empty;
        public Font font;

        /// <summary>Null is kept as an empty text, as the engine does.</summary>
        public string text { get => value; set => this.value = value ?? string.Empty; }
    }

    public class Image : Graphic
    {
        public Sprite sprite;
    }

    public class Selectable : Behaviour
    {
        public enum Transition { None, ColorTint, SpriteSwap, Animation }

        public bool interactable = true;
        public Transition transition = Transition.ColorTint;

        /// <summary>The Image on the control's own object.</summary>
        public Image image => GetComponent<Image>();
    }

    public class Button : Selectable { }

    public class InputField : Selectable
    {
        public string text = string.Empty;
        public bool readOnly;
    }

    public class Toggle : Selectable
    {
        private bool value;
        public UnityEvent<bool> onValueChanged = new UnityEvent<bool>();

        public bool isOn
        {
            get => value;
            set
            {
                if (this.value == value) return;
                this.value = value;
                onValueChanged.Invoke(value);
            }
        }
    }

    public class Slider : Selectable
    {
        private float current;
        public UnityEvent<float> onValueChanged = new UnityEvent<float>();

        public float value
        {
            get => current;
            set
            {
                // The value is not clamped here; Unity's slider clamps it to its minimum and
                // maximum first.
                if (current == value) return;
                current = value;
                onValueChanged.Invoke(value);
            }
        }
    }
}
