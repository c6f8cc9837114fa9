// Stand-in for Unity's Input: mouse, touches, keys and axes as the player sets them through EngineLoop (SetMouse, SetTouches,
// SetKey, SetAxis); Down/Up are true in the one frame where the state changed. A touch set with phase Began/Moved turns
// Stationary on later frames, and Ended/Canceled touches are gone the frame after.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum TouchPhase { Began = 0, Moved = 1, Stationary = 2, Ended = 3, Canceled = 4 }
    public enum TouchType { Direct = 0, Indirect = 1, Stylus = 2 }

    public struct Touch
    {
        public int fingerId { get; set; }
        public Vector2 position { get; set; }
        public Vector2 rawPosition { get; set; }
        public Vector2 deltaPosition { get; set; }
        public float deltaTime { get; set; }
        public int tapCount { get; set; }
        public TouchPhase phase { get; set; }
        public float pressure { get; set; }
        public float maximumPossiblePressure { get; set; }
        public TouchType type { get; set; }
        public float radius { get; set; }
    }

    public static class Input
    {
        internal static Vector3 s_MousePosition;
        internal static readonly bool[] s_MouseHeld = new bool[3];
        static readonly bool[] s_MousePrev = new bool[3];
        static readonly bool[] s_MouseDown = new bool[3];
        static readonly bool[] s_MouseUp = new bool[3];
        internal static Touch[] s_Touches = new Touch[0];
        static Touch[] s_FrameTouches = new Touch[0];
        static Touch[] s_LastSet;
        internal static readonly HashSet<KeyCode> s_KeysHeld = new HashSet<KeyCode>();
        static readonly HashSet<KeyCode> s_KeysPrev = new HashSet<KeyCode>();
        static readonly HashSet<KeyCode> s_KeysDown = new HashSet<KeyCode>();
        static readonly HashSet<KeyCode> s_KeysUp = new HashSet<KeyCode>();
        internal static readonly Dictionary<string, float> s_Axes = new Dictionary<string, float>();

        public static bool multiTouchEnabled { get; set; } = true;
        public static bool simulateMouseWithTouches { get; set; } = true;
        /// <summary>
        /// This and mousePresent are fixed at true here, unlike Unity, which reports what the
        /// device has.
        /// </summary>
        public static bool touchSupported { get { return true; } }
        public static bool mousePresent { get { return true; } }

        public static Vector3 mousePosition { get { return s_MousePosition; } }
        /// <summary>
        /// x is always 0 here, where Unity also reports horizontal scrolling.
        /// </summary>
        public static Vector2 mouseScrollDelta { get { return new Vector2(0f, GetAxis("Mouse ScrollWheel")); } }

        public static bool GetMouseButton(int button) { return button >= 0 && button < 3 && s_MouseHeld[button]; }
        public static bool GetMouseButtonDown(int button) { return button >= 0 && button < 3 && s_MouseDown[button]; }
        public static bool GetMouseButtonUp(int button) { return button >= 0 && button < 3 && s_MouseUp[button]; }

        public static int touchCount { get { return s_FrameTouches.Length; } }
        public static Touch[] touches { get { return (Touch[])s_FrameTouches.Clone(); } }
        public static Touch GetTouch(int index)
        {
            if (index < 0 || index >= s_FrameTouches.Length) throw new ArgumentException("Index out of bounds.");
            return s_FrameTouches[index];
        }

        public static bool GetKey(KeyCode key) { return s_KeysHeld.Contains(key); }
        public static bool GetKeyDown(KeyCode key) { return s_KeysDown.Contains(key); }
        public static bool GetKeyUp(KeyCode key) { return s_KeysUp.Contains(key); }
        public static bool GetKey(string name) { KeyCode k; return TryKey(name, out k) && GetKey(k); }
        public static bool GetKeyDown(string name) { KeyCode k; return TryKey(name, out k) && GetKeyDown(k); }
        public static bool GetKeyUp(string name) { KeyCode k; return TryKey(name, out k) && GetKeyUp(k); }
        /// <summary>
        /// Names are parsed as KeyCode member names, ignoring case, and an unknown name gives
        /// false, unlike Unity, which takes its own key names such as "left shift" and throws an
        /// ArgumentException for an unknown one.
        /// </summary>
        static bool TryKey(string name, out KeyCode k) { return Enum.TryParse(name, true, out k); }

        public static bool anyKey { get { return s_KeysHeld.Count > 0 || s_MouseHeld[0] || s_MouseHeld[1] || s_MouseHeld[2]; } }
        public static bool anyKeyDown { get { return s_KeysDown.Count > 0 || s_MouseDown[0] || s_MouseDown[1] || s_MouseDown[2]; } }

        /// <summary>
        /// An axis never set gives 0 here, unlike Unity, which throws an ArgumentException for an
        /// axis that is not set up; the value comes back as set, with none of Unity's smoothing.
        /// </summary>
        public static float GetAxis(string axisName)
        {
            float v;
            return s_Axes.TryGetValue(axisName, out v) ? v : 0f;
        }
        /// <summary>
        /// Gives the same value as GetAxis, since neither applies smoothing in this stub.
        /// </summary>
        public static float GetAxisRaw(string axisName) { return GetAxis(axisName); }

        internal static void BeginFrame()
        {
            for (int i = 0; i < 3; i++)
            {
                s_MouseDown[i] = s_MouseHeld[i] && !s_MousePrev[i];
                s_MouseUp[i] = !s_MouseHeld[i] && s_MousePrev[i];
                s_MousePrev[i] = s_MouseHeld[i];
            }
            s_KeysDown.Clear(); s_KeysUp.Clear();
            foreach (KeyCode k in s_KeysHeld) if (!s_KeysPrev.Contains(k)) s_KeysDown.Add(k);
            foreach (KeyCode k in s_KeysPrev) if (!s_KeysHeld.Contains(k)) s_KeysUp.Add(k);
            s_KeysPrev.Clear();
            foreach (KeyCode k in s_KeysHeld) s_KeysPrev.Add(k);

            if (!ReferenceEquals(s_Touches, s_LastSet))
            {
                // new touches from the player: used as given this frame
                s_LastSet = s_Touches;
                s_FrameTouches = (Touch[])s_Touches.Clone();
            }
            else
            {
                // unchanged since last frame: Began/Moved become Stationary, Ended/Canceled are removed
                List<Touch> next = new List<Touch>();
                foreach (Touch t in s_FrameTouches)
                {
                    if (t.phase == TouchPhase.Ended || t.phase == TouchPhase.Canceled) continue;
                    Touch n = t;
                    n.phase = TouchPhase.Stationary;
                    n.deltaPosition = Vector2.zero;
                    next.Add(n);
                }
                s_FrameTouches = next.ToArray();
                s_Touches = s_FrameTouches;
                s_LastSet = s_Touches;
            }
        }

        internal static void ResetState()
        {
            s_MousePosition = Vector3.zero;
            for (int i = 0; i < 3; i++) s_MouseHeld[i] = s_MousePrev[i] = s_MouseDown[i] = s_MouseUp[i] = false;
            s_Touches = new Touch[0];
            s_FrameTouches = new Touch[0];
            s_LastSet = null;
            s_KeysHeld.Clear(); s_KeysPrev.Clear(); s_KeysDown.Clear(); s_KeysUp.Clear();
            s_Axes.Clear();
            multiTouchEnabled = true;
        }
    }

    public enum KeyCode
    {
        None = 0, Backspace = 8, Tab = 9, Clear = 12, Return = 13, Pause = 19, Escape = 27, Space = 32,
        Exclaim = 33, DoubleQuote = 34, Hash = 35, Dollar = 36, Percent = 37, Ampersand = 38, Quote = 39, LeftParen = 40, RightParen = 41,
        Asterisk = 42, Plus = 43, Comma = 44, Minus = 45, Period = 46, Slash = 47,
        Alpha0 = 48, Alpha1 = 49, Alpha2 = 50, Alpha3 = 51, Alpha4 = 52, Alpha5 = 53, Alpha6 = 54, Alpha7 = 55, Alpha8 = 56, Alpha9 = 57,
        Colon = 58, Semicolon = 59, Less = 60, Equals = 61, Greater = 62, Question = 63, At = 64,
        LeftBracket = 91, Backslash = 92, RightBracket = 93, Caret = 94, Underscore = 95, BackQuote = 96,
        A = 97, B = 98, C = 99, D = 100, E = 101, F = 102, G = 103, H = 104, I = 105, J = 106, K = 107, L = 108, M = 109,
        N = 110, O = 111, P = 112, Q = 113, R = 114, S = 115, T = 116, U = 117, V = 118, W = 119, X = 120, Y = 121, Z = 122,
        Delete = 127,
        Keypad0 = 256, Keypad1 = 257, Keypad2 = 258, Keypad3 = 259, Keypad4 = 260, Keypad5 = 261, Keypad6 = 262, Keypad7 = 263, Keypad8 = 264, Keypad9 = 265,
        KeypadPeriod = 266, KeypadDivide = 267, KeypadMultiply = 268, KeypadMinus = 269, KeypadPlus = 270, KeypadEnter = 271, KeypadEquals = 272,
        UpArrow = 273, DownArrow = 274, RightArrow = 275, LeftArrow = 276, Insert = 277, Home = 278, End = 279, PageUp = 280, PageDown = 281,
        F1 = 282, F2 = 283, F3 = 284, F4 = 285, F5 = 286, F6 = 287, F7 = 288, F8 = 289, F9 = 290, F10 = 291, F11 = 292, F12 = 293,
        RightShift = 303, LeftShift = 304, RightControl = 305, LeftControl = 306, RightAlt = 307, LeftAlt = 308,
        Mouse0 = 323, Mouse1 = 324, Mouse2 = 325,
    }
}
