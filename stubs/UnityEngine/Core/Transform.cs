// Stand-in for UnityEngine's Transform: the engine can't run here; plain implementation for the project's scripts.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum Space { World, Self }

    /// <summary>Position, rotation and scale relative to the parent, and the parent/child links.</summary>
    public class Transform : Component, IEnumerable
    {
        Vector3 localPos;
        Quaternion localRot = Quaternion.identity;
        Vector3 localScl = Vector3.one;
        Transform parentRef;
        internal readonly List<Transform> children = new List<Transform>();

        public Vector3 localPosition { get => localPos; set => localPos = value; }
        public Quaternion localRotation { get => localRot; set => localRot = value; }
        public Vector3 localScale { get => localScl; set => localScl = value; }
        public Vector3 localEulerAngles { get => localRot.eulerAngles; set => localRot = Quaternion.Euler(value); }

        public Vector3 position
        {
            get => parentRef == null ? localPos : parentRef.TransformPoint(localPos);
            set => localPos = parentRef == null ? value : parentRef.InverseTransformPoint(value);
        }

        public Quaternion rotation
        {
            get => parentRef == null ? localRot : parentRef.rotation * localRot;
            set => localRot = parentRef == null ? value : Quaternion.Inverse(parentRef.rotation) * value;
        }

        /// <summary>World scale, as the product of the local scales (exact without rotated, non-uniformly scaled parents).</summary>
        public Vector3 lossyScale => parentRef == null ? localScl : Vector3.Scale(parentRef.lossyScale, localScl);

        public Vector3 forward { get => rotation * Vector3.forward; set => rotation = Quaternion.LookRotation(value); }
        public Vector3 right => rotation * Vector3.right;
        public Vector3 up => rotation * Vector3.up;

        public Matrix4x4 localToWorldMatrix
        {
            get
            {
                Matrix4x4 local = Matrix4x4.TRS(localPos, localRot, localScl);
                return parentRef == null ? local : parentRef.localToWorldMatrix * local;
            }
        }

        public Vector3 TransformPoint(Vector3 p)
        {
            Vector3 inParent = localPos + localRot * Vector3.Scale(localScl, p);
            return parentRef == null ? inParent : parentRef.TransformPoint(inParent);
        }

        public Vector3 InverseTransformPoint(Vector3 p)
        {
            Vector3 inParent = parentRef == null ? p : parentRef.InverseTransformPoint(p);
            Vector3 v = Quaternion.Inverse(localRot) * (inParent - localPos);
            return new Vector3(Div(v.x, localScl.x), Div(v.y, localScl.y), Div(v.z, localScl.z));
        }

        static float Div(float a, float b) => b == 0f ? 0f : a / b;

        public Vector3 TransformDirection(Vector3 direction) => rotation * direction;

        public void Rotate(Vector3 eulers, Space relativeTo = Space.Self)
        {
            Quaternion q = Quaternion.Euler(eulers);
            if (relativeTo == Space.Self) localRot = localRot * q;
            else rotation = q * rotation;
        }

        public Transform parent { get => parentRef; set => SetParent(value, true); }

        public Transform root { get { Transform t = this; while (t.parentRef != null) t = t.parentRef; return t; } }

        public int childCount => children.Count;
        /// <summary>
        /// An index out of range throws the List's ArgumentOutOfRangeException here, whereas
        /// Unity's GetChild throws a UnityException reporting the child index as out of bounds.
        /// </summary>
        public Transform GetChild(int index) => children[index];
        public IEnumerator GetEnumerator() => children.ToArray().GetEnumerator();

        public void SetParent(Transform newParent) => SetParent(newParent, true);

        /// <summary>Moves this transform under newParent (null: a scene root), keeping its world placement if asked.</summary>
        public void SetParent(Transform newParent, bool worldPositionStays)
        {
            if (newParent == parentRef) return;
            for (Transform t = newParent; t != null; t = t.parentRef)
                if (t == this) { Debug.LogError("Cannot make a transform a child of itself."); return; }
            Vector3 pos = position, scale = lossyScale;
            Quaternion rot = rotation;
            bool wasActive = gameObject.activeInHierarchy;
            parentRef?.children.Remove(this);
            parentRef = null;
            if (newParent != null) AttachTo(newParent);
            if (worldPositionStays)
            {
                position = pos;
                rotation = rot;
                Vector3 ps = parentRef == null ? Vector3.one : parentRef.lossyScale;
                localScl = new Vector3(Div(scale.x, ps.x), Div(scale.y, ps.y), Div(scale.z, ps.z));
            }
            gameObject.HierarchyActiveChanged(wasActive);
        }

        internal void AttachTo(Transform newParent)
        {
            parentRef = newParent;
            newParent.children.Add(this);
        }

        // Takes the local placement of another Transform, and (when replacing it) its parent and children.
        internal void CopyPlacementFrom(Transform other, bool takeOverLinks = true)
        {
            localPos = other.localPos;
            localRot = other.localRot;
            localScl = other.localScl;
            if (!takeOverLinks) return;
            parentRef = other.parentRef;
            if (parentRef != null) parentRef.children[parentRef.children.IndexOf(other)] = this;
            foreach (Transform c in other.children) { c.parentRef = this; children.Add(c); }
            other.children.Clear();
            other.parentRef = null;
        }
    }
}
