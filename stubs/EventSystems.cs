// Stand-in for UnityEngine.EventSystems (not Unity): the pointer interfaces, PointerEventData, and the
// stand-in's pointer: like Unity's raycast it sends each event to one object: among active objects with a
// receiver whose RectTransform holds the pointer, those under the Canvas of the highest sorting order, of these
// the one with the smallest RectTransform (ties: the one created last).
// Also OnMouseEnter/OnMouseExit for components that declare them, and OnPointerEnter, over their RectTransform.
using System;
using System.Collections.Generic;
using UnityEngine.UI;

namespace UnityEngine.EventSystems
{
    public class BaseEventData { }

    /// <summary>
    /// Made here with no arguments and only these three fields; Unity's PointerEventData takes an
    /// EventSystem in its constructor and carries many more fields, such as the press and drag
    /// targets.
    /// </summary>
    public class PointerEventData : BaseEventData
    {
        public Vector2 position;
        public Vector2 pressPosition;
        public bool dragging;
    }

    public interface IPointerClickHandler { void OnPointerClick(PointerEventData eventData); }
    public interface IPointerDownHandler { void OnPointerDown(PointerEventData eventData); }
    public interface IPointerUpHandler { void OnPointerUp(PointerEventData eventData); }
    public interface IBeginDragHandler { void OnBeginDrag(PointerEventData eventData); }
    public interface IDragHandler { void OnDrag(PointerEventData eventData); }
    public interface IEndDragHandler { void OnEndDrag(PointerEventData eventData); }
    public interface IPointerEnterHandler { void OnPointerEnter(PointerEventData eventData); }

    /// <summary>
    /// Only PointerEnter exists here; Unity's EventTriggerType has members for every pointer, drag,
    /// scroll, selection and submit event.
    /// </summary>
    public enum EventTriggerType { PointerEnter }

    // Runs its PointerEnter entries' listeners when the pointer comes onto it.
    public class EventTrigger : MonoBehaviour, IPointerEnterHandler
    {
        public class TriggerEvent
        {
            internal List<Action<BaseEventData>> listeners = new List<Action<BaseEventData>>();
            public void AddListener(Action<BaseEventData> call) { listeners.Add(call); }
        }

        public class Entry
        {
            public EventTriggerType eventID;
            public TriggerEvent callback = new TriggerEvent();
        }

        public List<Entry> triggers = new List<Entry>();

        /// <summary>
        /// Pointer enter is the only event this stub forwards to its entries; Unity's EventTrigger
        /// also implements the other pointer, drag and selection handlers and runs the matching
        /// entries for each.
        /// </summary>
        public void OnPointerEnter(PointerEventData eventData)
        {
            foreach (Entry entry in triggers.ToArray())
                if (entry.eventID == EventTriggerType.PointerEnter)
                    foreach (var l in entry.callback.listeners.ToArray()) l(eventData);
        }
    }

    internal static class PointerInput
    {
        internal enum Kind { Down, Move, Up }

        /// <summary>Distance in pixels from the press after which a move is a drag.</summary>
        const float DragThreshold = 5f;

        static readonly List<(Kind kind, Vector2 pos)> queued = new List<(Kind, Vector2)>();
        static readonly List<(Kind kind, Vector2 pos)> thisFrame = new List<(Kind, Vector2)>();
        static readonly HashSet<Behaviour> hovered = new HashSet<Behaviour>();
        static GameObject pressTarget;
        static PointerEventData data;
        static bool pressed, mouseKnown;

        internal static void Reset()
        {
            queued.Clear(); thisFrame.Clear(); hovered.Clear();
            pressTarget = null; data = null; pressed = mouseKnown = false;
        }

        internal static void Queue(Kind kind, float x, float y) { queued.Add((kind, new Vector2(x, y))); }

        // Input state for the frame's Update: position, button held, down and up flags.
        internal static void BeginFrame()
        {
            thisFrame.Clear();
            thisFrame.AddRange(queued);
            queued.Clear();
            foreach (var (kind, pos) in thisFrame)
            {
                Input.mousePosition = pos;
                mouseKnown = true;
                if (kind == Kind.Down) { Input.mouseHeld = true; Input.mouseDown = true; }
                if (kind == Kind.Up) { Input.mouseHeld = false; Input.mouseUp = true; }
            }
        }

        internal static void Dispatch()
        {
            foreach (var (kind, pos) in thisFrame)
            {
                Input.mousePosition = pos;
                switch (kind)
                {
                    case Kind.Down: Down(pos); break;
                    case Kind.Move: Move(pos); break;
                    case Kind.Up: Up(pos); break;
                }
            }
            thisFrame.Clear();
            Hover();
        }

        static void Down(Vector2 pos)
        {
            pressed = true;
            data = new PointerEventData { position = pos, pressPosition = pos };
            pressTarget = Top(pos);
            Send<IPointerDownHandler>(pressTarget, h => h.OnPointerDown(data));
        }

        static void Move(Vector2 pos)
        {
            if (!pressed) return;
            data.position = pos;
            // The 5-pixel threshold here is half of the 10 pixels that Unity's EventSystem uses by
            // default for pixelDragThreshold.
            if (!data.dragging && (pos - data.pressPosition).magnitude > DragThreshold)
            {
                data.dragging = true;
                Send<IBeginDragHandler>(pressTarget, h => h.OnBeginDrag(data));
            }
            if (data.dragging) Send<IDragHandler>(pressTarget, h => h.OnDrag(data));
        }

        static void Up(Vector2 pos)
        {
            if (!pressed) return;
            if (pos != data.position) Move(pos);
            pressed = false;
            Send<IPointerUpHandler>(pressTarget, h => h.OnPointerUp(data));
            if (data.dragging) Send<IEndDragHandler>(pressTarget, h => h.OnEndDrag(data));
            var rt = pressTarget == null ? null : pressTarget.GetComponent<RectTransform>();
            if (rt != null && rt.Contains(pos, out _)) Send<IPointerClickHandler>(pressTarget, h => h.OnPointerClick(data));
            pressTarget = null;
        }

        static bool Receives(Component c)
        {
            if (!(c is Behaviour b) || !b.isActiveAndEnabled || !b.awoken) return false;
            if (c is Button button) return button.onClick.Count > 0;
            return c is IPointerClickHandler || c is IPointerDownHandler || c is IPointerUpHandler
                || c is IBeginDragHandler || c is IDragHandler || c is IEndDragHandler;
        }

        // A Button wired to listeners catches the pointer even while disabled, as its Image does in Unity:
        // the event then goes nowhere instead of reaching what lies under it.
        static bool Blocks(Component c)
        {
            return c is Button button && !button.destroyed && button.awoken && button.gameObject.activeInHierarchy && button.onClick.Count > 0;
        }

        static GameObject Top(Vector2 pos)
        {
            GameObject best = null;
            float bestArea = float.MaxValue;
            int bestOrder = int.MinValue;
            foreach (var go in Engine.LiveObjects())
            {
                if (!go.activeInHierarchy || !(go.transform is RectTransform rt) || !rt.Contains(pos, out float area)) continue;
                if (!go.components.Exists(c => Receives(c) || Blocks(c))) continue;
                int order = SortingOrder(go);
                if (order > bestOrder || (order == bestOrder && (area < bestArea || (area == bestArea && go.serial > best.serial))))
                { best = go; bestArea = area; bestOrder = order; }
            }
            return best;
        }

        // The sorting order of the nearest Canvas above the object (0 without one).
        static int SortingOrder(GameObject go)
        {
            for (Transform t = go.transform; t != null; t = t.parent)
            {
                var canvas = t.gameObject.GetComponent<Canvas>();
                if (canvas != null && canvas.enabled) return canvas.sortingOrder;
            }
            return 0;
        }

        /// <summary>
        /// Only components on the target object itself are called; Unity's input module passes
        /// press, drag and click to the nearest object up the hierarchy that handles them.
        /// </summary>
        static void Send<T>(GameObject target, Action<T> call) where T : class
        {
            if (target == null || !target.live || !target.activeInHierarchy) return;
            foreach (var c in target.components.ToArray())
            {
                if (!(c is T handler) || !Receives(c)) continue;
                try { call(handler); }
                catch (Exception e) { Engine.Report(e, c.GetType().Name + "." + typeof(T).Name.Substring(1).Replace("Handler", "")); }
            }
        }

        static void Hover()
        {
            if (!mouseKnown) return;
            Vector2 pos = Input.mousePosition;
            var over = new HashSet<Behaviour>();
            // A phone has no pointer between touches: only a finger that is down is over anything.
            bool touch = Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer;
            if (!touch || pressed) foreach (var c in Engine.LiveComponents())
            {
                if (!(c is MonoBehaviour b) || !b.isActiveAndEnabled) continue;
                var t = c.GetType();
                if (!(c is IPointerEnterHandler) && !Engine.HasMethod(t, "OnMouseEnter") && !Engine.HasMethod(t, "OnMouseExit")) continue;
                if (c.transform is RectTransform rt && rt.Contains(pos, out _)) over.Add(b);
            }
            foreach (var b in new List<Behaviour>(hovered))
                if (!over.Contains(b)) { hovered.Remove(b); if (!b.destroyed) Engine.Call(b, "OnMouseExit"); }
            foreach (var b in over)
            {
                if (!hovered.Add(b)) continue;
                Engine.Call(b, "OnMouseEnter");
                if (!(b is IPointerEnterHandler h)) continue;
                try { h.OnPointerEnter(new PointerEventData { position = pos, pressPosition = pos }); }
                catch (Exception e) { Engine.Report(e, b.GetType().Name + ".PointerEnter"); }
            }
        }
    }
}
