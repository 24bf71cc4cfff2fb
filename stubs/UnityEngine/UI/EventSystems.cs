// Stand-in for UnityEngine.EventSystems: UIBehaviour, pointer event data, the handler interfaces and the Event Trigger component.
using System.Collections.Generic;

namespace UnityEngine.EventSystems
{
    /// <summary>
    /// Gives UI components enable hooks and pointer handler interfaces; EventSystem tracks the
    /// enabled one as current, and EventTrigger runs the entries matching each event.
    /// </summary>
    public abstract class UIBehaviour : MonoBehaviour
    {
        protected virtual void OnEnable() { }
        protected virtual void OnDisable() { }
        public virtual bool IsActive() => enabled && gameObject.activeInHierarchy;
    }

    public class EventSystem : UIBehaviour
    {
        public static EventSystem current { get; set; }
        protected override void OnEnable() { current = this; }
        protected override void OnDisable() { if (current == this) current = null; }
    }

    public class BaseEventData
    {
        public BaseEventData(EventSystem eventSystem) { }
    }

    public class PointerEventData : BaseEventData
    {
        public enum InputButton { Left, Right, Middle }
        public PointerEventData(EventSystem eventSystem) : base(eventSystem) { }
        public Vector2 position, delta;
        public InputButton button;
    }

    public interface IEventSystemHandler { }
    public interface IPointerClickHandler : IEventSystemHandler { void OnPointerClick(PointerEventData eventData); }
    public interface IPointerDownHandler : IEventSystemHandler { void OnPointerDown(PointerEventData eventData); }
    public interface IPointerUpHandler : IEventSystemHandler { void OnPointerUp(PointerEventData eventData); }
    public interface IPointerEnterHandler : IEventSystemHandler { void OnPointerEnter(PointerEventData eventData); }
    public interface IPointerExitHandler : IEventSystemHandler { void OnPointerExit(PointerEventData eventData); }
    public interface IBeginDragHandler : IEventSystemHandler { void OnBeginDrag(PointerEventData eventData); }
    public interface IDragHandler : IEventSystemHandler { void OnDrag(PointerEventData eventData); }
    public interface IEndDragHandler : IEventSystemHandler { void OnEndDrag(PointerEventData eventData); }

    /// <summary>
    /// Only two trigger types exist here, unlike Unity's fuller list, so EventTrigger reacts to
    /// pointer down and pointer up alone.
    /// </summary>
    public enum EventTriggerType { PointerDown = 2, PointerUp = 3 }

    // The Event Trigger component: each entry's callback runs on its pointer event.
    public class EventTrigger : MonoBehaviour, IPointerDownHandler, IPointerUpHandler
    {
        public class TriggerEvent : Events.UnityEvent<BaseEventData> { }
        public class Entry { public EventTriggerType eventID; public TriggerEvent callback = new TriggerEvent(); }
        public List<Entry> triggers = new List<Entry>();
        void Run(EventTriggerType id, BaseEventData e) { foreach (var t in triggers) if (t.eventID == id) t.callback.Invoke(e); }
        public void OnPointerDown(PointerEventData eventData) => Run(EventTriggerType.PointerDown, eventData);
        public void OnPointerUp(PointerEventData eventData) => Run(EventTriggerType.PointerUp, eventData);
    }
}
