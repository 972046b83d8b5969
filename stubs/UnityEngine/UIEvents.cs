// Stand-in for UnityEngine.Events (UnityAction, UnityEvent) and UnityEngine.EventSystems (EventSystem,
// PointerEventData, the pointer and drag handler interfaces, ExecuteEvents, UIBehaviour), written for this project.
// Plain stand-in, not Unity's code. There is no screen hit-testing: the host delivers pointer events to the objects
// it means (ExecuteEvents.Execute), and tells the EventSystem whether the pointer is over UI (PointerOverUI).
using System.Collections.Generic;

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);

    /// <summary>A list of listeners called in the order they were added.</summary>
    public class UnityEvent
    {
        readonly List<UnityAction> calls = new List<UnityAction>();
        public void AddListener(UnityAction call) { if (call != null) calls.Add(call); }
        /// <summary>Calls every listener present when the call starts (listeners added meanwhile wait for the next).</summary>
        public void Invoke() { foreach (UnityAction c in calls.ToArray()) c(); }
    }
}

namespace UnityEngine.EventSystems
{
    public interface IEventSystemHandler { }
    public interface IPointerDownHandler : IEventSystemHandler { void OnPointerDown(PointerEventData eventData); }
    public interface IPointerUpHandler : IEventSystemHandler { void OnPointerUp(PointerEventData eventData); }
    public interface IPointerClickHandler : IEventSystemHandler { void OnPointerClick(PointerEventData eventData); }
    public interface IBeginDragHandler : IEventSystemHandler { void OnBeginDrag(PointerEventData eventData); }
    public interface IDragHandler : IEventSystemHandler { void OnDrag(PointerEventData eventData); }
    public interface IEndDragHandler : IEventSystemHandler { void OnEndDrag(PointerEventData eventData); }

    public class BaseEventData
    {
        public BaseEventData(EventSystem eventSystem) { }
    }

    /// <summary>Always the left button, as the host only presses that one.</summary>
    public class PointerEventData : BaseEventData
    {
        public PointerEventData(EventSystem eventSystem) : base(eventSystem) { }
        public Vector2 position;
        public Vector2 delta;
        public Vector2 pressPosition;
    }

    /// <summary>Base of the UI components; IsActive is "active in hierarchy and enabled".</summary>
    public abstract class UIBehaviour : MonoBehaviour
    {
        public virtual bool IsActive() => isActiveAndEnabled;
    }

    /// <summary>Sends an event to every enabled component of a GameObject that handles it, as Unity's ExecuteEvents does.</summary>
    public static class ExecuteEvents
    {
        public delegate void EventFunction<T1>(T1 handler, BaseEventData eventData);

        public static readonly EventFunction<IPointerDownHandler> pointerDownHandler = (h, e) => h.OnPointerDown((PointerEventData)e);
        public static readonly EventFunction<IPointerUpHandler> pointerUpHandler = (h, e) => h.OnPointerUp((PointerEventData)e);
        public static readonly EventFunction<IPointerClickHandler> pointerClickHandler = (h, e) => h.OnPointerClick((PointerEventData)e);
        public static readonly EventFunction<IBeginDragHandler> beginDragHandler = (h, e) => h.OnBeginDrag((PointerEventData)e);
        public static readonly EventFunction<IDragHandler> dragHandler = (h, e) => h.OnDrag((PointerEventData)e);
        public static readonly EventFunction<IEndDragHandler> endDragHandler = (h, e) => h.OnEndDrag((PointerEventData)e);

        /// <summary>Returns true when at least one handler got the event.</summary>
        public static bool Execute<T>(GameObject target, BaseEventData eventData, EventFunction<T> functor) where T : IEventSystemHandler
        {
            if (target == null || !target.activeInHierarchy) return false;
            bool any = false;
            foreach (Component c in target.GetComponents<Component>())
            {
                if (!(c is T handler)) continue;
                if (c is Behaviour b && !b.isActiveAndEnabled) continue;
                functor(handler, eventData);
                any = true;
            }
            return any;
        }
    }

    /// <summary>
    /// The UI event hub. <see cref="current"/> is the most recently enabled EventSystem still enabled.
    /// currentSelectedGameObject is set when a Selectable is pressed; a new mouse press that is not over UI clears it
    /// in that same frame (Unity's input module does so before scripts' Update).
    /// </summary>
    public class EventSystem : UIBehaviour
    {
        static readonly List<EventSystem> systems = new List<EventSystem>();

        public static EventSystem current
        {
            get
            {
                for (int i = systems.Count - 1; i >= 0; i--)
                    if (systems[i] != null && systems[i].isActiveAndEnabled) return systems[i];
                return null;
            }
        }

        /// <summary>Stand-in only (not Unity's API): whether the pointer is over a UI element now. The host sets it.</summary>
        public bool PointerOverUI { get; set; }

        [System.NonSerialized] GameObject selected;
        [System.NonSerialized] int clearedFrame = -1;

        public GameObject currentSelectedGameObject
        {
            get
            {
                if (clearedFrame != Engine.Frame && Input.GetMouseButtonDown(0) && !PointerOverUI)
                {
                    clearedFrame = Engine.Frame;
                    selected = null;
                }
                return selected;
            }
        }

        public void SetSelectedGameObject(GameObject selected)
        {
            this.selected = selected;
            clearedFrame = Engine.Frame;   // a press handled this frame keeps its selection
        }

        void Update() { _ = currentSelectedGameObject; }   // applies the press rule even when no script asks

        public bool IsPointerOverGameObject(int pointerId) => PointerOverUI;

        void OnEnable()
        {
            systems.RemoveAll(s => s == null || s == this);
            systems.Add(this);
        }

        void OnDisable() { systems.Remove(this); }
    }
}
