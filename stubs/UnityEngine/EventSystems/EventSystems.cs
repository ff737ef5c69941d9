// Stand-in for UnityEngine.EventSystems (EventSystem, input modules, event data, handler interfaces, ExecuteEvents): the engine can't run here; plain implementation for the project's scripts.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.EventSystems
{
    /// <summary>Base of the UI components. OnEnable/OnDisable are virtual so UI subclasses can extend them.</summary>
    public abstract class UIBehaviour : MonoBehaviour
    {
        protected virtual void OnEnable() { }
        protected virtual void OnDisable() { }

        public virtual bool IsActive() => isActiveAndEnabled;
    }

    public interface IEventSystemHandler { }
    public interface IPointerClickHandler : IEventSystemHandler { void OnPointerClick(PointerEventData eventData); }
    public interface IPointerDownHandler : IEventSystemHandler { void OnPointerDown(PointerEventData eventData); }
    public interface IPointerUpHandler : IEventSystemHandler { void OnPointerUp(PointerEventData eventData); }
    public interface IPointerEnterHandler : IEventSystemHandler { void OnPointerEnter(PointerEventData eventData); }
    public interface IPointerExitHandler : IEventSystemHandler { void OnPointerExit(PointerEventData eventData); }
    public interface ISelectHandler : IEventSystemHandler { void OnSelect(BaseEventData eventData); }
    public interface IDeselectHandler : IEventSystemHandler { void OnDeselect(BaseEventData eventData); }
    public interface IUpdateSelectedHandler : IEventSystemHandler { void OnUpdateSelected(BaseEventData eventData); }
    public interface ISubmitHandler : IEventSystemHandler { void OnSubmit(BaseEventData eventData); }

    public class BaseEventData
    {
        private readonly EventSystem eventSystem;

        public BaseEventData(EventSystem eventSystem) { this.eventSystem = eventSystem; }

        /// <summary>The event system's current selection; setting it selects through the event system.</summary>
        public GameObject selectedObject
        {
            get => eventSystem != null ? eventSystem.currentSelectedGameObject : null;
            set { if (eventSystem != null) eventSystem.SetSelectedGameObject(value, this); }
        }
    }

    /// <summary>A pointer (mouse or touch) event. There is no raycasting here: the host names the target GameObject.</summary>
    public class PointerEventData : BaseEventData
    {
        public PointerEventData(EventSystem eventSystem) : base(eventSystem) { }
    }

    /// <summary>
    /// Sends an event to the handlers on one GameObject: every active and enabled component of it
    /// that implements the handler interface. A host clicks a UI object with
    /// ExecuteEvents.Execute(go, new PointerEventData(EventSystem.current), ExecuteEvents.pointerClickHandler).
    /// </summary>
    public static class ExecuteEvents
    {
        public delegate void EventFunction<T1>(T1 handler, BaseEventData eventData);

        public static EventFunction<IPointerClickHandler> pointerClickHandler { get; } = (h, d) => h.OnPointerClick(d as PointerEventData);
        public static EventFunction<ISelectHandler> selectHandler { get; } = (h, d) => h.OnSelect(d);
        public static EventFunction<IDeselectHandler> deselectHandler { get; } = (h, d) => h.OnDeselect(d);
        public static EventFunction<IUpdateSelectedHandler> updateSelectedHandler { get; } = (h, d) => h.OnUpdateSelected(d);
        public static EventFunction<ISubmitHandler> submitHandler { get; } = (h, d) => h.OnSubmit(d);

        /// <summary>Calls functor on each handler of target; returns whether there was one. A handler's exception is logged.</summary>
        public static bool Execute<T>(GameObject target, BaseEventData eventData, EventFunction<T> functor) where T : IEventSystemHandler
        {
            if (target == null) return false;
            var handlers = new List<T>();
            foreach (Component c in target.components)
                if (c is T h && c && (!(c is Behaviour b) || b.isActiveAndEnabled)) handlers.Add(h);
            foreach (T h in handlers)
            {
                try { functor(h, eventData); }
                catch (Exception e) { Debug.LogException(e); }
            }
            return handlers.Count > 0;
        }

        /// <summary>Executes on the nearest object, from root up its parents, that has a handler; returns that object.</summary>
        public static GameObject ExecuteHierarchy<T>(GameObject root, BaseEventData eventData, EventFunction<T> callbackFunction) where T : IEventSystemHandler
        {
            for (Transform t = root != null ? root.transform : null; t != null; t = t.parent)
                if (Execute(t.gameObject, eventData, callbackFunction)) return t.gameObject;
            return null;
        }
    }

    /// <summary>
    /// Keeps the selected UI object. EventSystem.current is the most recently enabled one. Each frame
    /// it lets its input module process input and sends OnUpdateSelected to the selection.
    /// </summary>
    public class EventSystem : UIBehaviour
    {
        private static readonly List<EventSystem> enabledSystems = new List<EventSystem>();
        private GameObject selected;
        private bool selecting;

        public static EventSystem current => enabledSystems.Count > 0 ? enabledSystems[enabledSystems.Count - 1] : null;

        public GameObject currentSelectedGameObject => selected;

        /// <summary>
        /// Whether the mouse (or the touch of that finger) is over a UI graphic that takes raycasts: an
        /// active Graphic on a RectTransform whose rect holds the point (UI positions are screen pixels),
        /// unless a CanvasGroup on it or above doesn't block raycasts or an ICanvasRaycastFilter there
        /// turns the point down.
        /// </summary>
        public bool IsPointerOverGameObject() => IsPointerOver(Input.mousePosition);

        public bool IsPointerOverGameObject(int pointerId)
        {
            for (int i = 0; i < Input.touchCount; i++)
                if (Input.GetTouch(i).fingerId == pointerId) return IsPointerOver(Input.GetTouch(i).position);
            return false;
        }

        private static bool IsPointerOver(Vector2 point)
        {
            foreach (GameObject g in EngineLoop.FindAll())
            {
                UI.Graphic graphic = g.GetComponent<UI.Graphic>();
                if (graphic == null || !graphic.enabled || !(g.transform is RectTransform rectTransform)) continue;
                Rect rect = rectTransform.rect;
                Vector2 local = point - (Vector2)rectTransform.position;
                if (local.x < rect.x || local.x > rect.xMax || local.y < rect.y || local.y > rect.y + rect.height) continue;
                bool takes = true;
                for (Transform t = g.transform; t != null && takes; t = t.parent)
                {
                    CanvasGroup group = t.GetComponent<CanvasGroup>();
                    takes = (group == null || !group.enabled || group.blocksRaycasts)
                        && t.gameObject.components.OfType<ICanvasRaycastFilter>().All(filter => filter.IsRaycastLocationValid(point, null));
                }
                if (takes) return true;
            }
            return false;
        }

        public void SetSelectedGameObject(GameObject selected) => SetSelectedGameObject(selected, new BaseEventData(this));

        /// <summary>Sends OnDeselect to the old selection and OnSelect to the new one.</summary>
        public void SetSelectedGameObject(GameObject selected, BaseEventData pointer)
        {
            if (selecting)
            {
                Debug.LogError("Attempting to select " + (selected ? selected.name : "null") + " while already selecting an object.");
                return;
            }
            if (ReferenceEquals(selected, this.selected)) return;
            selecting = true;
            try
            {
                ExecuteEvents.Execute(this.selected, pointer, ExecuteEvents.deselectHandler);
                this.selected = selected;
                ExecuteEvents.Execute(selected, pointer, ExecuteEvents.selectHandler);
            }
            finally { selecting = false; }
        }

        protected override void OnEnable()
        {
            base.OnEnable();
            enabledSystems.Remove(this);
            enabledSystems.Add(this);
        }

        protected override void OnDisable()
        {
            enabledSystems.Remove(this);
            base.OnDisable();
        }

        private void Update()
        {
            if (current != this) return;
            BaseInputModule module = GetComponent<BaseInputModule>();
            if (module != null && module.isActiveAndEnabled) module.Process();
            if (selected) ExecuteEvents.Execute(selected, new BaseEventData(this), ExecuteEvents.updateSelectedHandler);
        }
    }

    /// <summary>An input module on the EventSystem's GameObject; the event system calls Process each frame.</summary>
    public abstract class BaseInputModule : UIBehaviour
    {
        protected EventSystem eventSystem => GetComponent<EventSystem>();

        public virtual void Process() { }
    }

    /// <summary>
    /// Pointer events come from the host (ExecuteEvents); this module moves the selection to the
    /// nearest selectable in the direction of a new push of the "Horizontal"/"Vertical" axes, and
    /// submits the selection on the "Submit" button.
    /// </summary>
    public class StandaloneInputModule : BaseInputModule
    {
        private Vector2 lastMove;

        public override void Process()
        {
            EventSystem system = eventSystem;
            Vector2 move = new Vector2(Input.GetAxisRaw("Horizontal"), Input.GetAxisRaw("Vertical"));
            if (system != null && system.currentSelectedGameObject && move != Vector2.zero && lastMove == Vector2.zero)
            {
                UI.Selectable next = system.currentSelectedGameObject.GetComponent<UI.Selectable>()?.FindSelectable(move);
                if (next != null) next.Select();
            }
            lastMove = move;
            if (system != null && system.currentSelectedGameObject && Input.GetButtonDown("Submit"))
                Submit(system.currentSelectedGameObject, new BaseEventData(system));
        }

        protected virtual void Submit(GameObject selected, BaseEventData eventData)
        {
            ExecuteEvents.Execute(selected, eventData, ExecuteEvents.submitHandler);
        }
    }
}
