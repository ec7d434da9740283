// Stand-in for the Unity engine's Transform and RectTransform (UnityEngine): written from the game's
// calls. Local position, rotation and scale are kept as values; world values are composed through the
// parents (scale per axis). Euler angles use the engine's order (z, then x, then y). On an object made
// from a view, Find and GetChild give a blank child where none exists, as the view would have one.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// Each transform keeps its local position, rotation and scale in double precision (D3 and Q)
    /// and works out world values on every read by walking up through its parents. Setting a world
    /// value converts it back into the parent's local space. Attach moves the transform between
    /// parents' child lists and, when asked, keeps the world pose; the stored euler hint is dropped
    /// once a world rotation actually changes the local one.
    /// </summary>
    public class Transform : Component, IEnumerable
    {
        internal Transform m_Parent;
        internal readonly List<Transform> m_Children = new List<Transform>();
        internal D3 m_Pos, m_Scale = new D3(1, 1, 1);
        internal Q m_Rot = Q.Identity;
        internal Vector3? m_EulerHint;   // the euler angles last set, given back unchanged

        internal GameObject Go => m_GameObject;

        // ---- local values ----
        public Vector3 localPosition { get => m_Pos.V; set => m_Pos = new D3(value); }
        public Vector3 localScale { get => m_Scale.V; set => m_Scale = new D3(value); }

        public Vector3 localEulerAngles
        {
            get => m_EulerHint ?? m_Rot.Euler();
            set { m_Rot = Q.FromEuler(value.x, value.y, value.z); m_EulerHint = new Vector3(Q.Wrap(value.x), Q.Wrap(value.y), Q.Wrap(value.z)); }
        }

        // ---- world values ----
        internal D3 WorldPos => m_Parent == null ? m_Pos : m_Parent.PointToWorld(m_Pos);
        internal Q WorldRot => m_Parent == null ? m_Rot : Q.Mul(m_Parent.WorldRot, m_Rot);
        internal D3 WorldScale => m_Parent == null ? m_Scale : D3.Mul(m_Parent.WorldScale, m_Scale);

        internal D3 PointToWorld(D3 p) => D3.Add(WorldPos, WorldRot.Rotate(D3.Mul(WorldScale, p)));
        internal D3 PointToLocal(D3 p) => D3.Div(WorldRot.Inverse().Rotate(D3.Sub(p, WorldPos)), WorldScale);

        public Vector3 position
        {
            get => WorldPos.V;
            set => m_Pos = m_Parent == null ? new D3(value) : m_Parent.PointToLocal(new D3(value));
        }

        public Quaternion rotation
        {
            get => WorldRot.ToQuaternion();
            set => SetWorldRot(Q.From(value));
        }

        public Vector3 eulerAngles
        {
            get => m_Parent == null ? localEulerAngles : WorldRot.Euler();
            set { if (m_Parent == null) localEulerAngles = value; else SetWorldRot(Q.FromEuler(value.x, value.y, value.z)); }
        }

        void SetWorldRot(Q q)
        {
            Q old = m_Rot;
            m_Rot = m_Parent == null ? q : Q.Mul(m_Parent.WorldRot.Inverse(), q);
            if (old.x != m_Rot.x || old.y != m_Rot.y || old.z != m_Rot.z || old.w != m_Rot.w) m_EulerHint = null;
        }

        public Vector3 lossyScale => WorldScale.V;
        public Vector3 right => WorldRot.Rotate(new D3(1, 0, 0)).V;

        public Vector3 TransformPoint(Vector3 p) => PointToWorld(new D3(p)).V;
        public Vector3 InverseTransformPoint(Vector3 p) => PointToLocal(new D3(p)).V;

        public void Translate(Vector3 translation) => Translate(translation, Space.Self);
        /// <summary>
        /// In this stub relativeTo is ignored and the move is always taken along the transform's
        /// own rotated axes. In Unity, Space.World moves along the world axes.
        /// </summary>
        public void Translate(Vector3 translation, Space relativeTo)
        {
            D3 d = WorldRot.Rotate(new D3(translation));
            position = D3.Add(WorldPos, d).V;
        }

        // ---- hierarchy ----
        public Transform parent
        {
            get => m_Parent;
            set => SetParent(value, true);
        }

        public Transform root
        {
            get
            {
                Transform t = this;
                while (t.m_Parent != null) t = t.m_Parent;
                return t;
            }
        }

        public int childCount => m_Children.Count;

        public void SetParent(Transform parent) => SetParent(parent, true);

        public void SetParent(Transform parent, bool worldPositionStays)
        {
            if (parent == m_Parent) return;
            if (parent != null && parent.IsChildOf(this))
            {
                Debug.LogError("SetParent: a transform cannot be its own ancestor");
                return;
            }
            Attach(parent, worldPositionStays);
            if (!Go.m_Asset) EngineHost.Refresh(Go);
        }

        internal void Attach(Transform parent, bool worldPositionStays)
        {
            D3 p = WorldPos, s = WorldScale;
            Q r = WorldRot;
            m_Parent?.m_Children.Remove(this);
            m_Parent = parent;
            parent?.m_Children.Add(this);
            if (worldPositionStays)
            {
                m_Pos = parent == null ? p : parent.PointToLocal(p);
                m_Scale = parent == null ? s : D3.Div(s, parent.WorldScale);
                SetWorldRot(r);
            }
        }

        public bool IsChildOf(Transform parent)
        {
            for (Transform t = this; t != null; t = t.m_Parent)
                if (t == parent) return true;
            return false;
        }

        public Transform GetChild(int index)
        {
            if (index < 0) throw new UnityException("Transform child out of bounds");
            while (index >= m_Children.Count)
            {
                if (!Go.m_View) throw new UnityException("Transform child out of bounds");
                EngineHost.BlankChild(this, "child" + m_Children.Count);
            }
            return m_Children[index];
        }

        /// <summary>A child by name or path "a/b" (inactive ones too).</summary>
        public Transform Find(string n)
        {
            Transform t = this;
            foreach (string part in n.Split('/'))
            {
                if (part.Length == 0) continue;
                t = t.FindChild(part, true);
                if (t == null) return null;
            }
            return t;
        }

        internal Transform FindChild(string n, bool blank)
        {
            foreach (Transform c in m_Children)
                if (c.Go.name == n) return c;
            return blank && Go.m_View ? EngineHost.BlankChild(this, n) : null;
        }

        public void SetSiblingIndex(int index)
        {
            // In this stub a transform without a parent keeps its place. Unity reorders it among
            // the scene's root objects.
            if (m_Parent == null) return;
            List<Transform> list = m_Parent.m_Children;
            list.Remove(this);
            list.Insert(Math.Max(0, Math.Min(index, list.Count)), this);
        }

        public void SetAsLastSibling() => SetSiblingIndex(int.MaxValue);

        public IEnumerator GetEnumerator() => m_Children.ToArray().GetEnumerator();

        internal virtual void CopyLayout(Transform from)
        {
            m_Pos = from.m_Pos;
            m_Rot = from.m_Rot;
            m_Scale = from.m_Scale;
            m_EulerHint = from.m_EulerHint;
        }
    }

    public sealed class RectTransform : Transform
    {
        public Vector2 anchorMin { get; set; } = new Vector2(0.5f, 0.5f);
        public Vector2 anchorMax { get; set; } = new Vector2(0.5f, 0.5f);
        public Vector2 pivot { get; set; } = new Vector2(0.5f, 0.5f);
        public Vector2 sizeDelta { get; set; } = new Vector2(100f, 100f);

        Rect ParentRect => m_Parent is RectTransform p ? p.rect : new Rect(0f, 0f, 0f, 0f);

        /// <summary>The rectangle in local space: its size is sizeDelta plus the anchors' share of the parent.</summary>
        public Rect rect
        {
            get
            {
                Rect pr = ParentRect;
                float w = sizeDelta.x + pr.width * (anchorMax.x - anchorMin.x);
                float h = sizeDelta.y + pr.height * (anchorMax.y - anchorMin.y);
                return new Rect(-pivot.x * w, -pivot.y * h, w, h);
            }
        }

        // The point of the parent's rectangle the anchored position is measured from.
        Vector2 AnchorReference
        {
            get
            {
                Rect pr = ParentRect;
                float ax = anchorMin.x + (anchorMax.x - anchorMin.x) * pivot.x;
                float ay = anchorMin.y + (anchorMax.y - anchorMin.y) * pivot.y;
                return new Vector2(pr.x + pr.width * ax, pr.y + pr.height * ay);
            }
        }

        public Vector2 anchoredPosition
        {
            get
            {
                Vector2 a = AnchorReference;
                return new Vector2((float)(m_Pos.x - a.x), (float)(m_Pos.y - a.y));
            }
            set
            {
                Vector2 a = AnchorReference;
                m_Pos = new D3(a.x + value.x, a.y + value.y, m_Pos.z);
            }
        }

        /// <summary>Corners in world space: bottom-left, top-left, top-right, bottom-right.</summary>
        public void GetWorldCorners(Vector3[] fourCornersArray)
        {
            Rect r = rect;
            fourCornersArray[0] = TransformPoint(new Vector3(r.x, r.y, 0f));
            fourCornersArray[1] = TransformPoint(new Vector3(r.x, r.y + r.height, 0f));
            fourCornersArray[2] = TransformPoint(new Vector3(r.x + r.width, r.y + r.height, 0f));
            fourCornersArray[3] = TransformPoint(new Vector3(r.x + r.width, r.y, 0f));
        }

        internal override void CopyLayout(Transform from)
        {
            base.CopyLayout(from);
            if (from is RectTransform r)
            {
                anchorMin = r.anchorMin;
                anchorMax = r.anchorMax;
                pivot = r.pivot;
                sizeDelta = r.sizeDelta;
            }
        }
    }

    public class UnityException : Exception
    {
        public UnityException(string message) : base(message) { }
    }

    // Double-precision vector and rotation used inside the transform.
    internal struct D3
    {
        public double x, y, z;
        public D3(double x, double y, double z) { this.x = x; this.y = y; this.z = z; }
        public D3(Vector3 v) { x = v.x; y = v.y; z = v.z; }
        public Vector3 V => new Vector3((float)x, (float)y, (float)z);
        public static D3 Add(D3 a, D3 b) => new D3(a.x + b.x, a.y + b.y, a.z + b.z);
        public static D3 Sub(D3 a, D3 b) => new D3(a.x - b.x, a.y - b.y, a.z - b.z);
        public static D3 Mul(D3 a, D3 b) => new D3(a.x * b.x, a.y * b.y, a.z * b.z);
        public static D3 Div(D3 a, D3 b) => new D3(D(a.x, b.x), D(a.y, b.y), D(a.z, b.z));
        static double D(double a, double b) => b == 0 ? 0 : a / b;
    }

    internal struct Q
    {
        public double x, y, z, w;
        public Q(double x, double y, double z, double w) { this.x = x; this.y = y; this.z = z; this.w = w; }
        public static readonly Q Identity = new Q(0, 0, 0, 1);
        public static Q From(Quaternion q) => new Q(q.x, q.y, q.z, q.w);
        public Quaternion ToQuaternion() => new Quaternion((float)x, (float)y, (float)z, (float)w);

        public static Q Mul(Q a, Q b) => new Q(
            a.w * b.x + a.x * b.w + a.y * b.z - a.z * b.y,
            a.w * b.y - a.x * b.z + a.y * b.w + a.z * b.x,
            a.w * b.z + a.x * b.y - a.y * b.x + a.z * b.w,
            a.w * b.w - a.x * b.x - a.y * b.y - a.z * b.z);

        public Q Inverse()
        {
            double n = x * x + y * y + z * z + w * w;
            return n <= 0 ? Identity : new Q(-x / n, -y / n, -z / n, w / n);
        }

        public D3 Rotate(D3 v)
        {
            if (x == 0 && y == 0 && z == 0) return v;
            return new D3(
                (1 - 2 * (y * y + z * z)) * v.x + 2 * (x * y - w * z) * v.y + 2 * (x * z + w * y) * v.z,
                2 * (x * y + w * z) * v.x + (1 - 2 * (x * x + z * z)) * v.y + 2 * (y * z - w * x) * v.z,
                2 * (x * z - w * y) * v.x + 2 * (y * z + w * x) * v.y + (1 - 2 * (x * x + y * y)) * v.z);
        }

        public static Q FromEuler(double ex, double ey, double ez)
        {
            double r = Math.PI / 360.0;
            Q qx = new Q(Math.Sin(ex * r), 0, 0, Math.Cos(ex * r));
            Q qy = new Q(0, Math.Sin(ey * r), 0, Math.Cos(ey * r));
            Q qz = new Q(0, 0, Math.Sin(ez * r), Math.Cos(ez * r));
            return Mul(Mul(qy, qx), qz);
        }

        public Vector3 Euler()
        {
            double m02 = 2 * (x * z + w * y), m12 = 2 * (y * z - w * x), m22 = 1 - 2 * (x * x + y * y);
            double m10 = 2 * (x * y + w * z), m11 = 1 - 2 * (x * x + z * z);
            double m00 = 1 - 2 * (y * y + z * z), m20 = 2 * (x * z - w * y);
            double ax = Math.Asin(Math.Clamp(-m12, -1, 1)), ay, az;
            if (Math.Abs(m12) < 0.999999) { ay = Math.Atan2(m02, m22); az = Math.Atan2(m10, m11); }
            else { ay = Math.Atan2(-m20, m00); az = 0; }
            double d = 180.0 / Math.PI;
            return new Vector3(Wrap(ax * d), Wrap(ay * d), Wrap(az * d));
        }

        public static float Wrap(double deg)
        {
            double v = deg % 360.0;
            if (v < 0) v += 360.0;
            if (v > 359.99999 || Math.Abs(v) < 1e-9) v = 0;
            return (float)v;
        }
    }
}
