// Stand-in for Unity's engine: the UI components (UnityEngine.UI) and events (UnityEngine.Events).
using System.Collections.Generic;
using UnityEngine.Events;

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    public class UnityEvent
    {
        readonly List<UnityAction> listeners = new List<UnityAction>();

        public void AddListener(UnityAction call)
        {
            listeners.Add(call);
        }

        // Each listener's exception is printed; invoked by the host, Destroys take effect right after.
        public void Invoke()
        {
            UnityAction[] calls = listeners.ToArray();
            Engine.HostEvent(() =>
            {
                foreach (UnityAction call in calls)
                    Engine.Run(call.Invoke);
            });
        }
    }
}

namespace UnityEngine.UI
{
    public class Graphic : Behaviour
    {
        public Color color { get; set; } = Color.white;
    }

    public class Text : Graphic
    {
        public string text { get; set; } = "";
    }

    public class Image : Graphic
    {
        float fill = 1;

        public Sprite sprite { get; set; }

        // Always within 0..1.
        public float fillAmount
        {
            get { return fill; }
            set { fill = Mathf.Clamp01(value); }
        }
    }

    public class Selectable : Behaviour
    {
        public bool interactable { get; set; } = true;
    }

    public class Button : Selectable
    {
        public ButtonClickedEvent onClick { get; } = new ButtonClickedEvent();

        public class ButtonClickedEvent : UnityEvent
        {
        }
    }

    public class Slider : Selectable
    {
        float current;

        // Always within 0..1, the default range.
        public float value
        {
            get { return current; }
            // Unlike Unity's Slider, setting this raises no onValueChanged event here.
            set { current = Mathf.Clamp01(value); }
        }
    }

    public class InputField : Selectable
    {
        /// <summary>
        /// Unlike Unity's InputField, setting the text raises no onValueChanged event here.
        /// </summary>
        public string text { get; set; } = "";
    }
}
