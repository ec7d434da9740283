using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Text;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// The player's input as the engine would deliver it: clicks on the controls on screen, typing,
/// taps, drags and pinches on the town, frames passing; and what is on screen, as text.
/// The start and the tests both drive the game through these calls.
/// </summary>
public static class Play
{
    static GameServer server;

    /// <summary>Starts the server stand-in (once a process), registers the scenes and loads scene 0.</summary>
    public static void Start(string dataFolder = null)
    {
        if (server == null)
        {
            server = new GameServer();
            server.Start();
        }
        EngineHost.Reset(dataFolder);
        ResetGameStatics();
        GameScenes.Register();
        SceneManager.LoadScene(0);
        EngineHost.Step();
    }

    static Dictionary<FieldInfo, object> firstValues;

    /// <summary>
    /// Gives every static field of the game's classes its first value again (as a new process would),
    /// so that one process can start the game more than once. The first values are taken at the
    /// first start, before any of the game's code has run.
    /// </summary>
    static void ResetGameStatics()
    {
        if (firstValues == null)
        {
            firstValues = new Dictionary<FieldInfo, object>();
            foreach (Type type in typeof(GameMain).Assembly.GetTypes())
            {
                if (type.IsGenericTypeDefinition) continue;
                foreach (FieldInfo field in type.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (!field.IsLiteral) firstValues[field] = Copy(field.GetValue(null));
                }
            }
            return;
        }
        foreach (KeyValuePair<FieldInfo, object> first in firstValues)
        {
            if (!first.Key.IsInitOnly)
            {
                first.Key.SetValue(null, Copy(first.Value));
            }
            else if (first.Key.GetValue(null) is IDictionary map)
            {
                map.Clear();
                foreach (DictionaryEntry e in (IDictionary)first.Value) map[e.Key] = e.Value;
            }
            else if (first.Key.GetValue(null) is IList list && !list.IsFixedSize)
            {
                list.Clear();
                foreach (object o in (IList)first.Value) list.Add(o);
            }
        }
    }

    static readonly MethodInfo memberwiseClone = typeof(object).GetMethod("MemberwiseClone", BindingFlags.Instance | BindingFlags.NonPublic);

    /// <summary>A copy that the game can change without changing the value it was taken from.</summary>
    static object Copy(object value)
    {
        if (value == null || value is string || value.GetType().IsValueType || value is Delegate || value is UnityEngine.Object) return value;
        if (value is Array array) return array.Clone();
        Type type = value.GetType();
        if (type.IsGenericType && (value is IList || value is IDictionary || type.GetGenericTypeDefinition() == typeof(HashSet<>)))
            return Activator.CreateInstance(type, value);
        return memberwiseClone.Invoke(value, null);
    }

    public static void Wait(int frames = 30)
    {
        EngineHost.Run(frames);
    }

    /// <summary>Runs frames until the test holds (at most maxFrames); true if it held.</summary>
    public static bool WaitFor(Func<bool> done, int maxFrames = 3000)
    {
        return EngineHost.RunUntil(done, maxFrames);
    }

    public static IEnumerable<GameObject> Roots()
    {
        return SceneManager.GetActiveScene().GetRootGameObjects().Where(go => go.activeInHierarchy);
    }

    public static string PathOf(Transform t)
    {
        return t.parent == null ? t.name : PathOf(t.parent) + "/" + t.name;
    }

    /// <summary>The objects on screen from t down, each with the path `show` prints (a child that shares its
    /// name with siblings gets its index among them, "name[1]") and its plain path.</summary>
    static IEnumerable<(Transform t, string key, string plain)> Walk(Transform t, string key, string plain)
    {
        yield return (t, key, plain);
        Dictionary<string, int> named = new Dictionary<string, int>(), seen = new Dictionary<string, int>();
        for (int i = 0; i < t.childCount; i++)
            named[t.GetChild(i).name] = named.GetValueOrDefault(t.GetChild(i).name) + 1;
        for (int i = 0; i < t.childCount; i++)
        {
            Transform child = t.GetChild(i);
            int index = seen.GetValueOrDefault(child.name);
            seen[child.name] = index + 1;
            if (!child.gameObject.activeSelf) continue;
            // a panel hidden by its CanvasGroup (alpha 0) is not on screen
            if (child.GetComponents<CanvasGroup>().Any(g => g.enabled && g.alpha == 0)) continue;
            string name = named[child.name] > 1 ? child.name + "[" + index + "]" : child.name;
            foreach (var d in Walk(child, key + "/" + name, plain + "/" + child.name)) yield return d;
        }
    }

    static IEnumerable<(Transform t, string key, string plain)> OnScreen()
    {
        return Roots().SelectMany(r => Walk(r.transform, r.name, r.name));
    }

    /// <summary>The active object at a path from its root, or else the last one whose path ends with it
    /// (a path as `show` prints it, or with plain names).</summary>
    public static GameObject Find(string path)
    {
        var all = OnScreen().ToList();
        Transform found = all.FirstOrDefault(e => e.key == path).t ?? all.FirstOrDefault(e => e.plain == path).t
            ?? all.LastOrDefault(e => e.key.EndsWith("/" + path)).t ?? all.LastOrDefault(e => e.plain.EndsWith("/" + path)).t;
        return found != null ? found.gameObject : null;
    }

    static GameObject Need(string path)
    {
        GameObject go = Find(path);
        if (go == null) throw new ArgumentException("nothing on screen at " + path);
        return go;
    }

    /// <summary>A tap on a control: its click handler runs, as the event system would run it.</summary>
    public static void Click(string path)
    {
        ExecuteEvents.Execute(Need(path), new PointerEventData(EventSystem.current), ExecuteEvents.pointerClickHandler);
        EngineHost.Step();
    }

    /// <summary>A finger goes down on a control and stays: its pointer-down handlers run.</summary>
    public static void Press(string path)
    {
        ExecuteEvents.Execute(Need(path), new PointerEventData(EventSystem.current), ExecuteEvents.pointerDownHandler);
        EngineHost.Step();
    }

    /// <summary>The finger lifts from a control: its pointer-up handlers run.</summary>
    public static void Release(string path)
    {
        ExecuteEvents.Execute(Need(path), new PointerEventData(EventSystem.current), ExecuteEvents.pointerUpHandler);
        EngineHost.Step();
    }

    /// <summary>Drags a slider to a value: its onValueChanged runs, as a drag would.</summary>
    public static void Slide(string path, float value)
    {
        Has<Slider>(Need(path)).value = value;
        EngineHost.Step();
    }

    /// <summary>Types text into an input field and ends the edit.</summary>
    public static void Type(string path, string text)
    {
        Has<InputField>(Need(path)).SubmitText(text);
        EngineHost.Step();
    }

    public static void Tap(float x, float y)
    {
        FingerGestures.Tap(new Vector2(x, y));
        EngineHost.Step();
    }

    /// <summary>A finger goes down at x, y, moves by dx, dy over a few frames, and lifts.</summary>
    public static void Drag(float x, float y, float dx, float dy)
    {
        const int steps = 5;
        FingerGestures.BeginDrag(new Vector2(x, y));
        EngineHost.Step();
        for (int i = 0; i < steps; i++)
        {
            FingerGestures.Drag(new Vector2(dx / steps, dy / steps));
            EngineHost.Step();
        }
        FingerGestures.EndDrag();
        EngineHost.Step();
    }

    public static void Pinch(float delta)
    {
        FingerGestures.Pinch(delta);
        EngineHost.Step();
        FingerGestures.EndPinch();
        EngineHost.Step();
    }

    /// <summary>The active controls and texts on screen, a line each, by path.</summary>
    public static string Show()
    {
        StringBuilder sb = new StringBuilder();
        foreach (var e in OnScreen())
        {
            string line = Describe(e.t.gameObject);
            if (line != null) sb.Append(e.key).Append(line).Append('\n');
        }
        return sb.ToString();
    }

    /// <summary>A component the object holds (GetComponent would grow one on a view object).</summary>
    static T Has<T>(GameObject go) where T : Component
    {
        return go.GetComponents<T>().FirstOrDefault();
    }

    static string Describe(GameObject go)
    {
        InputField input = Has<InputField>(go);
        if (input != null) return " [input] \"" + input.text + "\"";
        Toggle toggle = Has<Toggle>(go);
        if (toggle != null) return toggle.isOn ? " [toggle on]" : " [toggle off]";
        Slider slider = Has<Slider>(go);
        if (slider != null) return FormattableString.Invariant($" [slider {slider.value} of {slider.minValue}..{slider.maxValue}]");
        Button button = Has<Button>(go);
        Text text = Has<Text>(go);
        string said = text != null && !string.IsNullOrEmpty(text.text) ? " \"" + text.text.Replace("\n", "\\n") + "\"" : "";
        if (button != null) return " [button]" + said;
        return said != "" ? ":" + said : null;
    }
}
