// Stand-in for UnityEngine.EventSystems: EventSystem.current with the selected object and
// IsPointerOverGameObject, pointer enter/exit/down/up/click sent to the UI object under the
// pointer (the top-most raycast-target Graphic whose screen rectangle holds Input.mousePosition),
// and EventTrigger.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.Events;
using UnityEngine.UI;

namespace UnityEngine.EventSystems
{
    public interface IEventSystemHandler { }
    public interface IPointerEnterHandler : IEventSystemHandler { void OnPointerEnter(PointerEventData eventData); }
    public interface IPointerExitHandler : IEventSystemHandler { void OnPointerExit(PointerEventData eventData); }
    public interface IPointerDownHandler : IEventSystemHandler { void OnPointerDown(PointerEventData eventData); }
    public interface IPointerUpHandler : IEventSystemHandler { void OnPointerUp(PointerEventData eventData); }
    public interface IPointerClickHandler : IEventSystemHandler { void OnPointerClick(PointerEventData eventData); }
    public interface ISelectHandler : IEventSystemHandler { void OnSelect(BaseEventData eventData); }
    public interface IDeselectHandler : IEventSystemHandler { void OnDeselect(BaseEventData eventData); }

    public class BaseEventData
    {
        /// <summary>
        /// The event system argument is dropped; Unity's BaseEventData keeps it.
        /// </summary>
        public BaseEventData(EventSystem eventSystem) { }
    }
    public class PointerEventData : BaseEventData
    {
        public PointerEventData(EventSystem eventSystem) : base(eventSystem) { }
        /// <summary>
        /// Only the position is carried; Unity's PointerEventData also holds the button, click
        /// count and press target.
        /// </summary>
        public Vector2 position { get; set; }
    }

    /// <summary>
    /// Only pointer events; Unity's enum also has drag, drop, scroll, select and more.
    /// </summary>
    public enum EventTriggerType { PointerEnter = 0, PointerExit = 1, PointerDown = 2, PointerUp = 3, PointerClick = 4 }

    public class EventTrigger : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler, IPointerDownHandler, IPointerUpHandler, IPointerClickHandler
    {
        [Serializable] public class TriggerEvent : UnityEvent<BaseEventData> { }
        [Serializable] public class Entry { public EventTriggerType eventID = EventTriggerType.PointerClick; public TriggerEvent callback = new TriggerEvent(); }
        public List<Entry> triggers = new List<Entry>();
        void Execute(EventTriggerType id, BaseEventData e) { foreach (var t in triggers.ToList()) if (t.eventID == id) t.callback.Invoke(e); }
        public virtual void OnPointerEnter(PointerEventData e) => Execute(EventTriggerType.PointerEnter, e);
        public virtual void OnPointerExit(PointerEventData e) => Execute(EventTriggerType.PointerExit, e);
        public virtual void OnPointerDown(PointerEventData e) => Execute(EventTriggerType.PointerDown, e);
        public virtual void OnPointerUp(PointerEventData e) => Execute(EventTriggerType.PointerUp, e);
        public virtual void OnPointerClick(PointerEventData e) => Execute(EventTriggerType.PointerClick, e);
    }

    public class EventSystem : MonoBehaviour
    {
        public static EventSystem current { get; set; }
        public GameObject currentSelectedGameObject { get; private set; }
        GameObject hovered, pressed;
        readonly List<GameObject> entered = new List<GameObject>();

        void OnEnable() { current = this; }
        void OnDisable() { if (current == this) current = null; }

        public void SetSelectedGameObject(GameObject go) => SetSelectedGameObject(go, null);
        public void SetSelectedGameObject(GameObject go, BaseEventData e)
        {
            if (currentSelectedGameObject == go) return;
            var old = currentSelectedGameObject;
            currentSelectedGameObject = go;
            if (old != null)
            {
                var f = old.GetComponent<InputField>();
                if (f != null) f.DeactivateInputField();
                foreach (var h in old.GetComponents<IDeselectHandler>()) h.OnDeselect(new BaseEventData(this));
            }
            if (go != null) foreach (var h in go.GetComponents<ISelectHandler>()) h.OnSelect(new BaseEventData(this));
        }

        public bool IsPointerOverGameObject() => IsPointerOverGameObject(-1);
        /// <summary>
        /// The pointer id is ignored and the mouse position used; Unity looks up the given pointer,
        /// such as a touch.
        /// </summary>
        public bool IsPointerOverGameObject(int pointerId) => UIUnder(Input.mousePosition) != null;

        /// <summary>Stand-in: the top-most UI object under a screen point, or null.</summary>
        public static GameObject UIUnder(Vector2 p)
        {
            GameObject top = null;
            foreach (var g in Engine.SceneObjects(false))
            {
                var gr = g.GetComponent<Graphic>();
                if (gr == null || !gr.enabled || !gr.raycastTarget || !(g.transform is RectTransform rt)) continue;
                var canvas = g.GetComponentInParent<Canvas>();
                if (canvas == null || !canvas.enabled) continue;
                if (g.GetComponentsInParent<CanvasGroup>().Any(cg => !cg.blocksRaycasts)) continue;
                var r = rt.ScreenRect;
                // The last hit in hierarchy order wins, with no canvas sorting order or depth as
                // Unity's raycasters use.
                if (r.width > 0 && r.height > 0 && r.Contains(p)) top = g;
            }
            return top;
        }

        static IEnumerable<GameObject> Chain(GameObject g) { for (var t = g?.transform; t != null; t = t.parent) yield return t.gameObject; }

        void Update()
        {
            var ev = new PointerEventData(this) { position = Input.mousePosition };
            var now = UIUnder(Input.mousePosition);
            if (now != hovered)
            {
                var newChain = Chain(now).ToList();
                foreach (var g in entered.ToList()) if (!newChain.Contains(g)) { entered.Remove(g); if (g) foreach (var h in g.GetComponents<IPointerExitHandler>()) h.OnPointerExit(ev); }
                foreach (var g in Enumerable.Reverse(newChain)) if (!entered.Contains(g)) { entered.Add(g); foreach (var h in g.GetComponents<IPointerEnterHandler>()) h.OnPointerEnter(ev); }
                hovered = now;
            }
            // Only the left button presses and clicks; Unity's input module also handles the right
            // and middle buttons, plus drag and scroll.
            if (Input.GetMouseButtonDown(0))
            {
                pressed = Chain(now).FirstOrDefault(g => g.GetComponent<IPointerDownHandler>() != null || g.GetComponent<IPointerClickHandler>() != null);
                SetSelectedGameObject(Chain(now).FirstOrDefault(g => g.GetComponent<Selectable>() != null));
                if (pressed != null) foreach (var h in pressed.GetComponents<IPointerDownHandler>()) h.OnPointerDown(ev);
            }
            if (Input.GetMouseButtonUp(0) && pressed != null)
            {
                var p = pressed; pressed = null;
                foreach (var h in p.GetComponents<IPointerUpHandler>()) h.OnPointerUp(ev);
                if (Chain(now).Contains(p)) foreach (var h in p.GetComponents<IPointerClickHandler>()) h.OnPointerClick(ev);
            }
        }

        void LateUpdate()
        {
            // Return ends the edit of a single-line input field after the scripts' Update saw it focused.
            var f = currentSelectedGameObject != null ? currentSelectedGameObject.GetComponent<InputField>() : null;
            if (f != null && f.focused && (Input.GetKeyDown(KeyCode.Return) || Input.GetKeyDown(KeyCode.KeypadEnter))) f.DeactivateInputField();
        }
    }
    /// <summary>
    /// Empty here; EventSystem.Update does the pointer work that Unity's input module does.
    /// </summary>
    public class StandaloneInputModule : MonoBehaviour { }
}
