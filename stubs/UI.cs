// Stand-in for the engine's UI (canvas, UnityEngine.UI widgets, UnityEvents, the EventSystem raycast and the mouse's pointer events to EventTriggers, post-processing holders): plain holders of what is set.
using System.Collections.Generic;
using UnityEngine.UI;

namespace UnityEngine
{
    public class Canvas : Behaviour { }

    public class CanvasGroup : Behaviour
    {
        public float alpha = 1f;
        public bool interactable = true;
        public bool blocksRaycasts = true;
        public bool ignoreParentGroups;
    }
}

namespace UnityEngine.UI
{
    public class Graphic : MonoBehaviour
    {
        public Color color = Color.white;
        public bool raycastTarget = true;
    }

    public class Image : Graphic
    {
        float fill = 1f;
        public Sprite sprite;
        public float fillAmount { get => fill; set => fill = Mathf.Clamp01(value); }
    }

    public class ScrollRect : MonoBehaviour
    {
        public void StopMovement() { }
    }

    // Preferred sizes are summed along the layout axis from the active children's rect sizes.
    public abstract class LayoutGroup : MonoBehaviour
    {
        public void CalculateLayoutInputHorizontal() { }
        public virtual float preferredWidth => Measure(true);
        public virtual float preferredHeight => Measure(false);

        protected List<Vector2> ChildSizes()
        {
            var sizes = new List<Vector2>();
            for (int i = 0; i < transform.childCount; i++)
            {
                var child = transform.GetChild(i);
                var rt = child.GetComponent<RectTransform>();
                if (child.gameObject.activeSelf && rt != null) sizes.Add(new Vector2(rt.rect.width, rt.rect.height));
            }
            return sizes;
        }

        protected virtual bool Horizontal => false;

        float Measure(bool width)
        {
            float r = 0f;
            foreach (var s in ChildSizes())
            {
                float v = width ? s.x : s.y;
                r = width == Horizontal ? r + v : Mathf.Max(r, v);
            }
            return r;
        }
    }

    public class HorizontalLayoutGroup : LayoutGroup { protected override bool Horizontal => true; }
    public class VerticalLayoutGroup : LayoutGroup { }

    // Cells (the first child's size) flow left to right, wrapping at the group's own width.
    public class GridLayoutGroup : LayoutGroup
    {
        int Columns(List<Vector2> sizes)
        {
            var rt = GetComponent<RectTransform>();
            float w = rt != null ? rt.rect.width : 0f;
            int c = sizes[0].x > 0f && w > 0f ? Mathf.FloorToInt(w / sizes[0].x) : sizes.Count;
            return Mathf.Clamp(c, 1, sizes.Count);
        }

        public override float preferredWidth { get { var s = ChildSizes(); return s.Count == 0 ? 0f : Columns(s) * s[0].x; } }
        public override float preferredHeight { get { var s = ChildSizes(); return s.Count == 0 ? 0f : Mathf.CeilToInt(s.Count / (float)Columns(s)) * s[0].y; } }
    }
}

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);

    // Listeners added with AddListener stand in for the scene's persistent listeners: they are counted,
    // and Instantiate copies them (the list is a serialized field) onto the clone's own objects.
    public abstract class UnityEventBase
    {
        protected abstract int ListenerCount { get; }
        public int GetPersistentEventCount() => ListenerCount;
    }

    public class UnityEvent : UnityEventBase
    {
        List<UnityAction> calls = new List<UnityAction>();
        protected override int ListenerCount => calls.Count;
        public void AddListener(UnityAction call) { calls.Add(call); }
        public void RemoveListener(UnityAction call) { calls.Remove(call); }
        public void Invoke() { foreach (var c in calls.ToArray()) c(); }
    }

    public class UnityEvent<T0> : UnityEventBase
    {
        List<UnityAction<T0>> calls = new List<UnityAction<T0>>();
        protected override int ListenerCount => calls.Count;
        public void AddListener(UnityAction<T0> call) { calls.Add(call); }
        public void RemoveListener(UnityAction<T0> call) { calls.Remove(call); }
        public void Invoke(T0 arg0) { foreach (var c in calls.ToArray()) c(arg0); }
    }
}

namespace UnityEngine.EventSystems
{
    public struct RaycastResult
    {
        public GameObject gameObject;
    }

    public class BaseEventData
    {
        public BaseEventData(EventSystem eventSystem) { }
    }

    public class PointerEventData : BaseEventData
    {
        public enum InputButton { Left = 0, Right = 1, Middle = 2 }
        public Vector2 position;
        public PointerEventData(EventSystem eventSystem) : base(eventSystem) { }
    }

    public enum EventTriggerType { PointerEnter = 0, PointerExit = 1, PointerDown = 2, PointerUp = 3, PointerClick = 4, Drag = 5, Drop = 6, BeginDrag = 13, EndDrag = 14 }

    // The scene's calls for the pointer events that the event system sends to the object.
    public class EventTrigger : MonoBehaviour
    {
        public class TriggerEvent : UnityEngine.Events.UnityEvent<BaseEventData> { }

        public class Entry
        {
            public EventTriggerType eventID = EventTriggerType.PointerClick;
            public TriggerEvent callback = new TriggerEvent();
        }

        public List<Entry> triggers = new List<Entry>();

        internal static void Send(EventTrigger trigger, EventTriggerType type, PointerEventData data)
        {
            if (trigger == null) return;
            foreach (var entry in trigger.triggers.ToArray()) if (entry.eventID == type) entry.callback.Invoke(data);
        }
    }

    public class EventSystem : MonoBehaviour
    {
        static EventSystem assigned;

        // The one set last, else the first enabled EventSystem in the loaded scenes.
        public static EventSystem current
        {
            get
            {
                if (assigned != null) return assigned;
                foreach (var e in FindObjectsByType<EventSystem>(FindObjectsSortMode.None)) if (e.enabled) return e;
                return null;
            }
            set => assigned = value;
        }

        const float DragThreshold = 10f;
        EventTrigger hovered, pressed;
        Vector2 pressedAt, last;
        bool dragging;

        // The input module's part, for the mouse: the nearest EventTrigger up from the topmost UI hit gets PointerEnter and PointerExit
        // as the pointer comes and goes and PointerDown with the left button; the one pressed gets BeginDrag once the pointer moves
        // from where it went down, and PointerUp on release, when the one under the pointer gets Drop and the dragged one EndDrag.
        // A still pointer with no button change sends nothing.
        void Update()
        {
            var mouse = UnityEngine.InputSystem.Mouse.current;
            var button = mouse.leftButton;
            var data = new PointerEventData(this) { position = mouse.position.value };
            if (data.position == last && !button.wasPressedThisFrame && !button.wasReleasedThisFrame) return;
            last = data.position;
            var hits = new List<RaycastResult>();
            RaycastUI(data.position, hits);
            var over = hits.Count > 0 ? hits[0].gameObject.GetComponentInParent<EventTrigger>() : null;
            if (over != hovered)
            {
                EventTrigger.Send(hovered, EventTriggerType.PointerExit, data);
                hovered = over;
                EventTrigger.Send(over, EventTriggerType.PointerEnter, data);
            }
            if (button.wasPressedThisFrame)
            {
                pressed = over;
                pressedAt = data.position;
                dragging = false;
                EventTrigger.Send(over, EventTriggerType.PointerDown, data);
            }
            if (pressed != null && button.isPressed && !dragging && (data.position - pressedAt).magnitude >= DragThreshold)
            {
                dragging = true;
                EventTrigger.Send(pressed, EventTriggerType.BeginDrag, data);
            }
            if (button.wasReleasedThisFrame)
            {
                EventTrigger.Send(pressed, EventTriggerType.PointerUp, data);
                if (dragging)
                {
                    EventTrigger.Send(over, EventTriggerType.Drop, data);
                    EventTrigger.Send(pressed, EventTriggerType.EndDrag, data);
                }
                pressed = null;
                dragging = false;
            }
        }

        // UI hits first (topmost first: later in hierarchy order is drawn on top), then 2D world
        // hits under Camera.main (highest SpriteRenderer sortingOrder first, ties topmost first).
        public void RaycastAll(PointerEventData eventData, List<RaycastResult> raycastResults)
        {
            raycastResults.Clear();
            Vector2 pos = eventData.position;
            RaycastUI(pos, raycastResults);

            var cam = Camera.main;
            if (cam == null) return;
            Vector2 world = cam.ScreenToWorldPoint(pos);
            var colliders = FindObjectsByType<Collider2D>(FindObjectsSortMode.None);
            var hits = new List<(int order, int index, GameObject go)>();
            for (int i = 0; i < colliders.Length; i++)
            {
                var c = colliders[i];
                if (!c.enabled || !c.gameObject.activeInHierarchy || !c.OverlapPoint(world)) continue;
                int order = int.MinValue;
                foreach (var sr in c.GetComponentsInChildren<SpriteRenderer>()) order = Mathf.Max(order, sr.sortingOrder);
                hits.Add((order, i, c.gameObject));
            }
            hits.Sort((a, b) => a.order != b.order ? b.order.CompareTo(a.order) : b.index.CompareTo(a.index));
            foreach (var h in hits) raycastResults.Add(new RaycastResult { gameObject = h.go });
        }

        static void RaycastUI(Vector2 pos, List<RaycastResult> raycastResults)
        {
            var graphics = FindObjectsByType<Graphic>(FindObjectsSortMode.None);
            for (int i = graphics.Length - 1; i >= 0; i--)
            {
                var g = graphics[i];
                if (g.enabled && g.raycastTarget && g.gameObject.activeInHierarchy && UnderCanvas(g) && !BlockedByGroup(g) && Contains(g.GetComponent<RectTransform>(), pos))
                    raycastResults.Add(new RaycastResult { gameObject = g.gameObject });
            }
        }

        static bool UnderCanvas(Component c)
        {
            var canvas = c.GetComponentInParent<Canvas>();
            return canvas != null && canvas.enabled;
        }

        // A CanvasGroup on the object or a parent with blocksRaycasts off hides it, up to a group that ignores its parents.
        static bool BlockedByGroup(Component c)
        {
            for (var t = c.transform; t != null; t = t.parent)
            {
                var g = t.GetComponent<CanvasGroup>();
                if (g == null || !g.enabled) continue;
                if (!g.blocksRaycasts) return true;
                if (g.ignoreParentGroups) return false;
            }
            return false;
        }

        // The rect in screen pixels: the world position (where the pivot sits) plus rect scaled by lossyScale.
        static bool Contains(RectTransform rt, Vector2 p)
        {
            if (rt == null) return false;
            Vector3 o = rt.position, s = rt.lossyScale;
            Rect r = rt.rect;
            float x0 = o.x + r.xMin * s.x, x1 = o.x + r.xMax * s.x, y0 = o.y + r.yMin * s.y, y1 = o.y + r.yMax * s.y;
            return p.x >= Mathf.Min(x0, x1) && p.x <= Mathf.Max(x0, x1) && p.y >= Mathf.Min(y0, y1) && p.y <= Mathf.Max(y0, y1);
        }
    }
}

namespace UnityEngine.Rendering.PostProcessing
{
    public class PostProcessProfile : ScriptableObject { }

    public class PostProcessVolume : MonoBehaviour
    {
        public PostProcessProfile profile;
    }
}
