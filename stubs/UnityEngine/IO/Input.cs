// Stand-in for UnityEngine.Input (keys, touches, accelerometer) with InputHost, the host side that feeds it and sends pointer clicks and screen taps.
using System.Collections.Generic;
using UnityEngine.EventSystems;

namespace UnityEngine
{
    public enum KeyCode { None = 0, Escape = 27 }
    public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

    public struct Touch
    {
        public int fingerId { get; set; }
        public Vector2 position { get; set; }
        public Vector2 deltaPosition { get; set; }
        public TouchPhase phase { get; set; }
    }

    public static class Input
    {
        public static bool GetKey(KeyCode key) => InputHost.Frame(key) == 0;
        public static bool GetKeyDown(KeyCode key) => InputHost.Frame(key) == 0;
        public static bool GetKeyUp(KeyCode key) => InputHost.Frame(key) == 1;
        public static int touchCount => InputHost.Touches.Length;
        public static Touch GetTouch(int index) => InputHost.Touches[index];
        public static Vector3 acceleration => InputHost.Acceleration;
    }

    public static class InputHost
    {
        static readonly Dictionary<KeyCode, int> _pressed = new Dictionary<KeyCode, int>();
        public static Touch[] Touches { get; private set; } = new Touch[0];
        public static Vector3 Acceleration { get; set; }

        // The key is down (and held) during the next frame and up during the frame after.
        public static void Press(KeyCode key) => _pressed[key] = Time.frameCount + 1;
        internal static int Frame(KeyCode key)
        {
            if (!_pressed.TryGetValue(key, out var f)) return -1;
            if (Time.frameCount - f < -1) _pressed.Remove(key); // left from before EngineHost.Reset
            return Time.frameCount - f;
        }
        // The touches stay as given (phases too) until set again; SetTouches() with none lifts every finger.
        public static void SetTouches(params Touch[] touches) => Touches = touches ?? new Touch[0];
        public static void Clear() { _pressed.Clear(); Touches = new Touch[0]; Acceleration = default; _tap = null; }

        // A tap at a screen point (pixels from the bottom left) during the next frame; the first GUI button
        // under it (its rectangle from the top left) answers.
        static Vector2? _tap;
        static int _tapFrame;
        public static void Tap(Vector2 point) { _tap = point; _tapFrame = Time.frameCount + 1; }
        internal static bool TapIn(Rect r)
        {
            if (_tap is not Vector2 p || _tapFrame != Time.frameCount || !r.Contains(new Vector2(p.x, Screen.height - p.y))) return false;
            _tap = null;
            return true;
        }

        // A tap on a UI object as the EventSystem delivers it: down, up and click go to the nearest object
        // (itself or a parent) that has a handler of each kind, to its active and enabled components only.
        public static bool Click(GameObject target)
        {
            target = Hit(target);
            var e = new PointerEventData(EventSystem.current);
            Send<IPointerDownHandler>(target, h => h.OnPointerDown(e));
            Send<IPointerUpHandler>(target, h => h.OnPointerUp(e));
            return Send<IPointerClickHandler>(target, h => h.OnPointerClick(e));
        }

        // A finger put down on a UI object and kept there (a held pedal), or lifted from it.
        public static void Hold(GameObject target, bool down)
        {
            target = Hit(target);
            var e = new PointerEventData(EventSystem.current);
            if (down) Send<IPointerDownHandler>(target, h => h.OnPointerDown(e));
            else Send<IPointerUpHandler>(target, h => h.OnPointerUp(e));
        }

        // A drag by delta (screen pixels) in one step: begin, drag and end drag.
        public static bool Drag(GameObject target, Vector2 delta)
        {
            target = Hit(target);
            var e = new PointerEventData(EventSystem.current) { delta = delta, position = delta };
            Send<IPointerDownHandler>(target, h => h.OnPointerDown(e));
            Send<IBeginDragHandler>(target, h => h.OnBeginDrag(e));
            bool any = Send<IDragHandler>(target, h => h.OnDrag(e));
            Send<IEndDragHandler>(target, h => h.OnEndDrag(e));
            Send<IPointerUpHandler>(target, h => h.OnPointerUp(e));
            return any;
        }

        // What a tap on the target lands on: a shown graphic that stretches over its parent and is drawn
        // after the target or one of its parents (a later sibling) covers it and takes the tap.
        public static GameObject Hit(GameObject target)
        {
            for (var t = target == null ? null : target.transform; t != null && t.parent != null; t = t.parent)
                for (int i = t.GetSiblingIndex() + 1; i < t.parent.childCount; i++)
                {
                    var over = t.parent.GetChild(i);
                    var g = over.GetComponent<UI.Graphic>();
                    if (over.gameObject.activeInHierarchy && g != null && g.raycastTarget && over is RectTransform r
                        && r.anchorMin == Vector2.zero && r.anchorMax == Vector2.one)
                        return over.gameObject;
                }
            return target;
        }

        public static bool Send<T>(GameObject target, System.Action<T> call) where T : class, IEventSystemHandler
        {
            for (var t = target == null ? null : target.transform; t != null; t = t.parent)
            {
                if (!t.gameObject.activeInHierarchy) continue;
                bool found = false;
                foreach (var c in t.GetComponents<T>())
                    if (!(c is Behaviour b) || b.enabled) { call(c); found = true; }
                if (found) return true;
            }
            return false;
        }
    }
}
