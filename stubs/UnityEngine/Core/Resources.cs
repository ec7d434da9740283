// Stand-in for the Unity engine's Resources and its asset types Sprite, Texture, Texture2D, Material,
// Shader, AudioClip, Font and TextAsset (UnityEngine): written from the game's calls.
// No asset files exist. A text asset is read from <EngineHost.ResourcesPath>/<path>.<any extension>;
// sprites, textures, clips, materials and fonts are blank placeholders named after the path's last
// segment. A GameObject path is a view: a prefab asset (no life) carrying the scripts listed for it in
// <ResourcesPath>/views.txt ("name = Script1, Script2", the full path looked up before its last segment;
// "Script.field = N" gives an array or list field N blank children ("N grouped": N toggles in one toggle
// group on the script's object), "Script.field = self" makes a field the
// view object's own component, "Script.field in child path" puts a
// field's blank under that child of the view, "Script.field/child path = N" gives that
// child of a field's blank N blank children, "Script.field/child path = Type" puts a game script on that
// child, a * in the path standing for every child, an empty path the blank itself, each element's of an
// array), or else the game type named like
// the last segment, or nothing. Null inspector references of engine types on those scripts get a blank
// child named after the field carrying that component; null arrays and lists become empty, null
// strings "". "Script.field = null" leaves a field null; "Script.field = hidden" starts its blank hidden;
// "Script.field/child path = on" turns on the toggle there; "view : child path, ... = N" gives those
// children of the view N blank children each, before its scripts' fields (an empty path: the view
// itself); "view : child path down -> Method(arg)" (or up) wires a pointer-down (up) event trigger on
// that child to the method, arg an int, self (the child) or none.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Text;

namespace UnityEngine
{
    public static class Resources
    {
        static readonly Dictionary<string, Object> s_Cache = new Dictionary<string, Object>();
        static Dictionary<string, string[]> s_Views;
        static Dictionary<string, int> s_FieldCounts;
        static Dictionary<string, string> s_ChildScripts;
        static Dictionary<string, string> s_FieldParents;
        static HashSet<string> s_Grouped;
        static HashSet<string> s_Null;
        static HashSet<string> s_Hidden;
        static Dictionary<string, List<KeyValuePair<string, int>>> s_ViewChildren;
        static Dictionary<string, List<KeyValuePair<string, string>>> s_Wires;

        internal static void Clear()
        {
            s_Cache.Clear();
            s_Views = null;
            s_FieldCounts = null;
        }

        public static Object Load(string path) => Load(path, typeof(Object));
        public static T Load<T>(string path) where T : Object => Load(path, typeof(T)) as T;

        public static Object Load(string path, Type systemTypeInstance)
        {
            if (path == null) return null;
            path = path.Replace('\\', '/').Trim().Trim('/');
            Type type = systemTypeInstance ?? typeof(Object);
            if (type == typeof(Object)) type = TextFile(path) != null ? typeof(TextAsset) : typeof(GameObject);
            if (type == typeof(TextAsset)) return LoadText(path);
            if (type == typeof(GameObject)) return LoadView(path);
            if (typeof(Component).IsAssignableFrom(type)) return LoadView(path).GetComponent(type);
            if (type == typeof(Texture)) type = typeof(Texture2D);
            if (type.IsAbstract || !typeof(Object).IsAssignableFrom(type) || type.GetConstructor(Type.EmptyTypes) == null) return null;
            string key = type.FullName + ":" + path;
            if (!s_Cache.TryGetValue(key, out Object o))
            {
                o = (Object)Activator.CreateInstance(type);
                o.name = LastSegment(path);
                s_Cache[key] = o;
            }
            return o;
        }

        public static ResourceRequest LoadAsync(string path, Type type)
        {
            ResourceRequest r = new ResourceRequest { m_Asset = Load(path, type) };
            r.Finish();
            return r;
        }

        static string LastSegment(string path) => path.Substring(path.LastIndexOf('/') + 1);

        static string TextFile(string path)
        {
            string full = Path.Combine(EngineHost.ResourcesPath, path);
            string dir = Path.GetDirectoryName(full), file = Path.GetFileName(full);
            if (string.IsNullOrEmpty(file) || !Directory.Exists(dir)) return null;
            string[] found = Directory.GetFiles(dir, file + ".*");
            Array.Sort(found, StringComparer.Ordinal);
            foreach (string f in found)
                if (Path.GetFileNameWithoutExtension(f) == file && !f.EndsWith(".meta")) return f;
            return null;
        }

        static TextAsset LoadText(string path)
        {
            string key = "text:" + path;
            if (s_Cache.TryGetValue(key, out Object o)) return (TextAsset)o;
            string f = TextFile(path);
            if (f == null) return null;
            TextAsset t = new TextAsset(File.ReadAllBytes(f)) { name = LastSegment(path) };
            s_Cache[key] = t;
            return t;
        }

        // ---- views ----
        static void ReadViews()
        {
            if (s_Views != null) return;
            s_Views = new Dictionary<string, string[]>();
            s_FieldCounts = new Dictionary<string, int>();
            s_ChildScripts = new Dictionary<string, string>();
            s_FieldParents = new Dictionary<string, string>();
            s_Grouped = new HashSet<string>();
            s_Null = new HashSet<string>();
            s_Hidden = new HashSet<string>();
            s_ViewChildren = new Dictionary<string, List<KeyValuePair<string, int>>>();
            s_Wires = new Dictionary<string, List<KeyValuePair<string, string>>>();
            string f = Path.Combine(EngineHost.ResourcesPath, "views.txt");
            if (!File.Exists(f)) return;
            foreach (string raw in File.ReadAllLines(f))
            {
                string line = raw;
                int hash = line.IndexOf('#');
                if (hash >= 0) line = line.Substring(0, hash);
                int arrow = line.IndexOf("->");
                int colon = line.IndexOf(':');
                if (arrow > colon && colon > 0)
                {
                    // <view> : <child path> -> <Method>: the child's button calls the view script's method.
                    string view = line.Substring(0, colon).Trim();
                    if (!s_Wires.TryGetValue(view, out var wires)) s_Wires[view] = wires = new List<KeyValuePair<string, string>>();
                    wires.Add(new KeyValuePair<string, string>(line.Substring(colon + 1, arrow - colon - 1).Trim(), line.Substring(arrow + 2).Trim()));
                    continue;
                }
                int eq = line.IndexOf('=');
                if (colon > 0 && eq > colon && int.TryParse(line.Substring(eq + 1).Trim(), out int count))
                {
                    // <view> : <child path>, ... = N: each of those children of the view holds N blank children.
                    string view = line.Substring(0, colon).Trim();
                    if (!s_ViewChildren.TryGetValue(view, out var children)) s_ViewChildren[view] = children = new List<KeyValuePair<string, int>>();
                    foreach (string child in line.Substring(colon + 1, eq - colon - 1).Split(','))
                        children.Add(new KeyValuePair<string, int>(child.Trim(), count));
                    continue;
                }
                int inRow = line.IndexOf(" in ");
                if (eq < 0 && inRow > 0)
                {
                    // Script.field in child path: the field's blank sits under that child of the view.
                    s_FieldParents[line.Substring(0, inRow).Trim()] = line.Substring(inRow + 4).Trim();
                    continue;
                }
                if (eq < 0) continue;
                string left = line.Substring(0, eq).Trim(), right = line.Substring(eq + 1).Trim();
                if (left.Length == 0) continue;
                bool field = left.Contains('.') && !left.Contains('/'); // Script.field, no child path
                if (field && right.EndsWith(" grouped") && int.TryParse(right.Substring(0, right.Length - 8), out int g))
                {
                    s_FieldCounts[left] = g; // Script.field = N grouped: N toggles in one ToggleGroup (on the script's object)
                    s_Grouped.Add(left);
                }
                else if (field && int.TryParse(right, out int n))
                    s_FieldCounts[left] = n;
                else if (field && right == "null")
                    s_Null.Add(left); // Script.field = null: the field stays null
                else if (field && right == "hidden")
                    s_Hidden.Add(left); // Script.field = hidden: the field's blank starts hidden, as the view saves it
                else if (field && right == "self")
                    s_FieldParents[left] = ""; // Script.field = self: the field is the view object's own component
                else if (field)
                    s_FieldCounts[left] = 1; // Script.field = Type: a child carrying the field's script
                else if (left.IndexOf('.') > 0 && left.IndexOf('/') > left.IndexOf('.') && int.TryParse(right, out n))
                    s_FieldCounts[left] = n; // Script.field/child path = N: that child of the field's blank holds N blank children
                else if (left.IndexOf('.') > 0 && left.IndexOf('/') > left.IndexOf('.'))
                    s_ChildScripts[left] = right; // Script.field/child path = Type: that child carries the game script (*: every child)
                else
                    s_Views[left.Replace('\\', '/').Trim('/')] = Array.FindAll(Array.ConvertAll(right.Split(','), s => s.Trim()), s => s.Length > 0);
            }
        }

        static GameObject LoadView(string path)
        {
            string key = "view:" + path;
            if (s_Cache.TryGetValue(key, out Object cached) && cached) return (GameObject)cached;
            ReadViews();
            string last = LastSegment(path);
            List<Type> scripts = new List<Type>();
            if (s_Views.TryGetValue(path, out string[] names) || s_Views.TryGetValue(last, out names))
            {
                foreach (string n in names)
                {
                    Type t = EngineHost.FindComponentType(n);
                    if (t != null) scripts.Add(t);
                    else Debug.LogWarning("views.txt: no component type " + n + " (view " + path + ")");
                }
            }
            else
            {
                Type t = EngineHost.FindComponentType(last);
                if (t != null) scripts.Add(t);
            }
            GameObject go = new GameObject(last, true, true) { m_View = true };
            if (s_ViewChildren.TryGetValue(path, out var sized) || s_ViewChildren.TryGetValue(last, out sized))
                foreach (var kv in sized)
                {
                    Transform at = go.transform.Find(kv.Key);
                    while (at.childCount < kv.Value) EngineHost.BlankChild(at, "child" + at.childCount);
                }
            foreach (Type t in scripts)
            {
                Component c = go.GetComponentNoGrow(t) ?? go.AddComponent(t);
                if (!EngineHost.IsStandIn(t)) Fill(c);
            }
            if (s_Wires.TryGetValue(path, out var wiring) || s_Wires.TryGetValue(last, out wiring))
                Wire(go, wiring);
            s_Cache[key] = go;
            return go;
        }

        /// <summary>Each wired child's button (or event trigger, for "down" and "up") calls the method of the view
        /// script that has it (a persistent call), with its argument.</summary>
        static void Wire(GameObject go, List<KeyValuePair<string, string>> wiring)
        {
            foreach (var wire in wiring)
            {
                string path = wire.Key, method = wire.Value, arg = "";
                string trigger = path.EndsWith(" down") ? "down" : path.EndsWith(" up") ? "up" : null;
                if (trigger != null) path = path.Substring(0, path.Length - trigger.Length).Trim();
                int paren = method.IndexOf('(');
                if (paren > 0) { arg = method.Substring(paren + 1).TrimEnd(')').Trim(); method = method.Substring(0, paren).Trim(); }
                Transform child = go.transform.Find(path);
                object argument = arg == "self" ? child.gameObject : int.TryParse(arg, out int n) ? n : null;
                Type[] signature = argument == null ? Type.EmptyTypes : new[] { argument.GetType() };
                Component target = Array.Find(go.GetComponents<MonoBehaviour>(), m =>
                    m.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, signature, null) != null);
                if (target == null) { Debug.LogWarning("views.txt: no script of " + go.name + " has " + wire.Value); continue; }
                if (trigger == null) { child.GetComponent<UI.Button>().onClick.AddPersistentCall(target, method, argument); continue; }
                EventSystems.EventTrigger.Entry entry = new EventSystems.EventTrigger.Entry
                    { eventID = trigger == "down" ? EventSystems.EventTriggerType.PointerDown : EventSystems.EventTriggerType.PointerUp };
                entry.callback.AddPersistentCall(target, method, argument);
                child.GetComponent<EventSystems.EventTrigger>().triggers.Add(entry);
            }
        }

        /// <summary>Gives the null inspector fields of a view's script what the view would hold.</summary>
        static void Fill(Component c)
        {
            for (Type t = c.GetType(); t != null && !EngineHost.IsStandIn(t); t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (!Cloner.IsSerialized(f) || f.GetValue(c) != null || Listed(s_Null, c.GetType(), t, f.Name)) continue;
                    bool shown = !f.IsDefined(typeof(HideInInspector), false);
                    Type ft = f.FieldType;
                    if (ft == typeof(string)) f.SetValue(c, "");
                    else if (IsRef(ft) && Parent(c, t, f.Name) == null) f.SetValue(c, ft == typeof(GameObject) ? c.gameObject : ft == typeof(Transform) ? c.transform : c.gameObject.GetComponent(ft));
                    else if (IsRef(ft))
                    {
                        if (!shown) continue;
                        Object o = Blank(c, f.Name, ft, Parent(c, t, f.Name));
                        f.SetValue(c, o);
                        Transform blank = o is GameObject g ? g.transform : ((Component)o).transform;
                        Layout(c.GetType(), t, f.Name, blank);
                        if (Listed(s_Hidden, c.GetType(), t, f.Name)) blank.gameObject.SetActive(false);
                    }
                    else if (IsScript(ft)) { if (shown && Count(c.GetType(), t, f.Name) > 0) f.SetValue(c, Blank(c, f.Name, ft)); }
                    else if (ft.IsArray || Cloner.IsList(ft))
                    {
                        Type et = ft.IsArray ? ft.GetElementType() : ft.GetGenericArguments()[0];
                        int n = shown && (IsRef(et) || IsAsset(et)) ? Count(c.GetType(), t, f.Name) : 0;
                        IList items = ft.IsArray ? Array.CreateInstance(et, n) : (IList)Activator.CreateInstance(ft);
                        for (int i = 0; i < n; i++)
                        {
                            Object o = IsAsset(et) ? Placeholder(et, f.Name + i) : Blank(c, f.Name + i, et, Parent(c, t, f.Name));
                            if (o is UI.Toggle toggle && Listed(s_Grouped, c.GetType(), t, f.Name))
                                toggle.SetGroup(c.gameObject.GetComponent<UI.ToggleGroup>());
                            if (!IsAsset(et)) Layout(c.GetType(), t, f.Name, o is GameObject g ? g.transform : ((Component)o).transform); // each element, as a field's blank
                            if (ft.IsArray) items[i] = o; else items.Add(o);
                        }
                        f.SetValue(c, items);
                    }
                }
            }
        }

        /// <summary>Gives the children of a field's blank that views.txt sizes (Script.field/child path = N) their N blank children.</summary>
        static void Layout(Type script, Type declaring, string field, Transform blank)
        {
            bool OfField(string key) => key.StartsWith(script.Name + "." + field + "/") || key.StartsWith(declaring.Name + "." + field + "/");
            foreach (var kv in s_FieldCounts)
            {
                string key = kv.Key;
                if (!OfField(key)) continue;
                Transform at = blank.Find(key.Substring(key.IndexOf('/') + 1));
                while (at.childCount < kv.Value) EngineHost.BlankChild(at, "child" + at.childCount);
            }
            foreach (var kv in s_ChildScripts)
            {
                string key = kv.Key;
                if (!OfField(key)) continue;
                Type t = EngineHost.FindComponentType(kv.Value);
                foreach (Transform at in Under(blank, key.Substring(key.IndexOf('/') + 1).Split('/'), 0))
                    if (kv.Value == "on") at.GetComponent<UI.Toggle>().isOn = true;
                    else if (t != null && at.gameObject.GetComponentNoGrow(t) == null) Fill(at.gameObject.AddComponent(t));
            }
        }

        static IEnumerable<Transform> Under(Transform at, string[] parts, int i)
        {
            if (i == parts.Length) { yield return at; yield break; }
            if (parts[i] != "*") { foreach (Transform d in Under(at.Find(parts[i]), parts, i + 1)) yield return d; yield break; }
            for (int c = 0; c < at.childCount; c++)
                foreach (Transform d in Under(at.GetChild(c), parts, i + 1)) yield return d;
        }

        /// <summary>Whether views.txt names the field, by the script's own type or the type that declares it.</summary>
        static bool Listed(HashSet<string> set, Type script, Type declaring, string field) =>
            set.Contains(script.Name + "." + field) || set.Contains(declaring.Name + "." + field);

        /// <summary>The value views.txt gives the field, by the script's own type or else the type that declares it.</summary>
        static bool Named<T>(Dictionary<string, T> map, Type script, Type declaring, string field, out T value) =>
            map.TryGetValue(script.Name + "." + field, out value) || map.TryGetValue(declaring.Name + "." + field, out value);

        static int Count(Type script, Type declaring, string field) => Named(s_FieldCounts, script, declaring, field, out int n) ? n : 0;

        static bool IsRef(Type t) => t == typeof(GameObject) ||
            (typeof(Component).IsAssignableFrom(t) && !t.IsAbstract && EngineHost.IsStandIn(t) &&
             t != typeof(Component) && t != typeof(Behaviour) && t != typeof(MonoBehaviour));

        // A game script field that views.txt names (Script.field = Type) gets a child carrying it.
        static bool IsScript(Type t) => typeof(Component).IsAssignableFrom(t) && !t.IsAbstract && !EngineHost.IsStandIn(t);

        // Sprites, textures, clips, materials: an array of them that views.txt sizes gets placeholders.
        static bool IsAsset(Type t) => typeof(Object).IsAssignableFrom(t) && !typeof(Component).IsAssignableFrom(t) &&
            t != typeof(GameObject) && !t.IsAbstract && t.GetConstructor(Type.EmptyTypes) != null;

        static Object Placeholder(Type t, string name)
        {
            Object o = (Object)Activator.CreateInstance(t);
            o.name = name;
            return o;
        }

        /// <summary>The child of the view a field's blank sits under (Script.field in child path), null for the view
        /// object itself (Script.field = self), else the script's object.</summary>
        static Transform Parent(Component c, Type declaring, string field)
        {
            if (Named(s_FieldParents, c.GetType(), declaring, field, out string path))
                return path == "" ? null : c.transform.Find(path);
            return c.transform;
        }

        static Object Blank(Component owner, string name, Type t, Transform parent = null)
        {
            // a child a Find of the view grew already under that name (a row its field sits in) is the field's blank
            Transform child = (parent ?? owner.transform).FindChild(name, false) ?? EngineHost.BlankChild(parent ?? owner.transform, name);
            if (t == typeof(GameObject)) return child.gameObject;
            if (t == typeof(Transform)) return child;
            Component c = child.gameObject.AddComponent(t);
            if (!EngineHost.IsStandIn(t)) Fill(c);
            return c;
        }
    }

    public class Texture : Object
    {
    }

    public class Texture2D : Texture
    {
    }

    public class Sprite : Object
    {
        /// <summary>The sprite's pixel rectangle in its texture (a placeholder has none).</summary>
        public Rect rect { get; internal set; }
    }

    public class Shader : Object
    {
        static readonly Dictionary<string, Shader> s_Shaders = new Dictionary<string, Shader>();

        static Shader() { EngineHost.Resetting += s_Shaders.Clear; }

        /// <summary>A placeholder shader of that name (the same object for the same name).</summary>
        public static Shader Find(string name)
        {
            if (!s_Shaders.TryGetValue(name, out Shader s)) s_Shaders[name] = s = new Shader { name = name };
            return s;
        }
    }

    // Nothing is drawn, so the values a material is given are not kept.
    public class Material : Object
    {
        public Material() { }
        public Material(Shader shader) { name = shader != null ? shader.name : ""; }
        public Material(Material source) { name = source != null ? source.name : ""; }

        public void SetFloat(string name, float value) { }
        public void SetVector(string name, Vector4 value) { }
    }

    public class AudioClip : Object
    {
        public float length { get; set; }
    }

    public class Font : Object { }

    public class TextAsset : Object
    {
        readonly byte[] m_Bytes;

        public TextAsset() { m_Bytes = new byte[0]; }
        internal TextAsset(byte[] bytes) { m_Bytes = bytes; }

        public string text
        {
            get
            {
                int skip = m_Bytes.Length >= 3 && m_Bytes[0] == 0xEF && m_Bytes[1] == 0xBB && m_Bytes[2] == 0xBF ? 3 : 0;
                return Encoding.UTF8.GetString(m_Bytes, skip, m_Bytes.Length - skip);
            }
        }

        public override string ToString() => text;
    }
}
