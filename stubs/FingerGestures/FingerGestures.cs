// Stand-in for the FingerGestures input plug-in (global namespace): the gesture classes and the
// recognizers' messages, written from the game's calls. There is no touch screen: the player and
// the tests raise gestures with the static methods below, and each one is delivered as the
// recognizers would, by SendMessage("OnTap"/"OnDrag"/"OnPinch", gesture) to the selected object (if
// one is given) and to every active GameObject. The fingers are also put on UnityEngine.Input's
// touches, as the touch screen would show them.
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public enum ContinuousGesturePhase { Started = 1, Updated, Ended }

public class Gesture
{
    /// <summary>Screen position of the gesture now.</summary>
    public Vector2 Position { get; internal set; }
    public FingerGestures.FingerList Fingers { get; internal set; }
    /// <summary>The object under the finger, when the caller names one.</summary>
    public GameObject Selection { get; internal set; }
}

public class TapGesture : Gesture
{
}

public class LongPressGesture : Gesture
{
}

public class ContinuousGesture : Gesture
{
    public ContinuousGesturePhase Phase { get; internal set; }
}

public class DragGesture : ContinuousGesture
{
}

public class PinchGesture : ContinuousGesture
{
    /// <summary>Change of the gap between the two fingers since the last update.</summary>
    public float Delta { get; internal set; }
    /// <summary>Gap between the two fingers.</summary>
    public float Gap { get; internal set; }
}

public static class FingerGestures
{
    public class Finger
    {
        public int Index { get; internal set; }
        public Vector2 Position { get; internal set; }
    }

    public class FingerList : IEnumerable<Finger>
    {
        readonly List<Finger> fingers = new List<Finger>();

        internal FingerList(params Finger[] list) { fingers.AddRange(list); }

        public Finger this[int index] => fingers[index];
        public IEnumerator<Finger> GetEnumerator() => fingers.GetEnumerator();
        IEnumerator IEnumerable.GetEnumerator() => fingers.GetEnumerator();
    }

    static DragGesture drag;
    static PinchGesture pinch;

    public static TapGesture Tap(Vector2 position, GameObject selection = null)
    {
        var g = new TapGesture();
        Init(g, position, selection ?? Raycast(position), new Finger { Index = 0, Position = position });
        Input.SimulateTouch(0, position, TouchPhase.Began);
        Input.SimulateTouch(0, position, TouchPhase.Ended);
        Deliver("OnTap", g);
        return g;
    }

    /// <summary>A finger goes down at position and starts dragging (phase Started).</summary>
    public static DragGesture BeginDrag(Vector2 position, GameObject selection = null, int fingerIndex = 0)
    {
        if (drag != null) EndDrag();
        var finger = new Finger { Index = fingerIndex, Position = position };
        drag = new DragGesture { Phase = ContinuousGesturePhase.Started };
        Init(drag, position, selection, finger);
        Input.SimulateTouch(fingerIndex, position, TouchPhase.Began);
        Deliver("OnDrag", drag);
        return drag;
    }

    /// <summary>The dragging finger moves by delta (phase Updated); starts a drag at the screen centre if none.</summary>
    public static DragGesture Drag(Vector2 delta)
    {
        if (drag == null) BeginDrag(new Vector2(Screen.width / 2f, Screen.height / 2f));
        var finger = drag.Fingers[0];
        finger.Position = finger.Position + delta;
        drag.Phase = ContinuousGesturePhase.Updated;
        drag.Position = finger.Position;
        Input.SimulateTouch(finger.Index, finger.Position, TouchPhase.Moved);
        Deliver("OnDrag", drag);
        return drag;
    }

    /// <summary>The dragging finger lifts (phase Ended).</summary>
    public static DragGesture EndDrag()
    {
        var g = drag;
        if (g == null) return null;
        drag = null;
        g.Phase = ContinuousGesturePhase.Ended;
        Input.SimulateTouch(g.Fingers[0].Index, g.Position, TouchPhase.Ended);
        Deliver("OnDrag", g);
        return g;
    }

    /// <summary>Two fingers go down and start pinching (phase Started).</summary>
    public static PinchGesture BeginPinch(Vector2 finger0, Vector2 finger1, GameObject selection = null)
    {
        if (pinch != null) EndPinch();
        var a = new Finger { Index = 0, Position = finger0 };
        var b = new Finger { Index = 1, Position = finger1 };
        pinch = new PinchGesture { Phase = ContinuousGesturePhase.Started, Gap = Vector2.Distance(finger0, finger1) };
        Init(pinch, (finger0 + finger1) * 0.5f, selection, a, b);
        Input.SimulateTouch(0, finger0, TouchPhase.Began);
        Input.SimulateTouch(1, finger1, TouchPhase.Began);
        Deliver("OnPinch", pinch);
        return pinch;
    }

    /// <summary>
    /// The fingers spread (delta above 0) or close (below 0) by delta pixels along their line
    /// (phase Updated); starts a pinch around the screen centre if none.
    /// </summary>
    public static PinchGesture Pinch(float delta)
    {
        if (pinch == null)
        {
            var c = new Vector2(Screen.width / 2f, Screen.height / 2f);
            BeginPinch(c - new Vector2(100f, 0f), c + new Vector2(100f, 0f));
        }
        var a = pinch.Fingers[0];
        var b = pinch.Fingers[1];
        Vector2 dir = b.Position - a.Position;
        dir = dir.sqrMagnitude > 0f ? dir.normalized : new Vector2(1f, 0f);
        a.Position = a.Position - dir * (delta / 2f);
        b.Position = b.Position + dir * (delta / 2f);
        float gap = Vector2.Distance(a.Position, b.Position);
        pinch.Phase = ContinuousGesturePhase.Updated;
        pinch.Delta = gap - pinch.Gap;
        pinch.Gap = gap;
        pinch.Position = (a.Position + b.Position) * 0.5f;
        Input.SimulateTouch(0, a.Position, TouchPhase.Moved);
        Input.SimulateTouch(1, b.Position, TouchPhase.Moved);
        Deliver("OnPinch", pinch);
        return pinch;
    }

    /// <summary>The pinching fingers lift (phase Ended).</summary>
    public static PinchGesture EndPinch()
    {
        var g = pinch;
        if (g == null) return null;
        pinch = null;
        g.Phase = ContinuousGesturePhase.Ended;
        g.Delta = 0f;
        foreach (var f in g.Fingers)
            Input.SimulateTouch(f.Index, f.Position, TouchPhase.Ended);
        Deliver("OnPinch", g);
        return g;
    }

    static void Init(Gesture g, Vector2 position, GameObject selection, params Finger[] fingers)
    {
        EngineHost.Resetting -= OnReset;
        EngineHost.Resetting += OnReset;
        g.Position = position;
        g.Fingers = new FingerList(fingers);
        g.Selection = selection;
    }

    static void OnReset()
    {
        drag = null;
        pinch = null;
    }

    /// <summary>The screen raycaster: the active object whose 2D box collider lies under the point.</summary>
    static GameObject Raycast(Vector2 position)
    {
        if (Camera.main == null) return null;
        Vector3 p = Camera.main.ScreenToWorldPoint(position);
        foreach (var box in Object.FindObjectsOfType<BoxCollider2D>())
        {
            Vector3 c = box.transform.position + (Vector3)box.offset, s = box.transform.lossyScale;
            if (box.gameObject.activeInHierarchy && Mathf.Abs(p.x - c.x) <= box.size.x * s.x / 2 && Mathf.Abs(p.y - c.y) <= box.size.y * s.y / 2) return box.gameObject;
        }
        return null;
    }

    /// <summary>The selection first, then every other active object without a collider (those hear only
    /// as the raycaster's selection), as the recognizers' message targets.</summary>
    static void Deliver(string message, Gesture g)
    {
        var selection = g.Selection;
        if (selection != null && selection.activeInHierarchy) selection.SendMessage(message, g, SendMessageOptions.DontRequireReceiver);
        foreach (var go in Object.FindObjectsOfType<GameObject>())
        {
            if (go == null || go == selection || !go.activeInHierarchy || go.GetComponents<Collider2D>().Length > 0) continue;
            go.SendMessage(message, g, SendMessageOptions.DontRequireReceiver);
        }
    }
}
