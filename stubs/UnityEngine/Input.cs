// Stand-in for Unity's UnityEngine.Input: touches, mouse and keys as the host sets them; finger 0 also drives the mouse, as Unity simulates it.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public struct Touch
    {
        public int fingerId { get; set; }
        public Vector2 position { get; set; }
    }

    public enum KeyCode
    {
        None = 0, Backspace = 8, Tab = 9, Return = 13, Escape = 27, Space = 32,
        Alpha0 = 48, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
        A = 97, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
        Mouse0 = 323, Mouse1, Mouse2,
    }

    public static class Input
    {
        internal static readonly SortedDictionary<int, Vector2> fingers = new SortedDictionary<int, Vector2>();
        internal static readonly HashSet<KeyCode> keys = new HashSet<KeyCode>();
        static Dictionary<int, Vector2> lastFingers = new Dictionary<int, Vector2>();
        static HashSet<KeyCode> lastKeys = new HashSet<KeyCode>(), keysDown = new HashSet<KeyCode>();
        static bool mouse, mouseDown, mouseUp;

        public static Touch[] touches { get; private set; } = new Touch[0];
        public static Vector3 mousePosition { get; private set; }
        public static bool GetMouseButton(int button) => button == 0 && mouse;
        public static bool GetMouseButtonDown(int button) => button == 0 && mouseDown;
        public static bool GetMouseButtonUp(int button) => button == 0 && mouseUp;
        public static bool GetKeyDown(KeyCode key) => keysDown.Contains(key);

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
            keysDown = new HashSet<KeyCode>(keys.Except(lastKeys));
            lastKeys = new HashSet<KeyCode>(keys);
        }

        internal static void Clear()
        {
            fingers.Clear(); keys.Clear(); lastFingers.Clear(); lastKeys.Clear(); keysDown.Clear();
            mouse = mouseDown = mouseUp = false;
            touches = new Touch[0];
            mousePosition = Vector3.zero;
        }
    }
}
