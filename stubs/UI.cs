// Stand-in for Unity's UI and events assemblies (not the real engine): widgets keep their values;
// a click is the host invoking a button's onClick.
using System;
using System.Collections.Generic;

namespace UnityEngine.Events
{
    public class UnityEvent
    {
        readonly List<Action> listeners = new List<Action>();
        readonly List<(Object target, string method, Object argument)> persistent = new List<(Object, string, Object)>();

        public void AddListener(Action call) => listeners.Add(call);

        /// <summary>A call wired in the editor: a method by name on a target, with an optional object argument.</summary>
        public void AddPersistentListener(Object target, string method, Object argument = null) =>
            persistent.Add((target, method, argument));

        /// <summary>Copies the calls; persistent targets and arguments go through map, as Instantiate remaps them.</summary>
        internal UnityEvent CopyInto(UnityEvent copy, Func<Object, Object> map)
        {
            copy.listeners.AddRange(listeners);
            foreach (var (target, method, argument) in persistent)
                copy.persistent.Add((map(target), method, map(argument)));
            return copy;
        }

        public void Invoke()
        {
            foreach (var call in listeners.ToArray()) call();
            foreach (var (target, method, argument) in persistent.ToArray())
                if (target is Component c && c)
                    Engine.Call(c, method, argument, argument is object);
        }
    }
}

namespace UnityEngine.UI
{
    public class Graphic : MonoBehaviour
    {
        public Color color = Color.white;
    }

    public class Text : Graphic
    {
        public string text = "";
    }

    public class Image : Graphic
    {
        public float fillAmount = 1;
        public Sprite sprite, overrideSprite;
    }

    public class Selectable : MonoBehaviour
    {
        public bool interactable = true;
        public Graphic targetGraphic;
    }

    public class Button : Selectable
    {
        public class ButtonClickedEvent : Events.UnityEvent { }
        public ButtonClickedEvent onClick = new ButtonClickedEvent();
    }

    public class Toggle : Selectable
    {
        public bool isOn;
        public Events.UnityEvent onValueChanged = new Events.UnityEvent();
    }

    public class Slider : Selectable
    {
        public float value;
    }

    public class ScrollRect : MonoBehaviour
    {
        public RectTransform content;
        public bool horizontal = true, vertical = true;
        public float horizontalNormalizedPosition, verticalNormalizedPosition;
    }
}

namespace UnityEngine
{
    public class Canvas : Behaviour { }
}
