// Stand-in for UnityEngine.Input. The host or a test sets the pointer (screen pixels, pressed or
// not) and extra touches between frames; each frame takes them in, so GetMouseButtonDown/Up hold
// for one frame. Touch 0 follows the mouse. There is no keyboard: no key is ever down.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }
    public enum KeyCode { P = 112 }

    public struct Touch
    {
        public int fingerId { get; set; }
    }

    public static class Input
    {
        sealed class Finger { public Vector2 pos, staged; public bool pressed, stagedPressed, was; public TouchPhase phase; public Vector2 delta; }
        static readonly SortedDictionary<int, Finger> fingers = new SortedDictionary<int, Finger>();

        static Input()
        {
            Engine.EarlyUpdate += BeginFrame;
            Engine.Resetting += () => { fingers.Clear(); multiTouchEnabled = true; };
        }

        public static bool multiTouchEnabled { get; set; } = true;
        public static Vector3 mousePosition => Get(0)?.pos ?? Vector2.zero;
        public static bool GetMouseButton(int b) => b == 0 && (Get(0)?.pressed ?? false);
        public static bool GetMouseButtonDown(int b) => b == 0 && (Get(0)?.phase == TouchPhase.Began);
        public static bool GetMouseButtonUp(int b) => b == 0 && (Get(0)?.phase == TouchPhase.Ended);
        public static bool GetKeyDown(KeyCode k) => false;

        static IEnumerable<KeyValuePair<int, Finger>> Active => fingers.Where(f => (f.Value.pressed || f.Value.phase == TouchPhase.Ended) && (multiTouchEnabled || f.Key == 0));
        public static int touchCount => Active.Count();
        public static Touch[] touches => Active.Select(f => MakeTouch(f.Key)).ToArray();
        public static Touch GetTouch(int index) => touches[index];
        static Touch MakeTouch(int id) => new Touch { fingerId = id };
        static Finger Get(int id) => fingers.TryGetValue(id, out var f) ? f : null;

        /// <summary>Host/test: where the pointer (finger 0, the mouse) is and whether it is pressed, from the next frame.</summary>
        public static void SetPointer(Vector2 screen, bool pressed) => SetTouch(0, screen, pressed);
        /// <summary>Host/test: a finger's position and whether it is down, from the next frame.</summary>
        public static void SetTouch(int fingerId, Vector2 screen, bool pressed)
        {
            if (!fingers.TryGetValue(fingerId, out var f)) fingers[fingerId] = f = new Finger { pos = screen };
            f.staged = screen; f.stagedPressed = pressed;
        }

        static void BeginFrame()
        {
            foreach (var f in fingers.Values)
            {
                f.was = f.pressed;
                f.delta = f.staged - f.pos;
                f.pos = f.staged;
                f.pressed = f.stagedPressed;
                f.phase = f.pressed && !f.was ? TouchPhase.Began : !f.pressed && f.was ? TouchPhase.Ended
                    : f.pressed ? (f.delta == Vector2.zero ? TouchPhase.Stationary : TouchPhase.Moved) : TouchPhase.Canceled;
            }
            EventSystems.PointerRouter.Process();
        }

        internal static IEnumerable<(int id, Vector2 pos, Vector2 delta, TouchPhase phase)> Pointers() =>
            Active.Select(f => (f.Key, f.Value.pos, f.Value.delta, f.Value.phase)).ToArray();
    }
}
