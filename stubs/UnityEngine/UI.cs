// Stand-in for Unity's UI and event system (UnityEngine.UI, UnityEngine.EventSystems): state-only widgets,
// with presses, releases and clicks delivered by StandIn.Press, Release and Click as the event system
// would deliver them.
using System;
using System.Collections.Generic;

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);
    // Each clone gets its own copy, holding the listeners the original has when it is cloned.
    public abstract class UnityEventBase { internal abstract UnityEventBase Copy(); }
    public class UnityEvent : UnityEventBase
    {
        List<UnityAction> listeners = new List<UnityAction>();
        public void AddListener(UnityAction call) { listeners.Add(call); }
        public void RemoveAllListeners() { listeners.Clear(); }
        public void Invoke() { foreach (UnityAction a in listeners.ToArray()) a(); }
        internal override UnityEventBase Copy() { UnityEvent e = (UnityEvent)MemberwiseClone(); e.listeners = new List<UnityAction>(listeners); return e; }
    }
    public class UnityEvent<T0> : UnityEventBase
    {
        List<UnityAction<T0>> listeners = new List<UnityAction<T0>>();
        public void AddListener(UnityAction<T0> call) { listeners.Add(call); }
        public void RemoveAllListeners() { listeners.Clear(); }
        public void Invoke(T0 arg0) { foreach (UnityAction<T0> a in listeners.ToArray()) a(arg0); }
        internal override UnityEventBase Copy() { UnityEvent<T0> e = (UnityEvent<T0>)MemberwiseClone(); e.listeners = new List<UnityAction<T0>>(listeners); return e; }
    }
}

namespace UnityEngine.EventSystems
{
    public class BaseEventData { }
    public class PointerEventData : BaseEventData
    {
        public GameObject pointerPress;
        public Vector2 position;
        public int clickCount = 1;
    }
    public interface IEventSystemHandler { }
    public interface IPointerClickHandler : IEventSystemHandler { void OnPointerClick(PointerEventData eventData); }
    public interface IPointerEnterHandler : IEventSystemHandler { void OnPointerEnter(PointerEventData eventData); }
    public interface IPointerExitHandler : IEventSystemHandler { void OnPointerExit(PointerEventData eventData); }
    public interface IPointerDownHandler : IEventSystemHandler { void OnPointerDown(PointerEventData eventData); }
    public interface IPointerUpHandler : IEventSystemHandler { void OnPointerUp(PointerEventData eventData); }
}

namespace UnityEngine.UI
{
    public class Graphic : Behaviour { public Color color = Color.white; public bool raycastTarget = true; }
    public class Text : Graphic { public string text = ""; public int fontSize = 14; }
    public class Image : Graphic { public Sprite sprite; public float fillAmount = 1f; }
    public class RawImage : Graphic { public Texture texture; }
    public class Selectable : Behaviour { public bool interactable = true; }
    public class Button : Selectable, EventSystems.IPointerClickHandler
    {
        public class ButtonClickedEvent : Events.UnityEvent { }
        public ButtonClickedEvent onClick = new ButtonClickedEvent();
        /// <summary>
        /// Unity's Button.OnPointerClick returns at once for any pointer button but the left one.
        /// This stub ignores eventData, so every click it is given counts. Toggle below does the
        /// same. Here interactable alone stands for Unity's interactable check, which also weighs
        /// parent CanvasGroups.
        /// </summary>
        public void OnPointerClick(EventSystems.PointerEventData eventData) { if (interactable && isActiveAndEnabled) onClick.Invoke(); }
    }
    public class Toggle : Selectable, EventSystems.IPointerClickHandler
    {
        public class ToggleEvent : Events.UnityEvent<bool> { }
        public ToggleEvent onValueChanged = new ToggleEvent();
        bool on;
        public bool isOn { get { return on; } set { if (on == value) return; on = value; onValueChanged.Invoke(value); } }
        public void OnPointerClick(EventSystems.PointerEventData eventData) { if (interactable && isActiveAndEnabled) isOn = !isOn; }
    }
    public class Slider : Selectable
    {
        public class SliderEvent : Events.UnityEvent<float> { }
        public SliderEvent onValueChanged = new SliderEvent();
        /// <summary>
        /// minValue, maxValue and wholeNumbers are plain fields here, so changing them leaves value
        /// as it was. In Unity their setters clamp and round the current value again, which may
        /// fire onValueChanged.
        /// </summary>
        public float minValue, maxValue = 1f;
        public bool wholeNumbers;
        float current;
        public float value
        {
            get { return current; }
            set { float v = Mathf.Clamp(value, minValue, maxValue); if (wholeNumbers) v = Mathf.Round(v); if (v == current) return; current = v; onValueChanged.Invoke(v); }
        }
    }
    /// <summary>
    /// InputField.text is a plain field in this stub, so setting it raises no event. Unity's text
    /// setter fires onValueChanged.
    /// </summary>
    public class InputField : Selectable { public string text = ""; }
    public class Canvas : Behaviour { }
}
