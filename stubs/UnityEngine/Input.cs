// Stand-in for Unity's Input: keys, axes, touches and acceleration set by the host (EngineHost).
using System;

namespace UnityEngine
{
    public static partial class Input
    {
        public static bool multiTouchEnabled { get; set; } = true;
        public static int touchCount { get { throw new NotImplementedException(); } }
        public static Vector3 acceleration { get; set; }
        public static Vector3 mousePosition { get; set; }
        public static bool GetKey(KeyCode key) { throw new NotImplementedException(); }
        public static bool GetKeyDown(KeyCode key) { throw new NotImplementedException(); }
        public static bool GetKeyUp(KeyCode key) { throw new NotImplementedException(); }
        public static float GetAxis(string axisName) { throw new NotImplementedException(); }
        public static bool GetMouseButton(int button) { throw new NotImplementedException(); }
        public static bool GetMouseButtonDown(int button) { throw new NotImplementedException(); }
        public static Touch GetTouch(int index) { throw new NotImplementedException(); }
    }

    public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }
    public struct Touch
    {
        public int fingerId { get; set; }
        public Vector2 position { get; set; }
        public TouchPhase phase { get; set; }
    }

    public enum KeyCode
    {
        None = 0, Backspace = 8, Tab = 9, Return = 13, Escape = 27, Space = 32,
        Alpha0 = 48, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
        A = 97, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
        UpArrow = 273, DownArrow, RightArrow, LeftArrow,
        F1 = 282, F2, F3, F4, F5, F6, F7, F8, F9, F10, F11, F12,
        RightShift = 303, LeftShift, RightControl, LeftControl, RightAlt, LeftAlt,
        Mouse0 = 323, Mouse1, Mouse2
    }
}
