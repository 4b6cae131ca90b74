// Stand-in for UnityEngine.UI (Text, Image, Button, ScrollRect), UnityEngine.Events (UnityAction,
// UnityEvent) and UnityEngine.EventSystems (EventSystem, IDragHandler, PointerEventData).
// Nothing is drawn; the components hold their values.
using System.Collections.Generic;

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    public class UnityEvent
    {
        internal List<UnityAction> listeners = new List<UnityAction>();

        public void AddListener(UnityAction call) => listeners.Add(call);
        public void RemoveListener(UnityAction call) => listeners.RemoveAll(l => l == call);
        public void RemoveAllListeners() => listeners.Clear();

        public void Invoke()
        {
            foreach (var listener in listeners.ToArray()) listener();
        }
    }
}

namespace UnityEngine.UI
{
    public class Text : MonoBehaviour
    {
        public string text = "";
        public Color color = new Color(50 / 255f, 50 / 255f, 50 / 255f, 1);
    }

    public class Image : MonoBehaviour
    {
        public Sprite sprite;
        public float fillAmount = 1;
        public void SetNativeSize() { }
    }

    public class Button : MonoBehaviour
    {
        public class ButtonClickedEvent : Events.UnityEvent { }

        public ButtonClickedEvent onClick = new ButtonClickedEvent();
    }

    public class ScrollRect : MonoBehaviour
    {
        public Vector2 velocity;
        public float horizontalNormalizedPosition;
    }
}

namespace UnityEngine.EventSystems
{
    public class EventSystem : MonoBehaviour
    {
        /// <summary>The live EventSystem, set when one is enabled.</summary>
        public static EventSystem current { get; set; }

        void OnEnable() => current = this;

        void OnDisable()
        {
            if (current == this) current = null;
        }

        /// <summary>False unless the host said the pointer is over UI (EngineHost.PointerDown/Move overUI).</summary>
        public bool IsPointerOverGameObject() => EngineHost.pointerOverUI;
        public bool IsPointerOverGameObject(int pointerId) => EngineHost.pointerOverUI;
    }

    public interface IDragHandler
    {
        void OnDrag(PointerEventData eventData);
    }

    public class PointerEventData
    {
        public PointerEventData(EventSystem eventSystem) { }
    }
}
