// Stand-in for UnityEngine.UI and UnityEngine.Events: Button, Text, Image, Scrollbar, Slider,
// GridLayoutGroup, UnityEvent; only the members the game's scripts use.
using System.Collections.Generic;

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    public class UnityEvent
    {
        readonly List<UnityAction> listeners = new List<UnityAction>();
        public void AddListener(UnityAction a) => listeners.Add(a);
        public void RemoveAllListeners() => listeners.Clear();
        public void Invoke() { foreach (var a in listeners.ToArray()) a(); }
    }
}

namespace UnityEngine.UI
{
    using UnityEngine.Events;

    public class Graphic : Behaviour { public Color color = Color.white; }

    public class Text : Graphic { public string text = ""; }

    public class Image : Graphic
    {
        public Sprite sprite;
        public float fillAmount = 1f;
    }

    public class Button : Behaviour
    {
        public class ButtonClickedEvent : UnityEvent { }
        public ButtonClickedEvent onClick = new ButtonClickedEvent();
        public bool interactable = true;
    }

    /// <summary>
    /// A value outside 0 to 1 stays as set here, unlike Unity, whose Scrollbar clamps it to that
    /// range.
    /// </summary>
    public class Scrollbar : Behaviour { public float value; }
    public class Slider : Behaviour { public float value; }
    public class RectOffset { public int left; }
    public class GridLayoutGroup : Behaviour { public RectOffset padding = new RectOffset(); }
}
