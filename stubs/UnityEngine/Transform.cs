// Stand-in for the Unity engine (UnityEngine core module): Transform and RectTransform.
// A parent chain of local position, rotation and scale; world values are worked out through the chain.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum Space { World = 0, Self = 1 }

    public class Transform : Component, IEnumerable
    {
        /// <summary>Root transforms in sibling order.</summary>
        internal static readonly List<Transform> roots = new List<Transform>();
        internal Transform parentInternal;
        internal readonly List<Transform> children = new List<Transform>();
        internal Vector3 m_LocalPosition;
        internal Quaternion m_LocalRotation = Quaternion.identity;
        internal Vector3 m_LocalScale = Vector3.one;

        internal GameObject gameObjectInternal => gameObject;
        List<Transform> Siblings => parentInternal != null ? parentInternal.children : roots;

        public Vector3 localPosition { get => m_LocalPosition; set => SetLocalPosition(value); }
        internal virtual void SetLocalPosition(Vector3 value) => m_LocalPosition = value;
        public Quaternion localRotation { get => m_LocalRotation; set => m_LocalRotation = value.normalized; }
        public Vector3 localScale { get => m_LocalScale; set => m_LocalScale = value; }
        public Vector3 localEulerAngles { get => m_LocalRotation.eulerAngles; set => m_LocalRotation = Quaternion.Euler(value); }

        public Vector3 position
        {
            get => parentInternal == null ? m_LocalPosition : parentInternal.TransformPoint(m_LocalPosition);
            set => SetLocalPosition(parentInternal == null ? value : parentInternal.InverseTransformPoint(value));
        }
        public Quaternion rotation
        {
            get => parentInternal == null ? m_LocalRotation : parentInternal.rotation * m_LocalRotation;
            set => m_LocalRotation = (parentInternal == null ? value : Quaternion.Inverse(parentInternal.rotation) * value).normalized;
        }
        public Vector3 eulerAngles { get => rotation.eulerAngles; set => rotation = Quaternion.Euler(value); }
        /// <summary>
        /// Multiplies the scales component by component up the parent chain and ignores rotation,
        /// unlike Unity, whose lossyScale takes parent rotation into account, so the two differ
        /// once a rotated parent has non-uniform scale.
        /// </summary>
        public Vector3 lossyScale => parentInternal == null ? m_LocalScale : Vector3.Scale(parentInternal.lossyScale, m_LocalScale);

        public void SetPositionAndRotation(Vector3 position, Quaternion rotation) { this.position = position; this.rotation = rotation; }

        public Vector3 TransformPoint(Vector3 p)
        {
            Vector3 v = m_LocalRotation * Vector3.Scale(m_LocalScale, p) + m_LocalPosition;
            return parentInternal == null ? v : parentInternal.TransformPoint(v);
        }
        public Vector3 InverseTransformPoint(Vector3 p)
        {
            if (parentInternal != null) p = parentInternal.InverseTransformPoint(p);
            return Div(Quaternion.Inverse(m_LocalRotation) * (p - m_LocalPosition), m_LocalScale);
        }
        static Vector3 Div(Vector3 a, Vector3 s) => new Vector3(s.x == 0 ? 0 : a.x / s.x, s.y == 0 ? 0 : a.y / s.y, s.z == 0 ? 0 : a.z / s.z);

        public void Rotate(Vector3 eulers, Space relativeTo = Space.Self)
        {
            Quaternion q = Quaternion.Euler(eulers);
            if (relativeTo == Space.Self) localRotation = m_LocalRotation * q;
            else rotation = q * rotation;
        }
        public void Rotate(float xAngle, float yAngle, float zAngle, Space relativeTo = Space.Self) => Rotate(new Vector3(xAngle, yAngle, zAngle), relativeTo);
        public void LookAt(Transform target) => LookAt(target.position);
        /// <summary>Points the forward (z) axis at the point, with y as close to world up as it can be.</summary>
        public void LookAt(Vector3 worldPosition)
        {
            Vector3 d = worldPosition - position;
            if (d.sqrMagnitude > 1e-12f) rotation = Quaternion.LookRotation(d, Vector3.up);
        }

        // ---- hierarchy
        public Transform parent { get => parentInternal; set => SetParent(value, true); }
        public int childCount => children.Count;
        public IEnumerator GetEnumerator() => children.ToArray().GetEnumerator();
        bool IsChildOf(Transform p) { for (var t = this; t != null; t = t.parentInternal) if (ReferenceEquals(t, p)) return true; return false; }

        public void SetParent(Transform p) => SetParent(p, true);
        public void SetParent(Transform p, bool worldPositionStays)
        {
            if (p == parentInternal || destroyed) return;
            if (p != null && p.IsChildOf(this)) { Debug.LogError("Cannot make a transform a child of itself or of one of its children."); return; }
            Vector3 wp = position; Quaternion wr = rotation; Vector3 ws = lossyScale;
            SetParentInternal(p);
            if (worldPositionStays) { position = wp; rotation = wr; SetLossyScale(ws); }
            PlayerLoop.RefreshState(gameObject);
        }
        internal void SetLossyScale(Vector3 s) => m_LocalScale = parentInternal == null ? s : Div(s, parentInternal.lossyScale);
        internal void SetParentInternal(Transform p)
        {
            Siblings.Remove(this);
            parentInternal = p;
            Siblings.Add(this);
            if (this is RectTransform rt) rt.Sync();
        }
        public void SetSiblingIndex(int index)
        {
            var s = Siblings; s.Remove(this);
            s.Insert(Math.Clamp(index, 0, s.Count), this);
        }
        public void SetAsFirstSibling() => SetSiblingIndex(0);
        public void SetAsLastSibling() => SetSiblingIndex(int.MaxValue);

        internal virtual void CopyLocal(Transform o)
        {
            m_LocalPosition = o.m_LocalPosition; m_LocalRotation = o.m_LocalRotation; m_LocalScale = o.m_LocalScale;
        }
        internal void CopyFrom(Transform o)
        {
            CopyLocal(o);
            parentInternal = o.parentInternal;
            var s = Siblings; int i = s.IndexOf(o); if (i >= 0) s[i] = this; else s.Add(this);
            children.AddRange(o.children);
            foreach (var c in children) c.parentInternal = this;
            o.children.Clear();
            if (this is RectTransform rt) rt.SetLocalPosition(m_LocalPosition);
        }
    }

    /// <summary>anchoredPosition is kept; the local position follows it from the anchors, the pivot and the
    /// parent's rect (and the anchoredPosition follows a local or world position that is set).</summary>
    public sealed class RectTransform : Transform
    {
        Vector2 m_AnchorMin = new Vector2(0.5f, 0.5f), m_AnchorMax = new Vector2(0.5f, 0.5f), m_SizeDelta = new Vector2(100, 100), m_Pivot = new Vector2(0.5f, 0.5f);
        Vector2 m_AnchoredPosition;

        public Vector2 anchorMin { get => m_AnchorMin; set { m_AnchorMin = value; Sync(); } }
        public Vector2 anchorMax { get => m_AnchorMax; set { m_AnchorMax = value; Sync(); } }
        public Vector2 sizeDelta { get => m_SizeDelta; set { m_SizeDelta = value; Sync(); } }
        public Vector2 pivot { get => m_Pivot; set { m_Pivot = value; Sync(); } }
        public Vector2 anchoredPosition { get => m_AnchoredPosition; set { m_AnchoredPosition = value; Sync(); } }

        internal override void SetLocalPosition(Vector3 value)
        {
            m_LocalPosition = value;
            Vector2 r = AnchorReference();
            m_AnchoredPosition = new Vector2(value.x - r.x, value.y - r.y);
            SyncChildren();
        }
        /// <summary>Puts the local position where the anchoredPosition says, then does the same for the children.</summary>
        internal void Sync()
        {
            Vector2 r = AnchorReference();
            m_LocalPosition.x = m_AnchoredPosition.x + r.x;
            m_LocalPosition.y = m_AnchoredPosition.y + r.y;
            SyncChildren();
        }
        void SyncChildren() { foreach (var c in children) if (c is RectTransform rt) rt.Sync(); }

        /// <summary>The point in the parent's space that anchoredPosition is measured from.</summary>
        Vector2 AnchorReference()
        {
            if (parentInternal is not RectTransform prt) return Vector2.zero;
            Rect pr = prt.rect;
            return new Vector2(pr.x + pr.width * Mathf.LerpUnclamped(m_AnchorMin.x, m_AnchorMax.x, m_Pivot.x),
                               pr.y + pr.height * Mathf.LerpUnclamped(m_AnchorMin.y, m_AnchorMax.y, m_Pivot.y));
        }
        /// <summary>Size of the parent's rect; a root canvas is the size of the screen.</summary>
        Vector2 ParentSize() => parentInternal is RectTransform prt ? prt.rect.size : Vector2.zero;
        /// <summary>
        /// For a root screen-space canvas this stub works the size out from Screen and scaleFactor
        /// but leaves sizeDelta at its 100 by 100 default, unlike Unity, which writes the canvas
        /// size into sizeDelta.
        /// </summary>
        public Rect rect
        {
            get
            {
                Vector2 size;
                if (parentInternal is RectTransform) size = Vector2.Scale(ParentSize(), m_AnchorMax - m_AnchorMin) + m_SizeDelta;
                else if (gameObject != null && gameObject.GetComponent<Canvas>() is Canvas c && c.renderMode != RenderMode.WorldSpace)
                    size = new Vector2(Screen.width, Screen.height) / (c.scaleFactor == 0 ? 1 : c.scaleFactor);
                else size = m_SizeDelta;
                return new Rect(-m_Pivot.x * size.x, -m_Pivot.y * size.y, size.x, size.y);
            }
        }
        /// <summary>Corners in world space: bottom left, top left, top right, bottom right.</summary>
        public void GetWorldCorners(Vector3[] corners)
        {
            Rect r = rect;
            corners[0] = TransformPoint(new Vector3(r.xMin, r.yMin));
            corners[1] = TransformPoint(new Vector3(r.xMin, r.yMax));
            corners[2] = TransformPoint(new Vector3(r.xMax, r.yMax));
            corners[3] = TransformPoint(new Vector3(r.xMax, r.yMin));
        }
        internal override void CopyLocal(Transform o)
        {
            base.CopyLocal(o);
            if (o is RectTransform r) { m_AnchorMin = r.m_AnchorMin; m_AnchorMax = r.m_AnchorMax; m_SizeDelta = r.m_SizeDelta; m_Pivot = r.m_Pivot; m_AnchoredPosition = r.m_AnchoredPosition; }
        }
    }
}
