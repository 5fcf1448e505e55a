// Stand-in for Unity's Input: the host presses keys and drags the mouse for one frame.
using System.Collections.Generic;

namespace UnityEngine {
    public static class Input {
        private static HashSet<KeyCode> keys = new HashSet<KeyCode>();
        private static Vector2 drag;
        private static bool dragging;

        public static bool GetKeyDown(KeyCode key) { return keys.Contains(key); }
        /// <summary>
        /// Ignores its button argument and reports the host's drag, unlike Unity, which checks the
        /// given button.
        /// </summary>
        public static bool GetMouseButton(int button) { return dragging; }
        public static float GetAxis(string axis) { return axis == "Mouse X" ? drag.x : axis == "Mouse Y" ? drag.y : 0f; }

        public static void PressKey(KeyCode key) { keys.Add(key); }

        public static void DragMouse(Vector2 delta) {
            drag = delta;
            dragging = true;
        }

        internal static void EndFrame() {
            keys.Clear();
            dragging = false;
            drag = new Vector2(0, 0);
        }
    }
}
