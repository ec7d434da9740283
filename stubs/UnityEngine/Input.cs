// Stand-in for the Unity engine's Input, Touch, TouchPhase and KeyCode (UnityEngine): written from
// the game's calls. There is no device: the player and the tests set the state with the Simulate*
// methods between frames; no key is ever pressed. "Up" states last until the end of the frame
// (EngineHost.FrameEnd). As on a phone, the first touch also moves and presses mouse button 0.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum TouchPhase
    {
        Began = 0,
        Moved = 1,
        Stationary = 2,
        Ended = 3
    }

    public struct Touch
    {
        public int fingerId { get; set; }
        public Vector2 position { get; set; }
        public TouchPhase phase { get; set; }
    }

    public static class Input
    {
        static Vector3 s_MousePosition;
        static readonly bool[] s_Held = new bool[3], s_Up = new bool[3];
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
            Array.Clear(s_Up, 0, 3);
            for (int i = s_Touches.Count - 1; i >= 0; i--)
            {
                Touch t = s_Touches[i];
                if (t.phase == TouchPhase.Ended) { s_Touches.RemoveAt(i); continue; }
                t.phase = TouchPhase.Stationary;
                s_Touches[i] = t;
            }
        }

        static void Clear()
        {
            s_MousePosition = Vector3.zero;
            Array.Clear(s_Held, 0, 3);
            EndFrame();
            s_Touches.Clear();
        }

        public static Vector3 mousePosition { get { Hook(); return s_MousePosition; } }
        public static bool GetMouseButtonUp(int button) { Hook(); return button >= 0 && button < 3 && s_Up[button]; }

        public static bool GetKeyDown(KeyCode key) => false;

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
            if (down && !s_Held[button]) s_Held[button] = true;
            else if (!down && s_Held[button]) { s_Held[button] = false; s_Up[button] = true; }
        }

        // Began adds the finger, Moved/Stationary move it, Ended lifts it at the frame's end.
        public static void SimulateTouch(int fingerId, Vector2 position, TouchPhase phase)
        {
            Hook();
            int index = s_Touches.FindIndex(t => t.fingerId == fingerId);
            Touch touch = index >= 0 ? s_Touches[index] : new Touch { fingerId = fingerId };
            touch.position = position;
            touch.phase = phase;
            if (index >= 0) s_Touches[index] = touch;
            else { s_Touches.Add(touch); index = s_Touches.Count - 1; }
            if (index == 0) SimulateMouse(position, phase != TouchPhase.Ended);
        }
    }

    public enum KeyCode
    {
        Escape = 27
    }
}
