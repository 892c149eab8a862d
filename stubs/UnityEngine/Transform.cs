// Stand-in for UnityEngine.Transform: local position/scale/rotation under a parent. World
// position = parent world position + parent world scale x local position (componentwise);
// world scale multiplies down the tree; rotation is kept per object, not composed.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Transform : Component
    {
        internal readonly List<Transform> children = new List<Transform>();
        Transform m_parent;
        public Vector3 localPosition;
        public Vector3 localScale = new Vector3(1, 1, 1);
        /// <summary>The rotation, kept as set.</summary>
        public Vector3 eulerAngles;

        internal Transform() { }

        static Vector3 Mul(Vector3 a, Vector3 b) { return new Vector3(a.x * b.x, a.y * b.y, a.z * b.z); }
        static float Div(float a, float b) { return b == 0 ? 0 : a / b; }
        static Vector3 Div(Vector3 a, Vector3 b) { return new Vector3(Div(a.x, b.x), Div(a.y, b.y), Div(a.z, b.z)); }

        public Vector3 position
        {
            get { return m_parent == null ? localPosition : m_parent.position + Mul(m_parent.lossyScale, localPosition); }
            set { localPosition = m_parent == null ? value : Div(value - m_parent.position, m_parent.lossyScale); }
        }

        public Vector3 lossyScale { get { return m_parent == null ? localScale : Mul(m_parent.lossyScale, localScale); } }

        /// <summary>Setting the parent keeps the world position and scale.</summary>
        public Transform parent { get { return m_parent; } set { SetParent(value, true); } }

        public void SetParent(Transform p, bool worldPositionStays)
        {
            Vector3 pos = position, scale = lossyScale;
            m_parent?.children.Remove(this);
            m_parent = p;
            p?.children.Add(this);
            if (!worldPositionStays) return;
            position = pos;
            localScale = p == null ? scale : Div(scale, p.lossyScale);
        }

        public int childCount { get { return children.Count; } }
        public Transform GetChild(int index) { return children[index]; }
    }
}
