// Stand-in for the Unity engine's Input, Touch, TouchPhase and KeyCode (UnityEngine): written from
// the game's calls. There is no device: the player and the tests set the state with the Simulate*
// methods between frames. "Down"/"Up" states last until the end of the frame (EngineHost.FrameEnd).
// As on a phone, the first touch also moves and presses mouse button 0.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum TouchPhase
    {
        Began = 0,
        Moved = 1,
        Stationary = 2,
        Ended = 3,
        Canceled = 4
    }

    public struct Touch
    {
        public int fingerId { get; set; }
        public Vector2 position { get; set; }
        public Vector2 deltaPosition { get; set; }
        public float deltaTime { get; set; }
        public int tapCount { get; set; }
        public TouchPhase phase { get; set; }
    }

    public static class Input
    {
        static Vector3 s_MousePosition;
        static readonly bool[] s_Held = new bool[3], s_Down = new bool[3], s_Up = new bool[3];
        static readonly HashSet<KeyCode> s_Keys = new HashSet<KeyCode>(), s_KeysDown = new HashSet<KeyCode>(), s_KeysUp = new HashSet<KeyCode>();
        static readonly List<Touch> s_Touches = new List<Touch>();
        static bool s_Hooked;

        static void Hook()
        {
            if (s_Hooked) return;
            s_Hooked = true;
            EngineHost.FrameEnd += EndFrame;
            EngineHost.Resetting += Clear;
        }

        static void EndFrame()
        {
            Array.Clear(s_Down, 0, 3);
            Array.Clear(s_Up, 0, 3);
            s_KeysDown.Clear();
            s_KeysUp.Clear();
            for (int i = s_Touches.Count - 1; i >= 0; i--)
            {
                Touch t = s_Touches[i];
                if (t.phase == TouchPhase.Ended || t.phase == TouchPhase.Canceled) { s_Touches.RemoveAt(i); continue; }
                t.phase = TouchPhase.Stationary;
                t.deltaPosition = Vector2.zero;
                s_Touches[i] = t;
            }
        }

        static void Clear()
        {
            s_MousePosition = Vector3.zero;
            Array.Clear(s_Held, 0, 3);
            EndFrame();
            s_Keys.Clear();
            s_Touches.Clear();
        }

        public static Vector3 mousePosition { get { Hook(); return s_MousePosition; } }
        public static bool GetMouseButton(int button) { Hook(); return button >= 0 && button < 3 && s_Held[button]; }
        public static bool GetMouseButtonDown(int button) { Hook(); return button >= 0 && button < 3 && s_Down[button]; }
        public static bool GetMouseButtonUp(int button) { Hook(); return button >= 0 && button < 3 && s_Up[button]; }

        public static bool GetKey(KeyCode key) { Hook(); return s_Keys.Contains(key); }
        public static bool GetKeyDown(KeyCode key) { Hook(); return s_KeysDown.Contains(key); }
        public static bool GetKeyUp(KeyCode key) { Hook(); return s_KeysUp.Contains(key); }

        public static int touchCount { get { Hook(); return s_Touches.Count; } }
        public static Touch[] touches { get { Hook(); return s_Touches.ToArray(); } }

        public static Touch GetTouch(int index)
        {
            Hook();
            if (index < 0 || index >= s_Touches.Count) throw new ArgumentException("Index out of bounds.");
            return s_Touches[index];
        }

        // Moves the mouse to pos; down presses the button (held until a call with down = false).
        public static void SimulateMouse(Vector3 pos, bool down, int button = 0)
        {
            Hook();
            s_MousePosition = pos;
            if (down && !s_Held[button]) { s_Held[button] = true; s_Down[button] = true; }
            else if (!down && s_Held[button]) { s_Held[button] = false; s_Up[button] = true; }
        }

        public static void SimulateKeyDown(KeyCode key)
        {
            Hook();
            if (s_Keys.Add(key)) s_KeysDown.Add(key);
        }

        public static void SimulateKeyUp(KeyCode key)
        {
            Hook();
            if (s_Keys.Remove(key)) s_KeysUp.Add(key);
        }

        // Began adds the finger, Moved/Stationary move it, Ended/Canceled lift it at the frame's end.
        public static void SimulateTouch(int fingerId, Vector2 position, TouchPhase phase)
        {
            Hook();
            int index = s_Touches.FindIndex(t => t.fingerId == fingerId);
            Touch touch = index >= 0 ? s_Touches[index] : new Touch { fingerId = fingerId, position = position, tapCount = 1 };
            touch.deltaPosition = position - touch.position;
            touch.position = position;
            touch.phase = phase;
            touch.deltaTime = Time.deltaTime;
            if (index >= 0) s_Touches[index] = touch;
            else { s_Touches.Add(touch); index = s_Touches.Count - 1; }
            if (index == 0) SimulateMouse(position, phase != TouchPhase.Ended && phase != TouchPhase.Canceled);
        }
    }

    public enum KeyCode
    {
        None = 0,
        Backspace = 8,
        Tab = 9,
        Return = 13,
        Escape = 27,
        Space = 32,
        Alpha0 = 48, Alpha1 = 49, Alpha2 = 50, Alpha3 = 51, Alpha4 = 52,
        Alpha5 = 53, Alpha6 = 54, Alpha7 = 55, Alpha8 = 56, Alpha9 = 57,
        A = 97, B = 98, C = 99, D = 100, E = 101, F = 102, G = 103, H = 104, I = 105, J = 106, K = 107, L = 108, M = 109,
        N = 110, O = 111, P = 112, Q = 113, R = 114, S = 115, T = 116, U = 117, V = 118, W = 119, X = 120, Y = 121, Z = 122,
        Delete = 127,
        UpArrow = 273,
        DownArrow = 274,
        RightArrow = 275,
        LeftArrow = 276,
        F1 = 282, F2 = 283, F3 = 284, F4 = 285, F5 = 286, F6 = 287, F7 = 288, F8 = 289, F9 = 290, F10 = 291, F11 = 292, F12 = 293,
        LeftShift = 304,
        LeftControl = 306,
        Mouse0 = 323,
        Mouse1 = 324,
        Mouse2 = 325,
        Menu = 319
    }
}
