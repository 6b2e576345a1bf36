// Stand-in for UnityEngine.EventSystems: UIBehaviour, EventSystem, event data and pointer/drag handler interfaces (Unity engine, not rebuilt).
using UnityEngine.UI;

namespace UnityEngine.EventSystems
{
    public abstract class UIBehaviour : MonoBehaviour
    {
        protected virtual void Awake() { }
        protected virtual void OnEnable() { }
        protected virtual void Start() { }
        protected virtual void OnDisable() { }
        protected virtual void OnDestroy() { }
    }

    // Keeps the selected object; selecting an InputField focuses it, as in Unity.
    public class EventSystem : UIBehaviour
    {
        GameObject m_Selected;
        public static EventSystem current { get; set; }
        public GameObject currentSelectedGameObject => m_Selected;

        protected override void OnEnable() { if (current == null) current = this; }
        /// <summary>
        /// When the current system is disabled, current becomes null even if another EventSystem is
        /// enabled, whereas Unity falls back to the next enabled one.
        /// </summary>
        protected override void OnDisable() { if (current == this) current = null; }

        public void SetSelectedGameObject(GameObject selected)
        {
            if (selected == m_Selected) return;
            var old = m_Selected ? m_Selected.GetComponent<InputField>() : null;
            m_Selected = selected;
            if (old) old.DeactivateInputField();
            var now = selected ? selected.GetComponent<InputField>() : null;
            if (now) now.ActivateInputField();
        }
    }

    public abstract class AbstractEventData { }

    public class BaseEventData : AbstractEventData
    {
        public BaseEventData(EventSystem eventSystem) { }
    }

    public class PointerEventData : BaseEventData
    {
        public PointerEventData(EventSystem eventSystem) : base(eventSystem) { }
    }

    public enum MoveDirection { Left, Up, Right, Down, None }

    public class AxisEventData : BaseEventData
    {
        public AxisEventData(EventSystem eventSystem) : base(eventSystem) { }
        public MoveDirection moveDir { get; set; }
    }

    public interface IEventSystemHandler { }
    public interface IPointerEnterHandler : IEventSystemHandler { void OnPointerEnter(PointerEventData eventData); }
    public interface IPointerExitHandler : IEventSystemHandler { void OnPointerExit(PointerEventData eventData); }
    public interface IPointerDownHandler : IEventSystemHandler { void OnPointerDown(PointerEventData eventData); }
    public interface IPointerUpHandler : IEventSystemHandler { void OnPointerUp(PointerEventData eventData); }
    public interface IBeginDragHandler : IEventSystemHandler { void OnBeginDrag(PointerEventData eventData); }
    public interface IEndDragHandler : IEventSystemHandler { void OnEndDrag(PointerEventData eventData); }
}
