// Stand-in for UnityEngine.Input (mouse, keys, touches), Camera and Screen, written for this project. Plain
// stand-in, not Unity's code. The host feeds the input between frames through Input.SetMouse and Input.PressKey
// (stand-in doors, not Unity's API); on Android the mouse feed also makes one touch.
using System.Collections.Generic;

namespace UnityEngine
{
    public enum TouchPhase { Began = 0, Moved = 1, Stationary = 2, Ended = 3, Canceled = 4 }

    public struct Touch
    {
        public int fingerId { get; set; }
        public Vector2 position { get; set; }
        public TouchPhase phase { get; set; }
    }

    public enum KeyCode { A = 97, S = 115 }

    public static class Input
    {
        // Fed by the host between frames; taken in at the start of each frame.
        static bool feedHeld, feedDown, feedUp;
        static Vector3 feedPos;
        static readonly HashSet<KeyCode> feedKeys = new HashSet<KeyCode>();

        // What this frame sees.
        static bool held, down, up;
        static Vector3 pos, lastPos;
        static readonly HashSet<KeyCode> keysDown = new HashSet<KeyCode>();
        static Touch[] touchList = new Touch[0];

        /// <summary>Stand-in only: the mouse (touch on Android). held going true makes GetMouseButtonDown(0) true
        /// for the next frame, going false GetMouseButtonUp(0).</summary>
        public static void SetMouse(bool isHeld, Vector3 screenPos)
        {
            if (isHeld && !feedHeld) feedDown = true;
            if (!isHeld && feedHeld) feedUp = true;
            feedHeld = isHeld;
            feedPos = screenPos;
        }

        /// <summary>Stand-in only: GetKeyDown(k) is true for the next frame only.</summary>
        public static void PressKey(KeyCode k) => feedKeys.Add(k);

        internal static void BeginFrame()
        {
            lastPos = pos;
            pos = feedPos;
            down = feedDown; up = feedUp; held = feedHeld;
            feedDown = feedUp = false;
            keysDown.Clear();
            keysDown.UnionWith(feedKeys);
            feedKeys.Clear();
            bool touching = held || down || up;
            if (Application.platform == RuntimePlatform.Android && touching)
            {
                Vector2 delta = down ? Vector2.zero : (Vector2)(pos - lastPos);
                TouchPhase phase = down ? TouchPhase.Began : up && !held ? TouchPhase.Ended
                    : delta.sqrMagnitude > 0 ? TouchPhase.Moved : TouchPhase.Stationary;
                touchList = new[] { new Touch { fingerId = 0, position = pos, phase = phase } };
            }
            else touchList = new Touch[0];
        }

        internal static void EndFrame()
        {
            down = up = false;
            keysDown.Clear();
        }

        internal static void Reset()
        {
            feedHeld = feedDown = feedUp = held = down = up = false;
            feedPos = pos = lastPos = Vector3.zero;
            feedKeys.Clear();
            keysDown.Clear();
            touchList = new Touch[0];
        }

        public static Vector3 mousePosition => pos;
        public static bool GetMouseButton(int button) => button == 0 && held;
        public static bool GetMouseButtonDown(int button) => button == 0 && down;
        public static bool GetMouseButtonUp(int button) => button == 0 && up;
        public static bool GetKeyDown(KeyCode key) => keysDown.Contains(key);
        public static int touchCount => touchList.Length;
        public static Touch[] touches => (Touch[])touchList.Clone();
        public static Touch GetTouch(int index) => touchList[index];
    }

    public static class Screen
    {
        public static int width { get; } = 1920;
        public static int height { get; } = 1080;
    }

    /// <summary>An orthographic camera at its transform, looking along its forward axis.</summary>
    public class Camera : Behaviour
    {
        public bool orthographic = true;
        public float orthographicSize = 5f;

        public float aspect => Screen.height > 0 ? (float)Screen.width / Screen.height : 1f;

        /// <summary>The first active camera tagged "MainCamera", or else the first active camera.</summary>
        public static Camera main
        {
            get
            {
                Camera first = null;
                foreach (Component c in Engine.allComponents)
                    if (c is Camera cam && !cam.destroyed && cam.isActiveAndEnabled)
                    {
                        if (cam.CompareTag("MainCamera")) return cam;
                        first ??= cam;
                    }
                return first;
            }
        }

        /// <summary>Screen pixels (and z, the distance in front of the camera) to world space.</summary>
        public Vector3 ScreenToWorldPoint(Vector3 p)
        {
            float h = orthographicSize, w = h * aspect;
            var local = new Vector3((p.x / Screen.width * 2f - 1f) * w, (p.y / Screen.height * 2f - 1f) * h, p.z);
            return transform.position + transform.rotation * local;
        }
    }
}
