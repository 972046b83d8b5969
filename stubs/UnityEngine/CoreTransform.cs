// Stand-in for UnityEngine.Transform and RectTransform, written for this project. Plain stand-in, not Unity's
// code: a hierarchy of local position, rotation and scale; world values are composed through the parents.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Transform : Component, IEnumerable<Transform>
    {
        internal Transform parentT;
        internal readonly List<Transform> children = new List<Transform>();
        Vector3 localPos;
        Quaternion localRot = Quaternion.identity;
        Vector3 localScl = Vector3.one;

        // ---- local values ----
        public Vector3 localPosition { get => localPos; set => localPos = value; }
        public Quaternion localRotation { get => localRot; set => localRot = value; }
        public Vector3 localScale { get => localScl; set => localScl = value; }

        // ---- world values ----
        public Vector3 position
        {
            get => parentT == null ? localPos : parentT.TransformPoint(localPos);
            set => localPos = parentT == null ? value : parentT.InverseTransformPoint(value);
        }
        public Quaternion rotation
        {
            get => parentT == null ? localRot : parentT.rotation * localRot;
            set => localRot = parentT == null ? value : Quaternion.Inverse(parentT.rotation) * value;
        }
        public Vector3 eulerAngles { get => rotation.eulerAngles; set => rotation = Quaternion.Euler(value); }
        /// <summary>The product of the local scales up the hierarchy (rotation's skew ignored).</summary>
        public Vector3 lossyScale => parentT == null ? localScl : Vector3.Scale(parentT.lossyScale, localScl);

        public Vector3 TransformPoint(Vector3 p)
        {
            Vector3 inParent = localPos + localRot * Vector3.Scale(localScl, p);
            return parentT == null ? inParent : parentT.TransformPoint(inParent);
        }
        public Vector3 InverseTransformPoint(Vector3 world)
        {
            Vector3 inParent = parentT == null ? world : parentT.InverseTransformPoint(world);
            return Divide(Quaternion.Inverse(localRot) * (inParent - localPos), localScl);
        }
        public Vector3 TransformDirection(Vector3 d) => rotation * d;

        static Vector3 Divide(Vector3 a, Vector3 s) =>
            new Vector3(s.x == 0 ? 0 : a.x / s.x, s.y == 0 ? 0 : a.y / s.y, s.z == 0 ? 0 : a.z / s.z);

        /// <summary>Moves along the object's own axes (as Unity's default, Space.Self).</summary>
        public void Translate(Vector3 translation)
        {
            position += TransformDirection(translation);
        }

        // ---- hierarchy ----
        public Transform parent => parentT;
        public Transform root { get { Transform t = this; while (t.parentT != null) t = t.parentT; return t; } }
        public int childCount => children.Count;
        public Transform GetChild(int index) => children[index];
        public bool IsChildOf(Transform p) { for (Transform t = this; t != null; t = t.parentT) if (ReferenceEquals(t, p)) return true; return false; }

        public void SetParent(Transform p) => SetParent(p, true);

        /// <summary>
        /// Re-parents; with worldPositionStays the world position, rotation and scale are kept. A change of the
        /// object's activity in the hierarchy calls OnEnable/OnDisable as Unity does.
        /// </summary>
        public void SetParent(Transform p, bool worldPositionStays)
        {
            if (ReferenceEquals(p, parentT) || destroyed) return;
            if (p != null && p.IsChildOf(this)) { Debug.LogError("SetParent: a transform cannot be its own ancestor"); return; }
            bool was = gameObject.activeInHierarchy;
            Vector3 pos = position, scale = lossyScale;
            Quaternion rot = rotation;
            parentT?.children.Remove(this);
            parentT = p;
            p?.children.Add(this);
            if (worldPositionStays)
            {
                position = pos;
                rotation = rot;
                localScl = p == null ? scale : Divide(scale, p.lossyScale);
            }
            bool now = gameObject.activeInHierarchy;
            if (!was && now) Lifecycle.Activate(gameObject);
            else if (was && !now) Lifecycle.Deactivate(gameObject);
        }

        /// <summary>This transform and every descendant, parents before children.</summary>
        internal List<Transform> Subtree()
        {
            var list = new List<Transform> { this };
            for (int i = 0; i < list.Count; i++) list.AddRange(list[i].children);
            return list;
        }

        internal void CopyLocal(Transform from)
        {
            localPos = from.localPos; localRot = from.localRot; localScl = from.localScl;
        }

        /// <summary>AddComponent&lt;RectTransform&gt; on a plain Transform swaps it in place, as Unity does.</summary>
        internal RectTransform ReplaceWithRect()
        {
            var rt = new RectTransform();
            rt.CopyLocal(this);
            GameObject g = gameObject;
            rt.go = g;
            g.components[g.components.IndexOf(this)] = rt;
            Engine.allComponents.Add(rt);
            g.tr = rt;
            rt.parentT = parentT;
            if (parentT != null) parentT.children[parentT.children.IndexOf(this)] = rt;
            foreach (Transform c in children) { c.parentT = rt; rt.children.Add(c); }
            children.Clear();
            parentT = null;
            destroyed = true;
            return rt;
        }

        public IEnumerator<Transform> GetEnumerator() => new List<Transform>(children).GetEnumerator();
        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator() => GetEnumerator();
    }

    /// <summary>anchoredPosition is the local position's x and y; rect is sizeDelta centred on the (centre) pivot.</summary>
    public class RectTransform : Transform
    {
        public Vector2 sizeDelta = new Vector2(100, 100);

        public Vector2 anchoredPosition
        {
            get => new Vector2(localPosition.x, localPosition.y);
            set => localPosition = new Vector3(value.x, value.y, localPosition.z);
        }
        public Rect rect => new Rect(-sizeDelta.x * 0.5f, -sizeDelta.y * 0.5f, sizeDelta.x, sizeDelta.y);
    }
}
