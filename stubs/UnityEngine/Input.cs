// Stand-in for UnityEngine.Input: no input device, so no key or button is ever reported; the mouse is where the last mouse pointer event was, and a finger touches the screen from its pointer down, moves with its drag, and is reported ended in the frame of its pointer up.
using System.Collections.Generic;

namespace UnityEngine
{
    public enum KeyCode
    {
        None = 0, Backspace = 8, Tab = 9, Clear = 12, Return = 13, Pause = 19, Escape = 27, Space = 32,
        Minus = 45, Period = 46, Slash = 47,
        Alpha0 = 48, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
        A = 97, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
        Delete = 127,
        Keypad0 = 256, Keypad1, Keypad2, Keypad3, Keypad4, Keypad5, Keypad6, Keypad7, Keypad8, Keypad9,
        KeypadPeriod = 266, KeypadDivide, KeypadMultiply, KeypadMinus, KeypadPlus, KeypadEnter, KeypadEquals,
        UpArrow = 273, DownArrow, RightArrow, LeftArrow, Insert, Home, End, PageUp, PageDown,
        F1 = 282, F2, F3, F4, F5, F6, F7, F8, F9, F10, F11, F12,
        RightShift = 303, LeftShift, RightControl, LeftControl, RightAlt, LeftAlt,
        Mouse0 = 323, Mouse1, Mouse2
    }

    public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

    public partial struct Touch
    {
        public int fingerId { get; set; }
        public Vector2 position { get; set; }
        public Vector2 deltaPosition { get; set; }
        public float deltaTime { get; set; }
        public TouchPhase phase { get; set; }
    }

    public static partial class Input
    {
        public static Vector3 mousePosition { get; internal set; }
        // The fingers on the screen: none but those that a test's own finger pointer events (id 0 and up) put down.
        static readonly List<Touch> s_Touches = new List<Touch>();
        static int s_Frame;
        public static int touchCount => Fingers().Count;
        public static Touch[] touches => Fingers().ToArray();
        public static Touch GetTouch(int index) => touches[index];
        public static bool multiTouchEnabled { get; set; }
        public static bool anyKeyDown => false;
        public static string inputString => "";

        public static bool GetKey(KeyCode key) => false;
        public static bool GetKey(string name) => false;
        public static bool GetKeyDown(KeyCode key) => false;
        public static bool GetKeyDown(string name) => false;
        public static bool GetKeyUp(KeyCode key) => false;
        public static bool GetKeyUp(string name) => false;
        public static bool GetMouseButton(int button) => false;
        public static bool GetMouseButtonDown(int button) => false;
        public static bool GetMouseButtonUp(int button) => false;
        public static float GetAxis(string axisName) => 0f;

        // A finger lifted is reported, ended, until the frame of its release is over.
        static List<Touch> Fingers()
        {
            if (s_Frame != Time.frameCount) s_Touches.RemoveAll(t => t.phase == TouchPhase.Ended);
            s_Frame = Time.frameCount;
            return s_Touches;
        }

        // A finger put down where its pointer down happens (Began), moved by its drag (Moved), or lifted
        // by its pointer up where its drag left it (Ended).
        internal static void Finger(int id, Vector2 position, Vector2 delta, TouchPhase phase)
        {
            int i = Fingers().FindIndex(t => t.fingerId == id);
            if (phase == TouchPhase.Began)
            {
                if (i >= 0) s_Touches.RemoveAt(i);
                s_Touches.Add(new Touch { fingerId = id, position = position, phase = phase });
            }
            else if (i >= 0 && s_Touches[i].phase != TouchPhase.Ended)
            {
                Touch touch = s_Touches[i];
                if (phase == TouchPhase.Moved) { touch.position = position; touch.deltaPosition = delta; }
                touch.phase = phase;
                s_Touches[i] = touch;
            }
        }
    }
}
