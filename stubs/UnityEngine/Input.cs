// Stand-in for Unity's UnityEngine.Input: touches and mouse as the host sets them (finger 0 also drives the mouse, as Unity simulates it); a phone has no keys.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public struct Touch
    {
        public int fingerId { get; set; }
        public Vector2 position { get; set; }
    }

    public enum KeyCode { H = 104 }

    public static class Input
    {
        internal static readonly SortedDictionary<int, Vector2> fingers = new SortedDictionary<int, Vector2>();
        static Dictionary<int, Vector2> lastFingers = new Dictionary<int, Vector2>();
        static bool mouse, mouseDown, mouseUp;

        public static Touch[] touches { get; private set; } = new Touch[0];
        public static Vector3 mousePosition { get; private set; }
        public static bool GetMouseButton(int button) => button == 0 && mouse;
        public static bool GetMouseButtonDown(int button) => button == 0 && mouseDown;
        public static bool GetMouseButtonUp(int button) => button == 0 && mouseUp;
        public static bool GetKeyDown(KeyCode key) => false;

        // Takes the host's input as this frame's; a lifted finger stays one more frame (its ended touch).
        internal static void NewFrame()
        {
            var list = new List<Touch>();
            foreach (var f in fingers.Concat(lastFingers.Where(f => !fingers.ContainsKey(f.Key))))
                list.Add(new Touch { fingerId = f.Key, position = f.Value });
            touches = list.OrderBy(t => t.fingerId).ToArray();
            bool now = fingers.TryGetValue(0, out Vector2 p0);
            if (now) mousePosition = p0;
            mouseDown = now && !mouse;
            mouseUp = !now && mouse;
            mouse = now;
            lastFingers = new Dictionary<int, Vector2>(fingers);
        }

        internal static void Clear()
        {
            fingers.Clear(); lastFingers.Clear();
            mouse = mouseDown = mouseUp = false;
            touches = new Touch[0];
            mousePosition = Vector3.zero;
        }
    }
}
