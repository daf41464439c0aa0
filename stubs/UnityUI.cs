// Stand-in for Unity's UI and events (UnityEngine.UI, UnityEngine.Events): the widgets hold their
// values, nothing is drawn; the host clicks a button with onClick.Invoke().
using System.Collections.Generic;

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    public delegate void UnityAction<T0>(T0 arg0);

    public class UnityEvent
    {
        UnityAction calls;

        public void AddListener(UnityAction call) { calls += call; }
        public void RemoveListener(UnityAction call) { calls -= call; }
        public void Invoke() { calls?.Invoke(); }
    }

    public class UnityEvent<T0>
    {
        UnityAction<T0> calls;

        public void AddListener(UnityAction<T0> call) { calls += call; }
        public void Invoke(T0 arg0) { calls?.Invoke(arg0); }
    }
}

namespace UnityEngine.UI
{
    using UnityEngine.Events;

    public class Graphic : Behaviour
    {
        public Color color = Color.white;
    }

    public class Text : Graphic
    {
        public string text = string.Empty;
    }

    public class Image : Graphic
    {
        public float fillAmount = 1f;
    }

    public class Button : Behaviour
    {
        public UnityEvent onClick { get; } = new UnityEvent();
    }

    public class Dropdown : Behaviour
    {
        int selected;

        public List<OptionData> options { get; } = new List<OptionData>();
        public UnityEvent<int> onValueChanged { get; } = new UnityEvent<int>();

        public int value
        {
            get { return selected; }
            // Stores any number and always raises onValueChanged, unlike Unity's Dropdown, which
            // clamps the value to the options and raises nothing when it is unchanged.
            set
            {
                selected = value;
                onValueChanged.Invoke(value);
            }
        }

        public void AddOptions(List<OptionData> newOptions) { options.AddRange(newOptions); }

        public class OptionData
        {
            public string text;

            public OptionData(string text) { this.text = text; }
        }
    }
}
