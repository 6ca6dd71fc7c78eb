// Stand-in for Unity's Input on a touch screen: no finger is down and no key is pressed unless the start injects
// touches (Input.Inject), each set lasting one frame. The mouse follows the first finger, as Unity's mouse
// simulation does on a phone; the axes follow its movement.
using System;
using System.Linq;

namespace UnityEngine
{
    public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

    public struct Touch
    {
        public Vector2 position { get; set; }
        public Vector2 deltaPosition { get; set; }
        public TouchPhase phase { get; set; }
    }

    public enum KeyCode
    {
        None = 0, Return = 13, Space = 32, KeypadEnter = 271, RightArrow = 275, LeftArrow = 276
    }

    public static class Input
    {
        static Touch[] touches = new Touch[0];
        static int touchesFrame = -1;

        // The start's touches for the coming frame.
        public static void Inject(params Touch[] now)
        {
            touches = now ?? new Touch[0];
            touchesFrame = Time.frameCount + 1;
        }

        static Touch[] Current { get { return touchesFrame == Time.frameCount ? touches : new Touch[0]; } }

        public static int touchCount { get { return Current.Length; } }

        public static Touch GetTouch(int index)
        {
            var now = Current;
            if (index < 0 || index >= now.Length) throw new ArgumentException("Index out of bounds.");
            return now[index];
        }

        public static Vector3 mousePosition { get { return Current.Length > 0 ? (Vector3)Current[0].position : Vector3.zero; } }

        public static bool GetMouseButton(int button) { return button == 0 && Current.Any(t => t.phase != TouchPhase.Ended && t.phase != TouchPhase.Canceled); }
        public static bool GetMouseButtonDown(int button) { return button == 0 && Current.Length > 0 && Current[0].phase == TouchPhase.Began; }
        public static bool GetMouseButtonUp(int button) { return button == 0 && Current.Length > 0 && Current[0].phase == TouchPhase.Ended; }

        public static bool GetKeyDown(KeyCode key) { return false; }

        public static float GetAxis(string axisName)
        {
            if (Current.Length == 0) return 0f;
            var d = Current[0].deltaPosition;
            return axisName == "Mouse X" ? d.x * 0.1f : axisName == "Mouse Y" ? d.y * 0.1f : 0f;
        }
    }
}
