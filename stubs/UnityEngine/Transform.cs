// Stand-in for Unity's Transform and RectTransform. Every transform is a RectTransform: the local
// position is kept as the anchored position (and z), so anchors, pivot and the parent's rect place it
// as Unity does; world positions follow the parent chain. Canvases live in screen pixels.
using System.Collections;
using System.Collections.Generic;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public class Transform : Component, IEnumerable
    {
        internal Transform parentField;
        internal readonly List<Transform> children = new List<Transform>();
        internal Vector2 apos;
        internal float lz;
        Quaternion localRotationField = Quaternion.identity;
        Vector3 localScaleField = Vector3.one;

        internal Transform() { }

        internal virtual Vector2 RefPoint => Vector2.zero;

        public Vector3 localPosition
        {
            get { Vector2 p = RefPoint + apos; return new Vector3(p.x, p.y, lz); }
            set { apos = new Vector2(value.x, value.y) - RefPoint; lz = value.z; }
        }

        public Quaternion localRotation
        {
            get => localRotationField;
            set => localRotationField = value;
        }

        public Vector3 localScale
        {
            get => localScaleField;
            set => localScaleField = value;
        }

        public Vector3 localEulerAngles
        {
            get => localRotationField.eulerAngles;
            set => localRotationField = Quaternion.Euler(value);
        }

        public Vector3 position
        {
            get => parentField == null ? localPosition : parentField.TransformPoint(localPosition);
            set => localPosition = parentField == null ? value : parentField.InverseTransformPoint(value);
        }

        public Quaternion rotation
        {
            get => parentField == null ? localRotationField : parentField.rotation * localRotationField;
            set => localRotationField = parentField == null ? value : Quaternion.Inverse(parentField.rotation) * value;
        }

        public Vector3 lossyScale => parentField == null ? localScaleField : Vector3.Scale(parentField.lossyScale, localScaleField);

        public Vector3 TransformPoint(Vector3 p)
        {
            Vector3 inParent = localPosition + localRotationField * Vector3.Scale(localScaleField, p);
            return parentField == null ? inParent : parentField.TransformPoint(inParent);
        }

        public Vector3 InverseTransformPoint(Vector3 p)
        {
            Vector3 inParent = parentField == null ? p : parentField.InverseTransformPoint(p);
            Vector3 v = Quaternion.Inverse(localRotationField) * (inParent - localPosition);
            return new Vector3(Div(v.x, localScaleField.x), Div(v.y, localScaleField.y), Div(v.z, localScaleField.z));
        }

        static float Div(float a, float b) => b == 0f ? 0f : a / b;

        public Transform parent => parentField;

        public Transform root => parentField == null ? this : parentField.root;

        public int childCount => children.Count;

        public Transform GetChild(int index) => children[index];

        public void SetParent(Transform newParent) => SetParent(newParent, true);

        public void SetParent(Transform newParent, bool worldPositionStays)
        {
            if (newParent == parentField) return;
            Vector3 pos = position, scale = lossyScale;
            Quaternion rot = rotation;
            bool wasActive = gameObject.activeInHierarchy;
            Scene scene = gameObject.scene;
            if (parentField != null) parentField.children.Remove(this);
            parentField = newParent;
            if (newParent != null) newParent.children.Add(this);
            else gameObject.sceneField = scene;
            if (worldPositionStays)
            {
                rotation = rot;
                Vector3 ps = newParent == null ? Vector3.one : newParent.lossyScale;
                localScaleField = new Vector3(Div(scale.x, ps.x), Div(scale.y, ps.y), Div(scale.z, ps.z));
                position = pos;
            }
            bool isActive = gameObject.activeInHierarchy;
            if (wasActive != isActive) Engine.ActiveChanged(gameObject, isActive);
        }

        internal void AttachTo(Transform newParent)
        {
            parentField = newParent;
            newParent.children.Add(this);
        }

        /// <summary>
        /// A root object stays where it is here, while Unity reorders the roots of its scene.
        /// </summary>
        public void SetSiblingIndex(int index)
        {
            if (parentField == null) return;
            parentField.children.Remove(this);
            parentField.children.Insert(Mathf.Clamp(index, 0, parentField.children.Count), this);
        }

        public void SetAsFirstSibling() => SetSiblingIndex(0);

        public void SetAsLastSibling() => SetSiblingIndex(int.MaxValue);

        public Transform Find(string n)
        {
            Transform current = this;
            foreach (string part in n.Split('/'))
            {
                Transform next = null;
                foreach (Transform c in current.children)
                    if (c.gameObject.name == part) { next = c; break; }
                if (next == null) return null;
                current = next;
            }
            return current;
        }

        /// <summary>
        /// Enumerates a copy of the children taken at the call, so reparenting inside a foreach
        /// doesn't disturb the loop; Unity's enumerator reads the live children by index.
        /// </summary>
        public IEnumerator GetEnumerator() => children.ToArray().GetEnumerator();

        internal virtual void CopyTo(Transform other)
        {
            other.apos = apos;
            other.lz = lz;
            other.localRotationField = localRotationField;
            other.localScaleField = localScaleField;
        }
    }

    public sealed class RectTransform : Transform
    {
        Vector2 anchorMinField = new Vector2(0.5f, 0.5f);
        Vector2 anchorMaxField = new Vector2(0.5f, 0.5f);
        Vector2 pivotField = new Vector2(0.5f, 0.5f);
        Vector2 sizeDeltaField = new Vector2(100f, 100f);

        internal RectTransform() { }

        Rect ParentRect => parentField is RectTransform p ? p.rect : new Rect(0f, 0f, 0f, 0f);

        internal override Vector2 RefPoint
        {
            get
            {
                Rect pr = ParentRect;
                Vector2 a = anchorMinField + Vector2.Scale(anchorMaxField - anchorMinField, pivotField);
                return pr.min + Vector2.Scale(pr.size, a);
            }
        }

        public Vector2 anchoredPosition
        {
            get => apos;
            set => apos = value;
        }

        public Vector2 anchorMin { get => anchorMinField; set => anchorMinField = value; }

        public Vector2 anchorMax { get => anchorMaxField; set => anchorMaxField = value; }

        public Vector2 pivot { get => pivotField; set => pivotField = value; }

        public Vector2 sizeDelta { get => sizeDeltaField; set => sizeDeltaField = value; }

        public Rect rect
        {
            get
            {
                Vector2 size = sizeDeltaField + Vector2.Scale(ParentRect.size, anchorMaxField - anchorMinField);
                return new Rect(-Vector2.Scale(pivotField, size), size);
            }
        }

        public Vector2 offsetMin
        {
            get => apos - Vector2.Scale(sizeDeltaField, pivotField);
            set
            {
                Vector2 change = value - offsetMin;
                sizeDeltaField -= change;
                apos += Vector2.Scale(change, Vector2.one - pivotField);
            }
        }

        public Vector2 offsetMax
        {
            get => apos + Vector2.Scale(sizeDeltaField, Vector2.one - pivotField);
            set
            {
                Vector2 change = value - offsetMax;
                sizeDeltaField += change;
                apos += Vector2.Scale(change, pivotField);
            }
        }

        public void GetWorldCorners(Vector3[] corners)
        {
            Rect r = rect;
            corners[0] = TransformPoint(new Vector3(r.xMin, r.yMin, 0f));
            corners[1] = TransformPoint(new Vector3(r.xMin, r.yMax, 0f));
            corners[2] = TransformPoint(new Vector3(r.xMax, r.yMax, 0f));
            corners[3] = TransformPoint(new Vector3(r.xMax, r.yMin, 0f));
        }

        /// <summary>Stretches the rect over its parent (anchors 0..1, no offsets), as a full-screen panel.</summary>
        public void Stretch()
        {
            anchorMinField = Vector2.zero;
            anchorMaxField = Vector2.one;
            sizeDeltaField = Vector2.zero;
            apos = Vector2.zero;
        }

        internal override void CopyTo(Transform other)
        {
            base.CopyTo(other);
            var o = (RectTransform)other;
            o.anchorMinField = anchorMinField;
            o.anchorMaxField = anchorMaxField;
            o.pivotField = pivotField;
            o.sizeDeltaField = sizeDeltaField;
        }
    }
}
