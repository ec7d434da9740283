// Stand-in for the Unity engine's Instantiate copy (UnityEngine): written from the game's calls.
// The object tree is copied with every component; a component's fields are copied as the engine's
// serializer would carry them: for the game's scripts the public and [SerializeField] fields of
// serializable types (other fields keep what the new script's constructor gave them), for the engine
// and plug-in stand-ins every field not marked [NonSerialized]. References to objects inside the
// copied tree point at the copies, other engine objects are shared; arrays, lists and [Serializable]
// classes are copied; delegates are not carried over.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

#pragma warning disable SYSLIB0050 // the [Serializable] / [NonSerialized] marks are what the engine's serializer reads

namespace UnityEngine
{
    internal static class Cloner
    {
        const BindingFlags Members = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

        internal static Object Clone(Object original, Transform parent)
        {
            if (!Object.Alive(original)) throw new ArgumentException("The Object you want to instantiate is null.");
            GameObject src = original as GameObject ?? (original as Component)?.gameObject;
            if (src == null)
            {
                Object o = original.ShallowCopy();
                o.name = original.name + "(Clone)";
                return o;
            }

            Dictionary<object, object> map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            List<Component> sources = new List<Component>();
            GameObject copy = CopyTree(src, map, sources);
            copy.name = src.name + "(Clone)";
            foreach (Component c in sources) CopyFields(c, (Component)map[c], map);

            Transform t = copy.m_Transform;
            Transform st = src.m_Transform;
            if (st.m_Parent != null && parent == null)
            {
                // the copy starts where the original is in the world
                t.m_Pos = st.WorldPos;
                t.m_Rot = st.WorldRot;
                t.m_EulerHint = null;
            }
            if (parent != null) t.Attach(parent, false);

            if (parent == null || !parent.m_GameObject.m_Asset)
            {
                MakeLive(copy);
                EngineHost.Refresh(copy);
            }
            return original is Component ? (Object)map[original] : copy;
        }

        static GameObject CopyTree(GameObject src, Dictionary<object, object> map, List<Component> sources)
        {
            GameObject dst = new GameObject(src.name, true, src.m_Transform is RectTransform)
            {
                m_View = src.m_View,
                m_ActiveSelf = src.m_ActiveSelf,
                layer = src.layer,
                tag = src.tag,
            };
            dst.m_Transform.CopyLayout(src.m_Transform);
            map[src] = dst;
            map[src.m_Transform] = dst.m_Transform;
            foreach (Component c in src.m_Components)
            {
                if (c is Transform || c.m_Destroyed) continue;
                Component n = EngineHost.Create(c.GetType(), dst);
                if (c is Behaviour b) ((Behaviour)n).m_Enabled = b.m_Enabled;
                dst.m_Components.Add(n);
                map[c] = n;
                sources.Add(c);
            }
            foreach (Transform child in src.m_Transform.m_Children)
            {
                if (child.m_GameObject.m_Destroyed) continue;
                GameObject cc = CopyTree(child.m_GameObject, map, sources);
                cc.m_Transform.m_Parent = dst.m_Transform;
                dst.m_Transform.m_Children.Add(cc.m_Transform);
            }
            return dst;
        }

        static void MakeLive(GameObject go)
        {
            go.m_Asset = false;
            EngineHost.Register(go);
            foreach (Component c in go.m_Components) EngineHost.Register(c);
            foreach (Transform t in go.m_Transform.m_Children) MakeLive(t.m_GameObject);
        }

        static void CopyFields(Component src, Component dst, Dictionary<object, object> map)
        {
            for (Type t = src.GetType(); t != null && t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component); t = t.BaseType)
                CopyDeclared(t, src, dst, map);
        }

        static void CopyDeclared(Type t, object src, object dst, Dictionary<object, object> map)
        {
            bool standIn = EngineHost.IsStandIn(t);
            foreach (FieldInfo f in t.GetFields(Members))
            {
                if (f.IsNotSerialized || typeof(Delegate).IsAssignableFrom(f.FieldType)) continue;
                if (!standIn && !IsSerialized(f)) continue;
                object v = Copy(f.GetValue(src), map, standIn, out bool keep);
                if (!keep) f.SetValue(dst, v);
            }
        }

        static object Copy(object v, Dictionary<object, object> map, bool standIn, out bool keep)
        {
            keep = false;
            if (v == null) return null;
            if (v is Object o) return map.TryGetValue(o, out object m) ? m : o;
            Type t = v.GetType();
            if (t.IsValueType || v is string) return v;
            if (map.TryGetValue(v, out object seen)) return seen;
            if (v is Array a && a.Rank == 1)
            {
                Array n = Array.CreateInstance(t.GetElementType(), a.Length);
                map[v] = n;
                for (int i = 0; i < a.Length; i++)
                {
                    object e = Copy(a.GetValue(i), map, standIn, out bool k);
                    if (!k) n.SetValue(e, i);
                }
                return n;
            }
            if (IsList(t))
            {
                IList n = (IList)Activator.CreateInstance(t);
                map[v] = n;
                foreach (object item in (IList)v)
                {
                    object e = Copy(item, map, standIn, out bool k);
                    n.Add(k ? null : e);
                }
                return n;
            }
            if (IsSerializableClass(t))
            {
                object n;
                try { n = Activator.CreateInstance(t, true); }
                catch (MissingMethodException) { n = RuntimeHelpers.GetUninitializedObject(t); }
                map[v] = n;
                for (Type b = t; b != null && b != typeof(object); b = b.BaseType) CopyDeclared(b, v, n, map);
                return n;
            }
            if (v is Delegate) { keep = true; return null; }
            keep = !standIn;   // the engine would not carry it: the copy keeps its own
            return v;
        }

        internal static bool IsList(Type t) => t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>);

        static bool IsSerializableClass(Type t) => t.IsClass && (t.Attributes & TypeAttributes.Serializable) != 0 &&
            !typeof(Object).IsAssignableFrom(t) && (t.Namespace == null || !t.Namespace.StartsWith("System"));

        /// <summary>Whether the engine's serializer keeps this field of a game script.</summary>
        internal static bool IsSerialized(FieldInfo f)
        {
            if (f.IsStatic || f.IsInitOnly || f.IsLiteral || f.IsNotSerialized) return false;
            if (!f.IsPublic && !f.IsDefined(typeof(SerializeField), false)) return false;
            return IsSerializableType(f.FieldType, true);
        }

        static bool IsSerializableType(Type t, bool allowCollection)
        {
            if (t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t)) return true;
            if (typeof(Delegate).IsAssignableFrom(t) || t.IsPointer || t.IsInterface) return false;
            if (t.IsArray) return allowCollection && t.GetArrayRank() == 1 && IsSerializableType(t.GetElementType(), false);
            if (IsList(t)) return allowCollection && IsSerializableType(t.GetGenericArguments()[0], false);
            // A struct counts as serializable here whether or not it carries [Serializable]; only
            // generic structs from System namespaces are refused. Unity serializes a custom struct
            // only when it is marked [Serializable], so a game struct without the mark is copied
            // by this stub but would be reset on a real Instantiate.
            if (t.IsValueType) return !t.IsGenericType || t.Namespace == null || !t.Namespace.StartsWith("System");
            return IsSerializableClass(t);
        }
    }
}
