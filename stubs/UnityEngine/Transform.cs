// Stand-in for Unity's UnityEngine.Transform: hierarchy, local/world position, rotation and scale.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Transform : Component, IEnumerable
    {
        internal readonly List<Transform> children = new List<Transform>();
        Transform parentT;
        public Vector3 localPosition;
        public Quaternion localRotation = Quaternion.identity;
        public Vector3 localScale = Vector3.one;

        internal Transform() { }

        public Vector3 position
        {
            get { return parentT == null ? localPosition : parentT.TransformPoint(localPosition); }
            set { localPosition = parentT == null ? value : parentT.InverseTransformPoint(value); }
        }
        public Quaternion rotation
        {
            get { return parentT == null ? localRotation : parentT.rotation * localRotation; }
            set { localRotation = parentT == null ? value : Quaternion.Inverse(parentT.rotation) * value; }
        }
        public Vector3 eulerAngles { get { return rotation.eulerAngles; } set { rotation = Quaternion.Euler(value); } }
        public Vector3 localEulerAngles { get { return localRotation.eulerAngles; } set { localRotation = Quaternion.Euler(value); } }
        /// <summary>
        /// The local scales are multiplied axis by axis and rotation is ignored, so under a
        /// rotated, unevenly scaled parent this can differ from Unity, which reads the scale off
        /// the combined matrix.
        /// </summary>
        public Vector3 lossyScale { get { return parentT == null ? localScale : Vector3.Scale(parentT.lossyScale, localScale); } }

        public Vector3 TransformPoint(Vector3 p)
        {
            Vector3 local = localPosition + localRotation * Vector3.Scale(localScale, p);
            return parentT == null ? local : parentT.TransformPoint(local);
        }
        public Vector3 InverseTransformPoint(Vector3 p)
        {
            Vector3 v = Quaternion.Inverse(localRotation) * ((parentT == null ? p : parentT.InverseTransformPoint(p)) - localPosition);
            return new Vector3(Div(v.x, localScale.x), Div(v.y, localScale.y), Div(v.z, localScale.z));
        }
        static float Div(float a, float b) { return b == 0f ? 0f : a / b; }

        // Translate moves in local space (Space.Self), so a 180 degree yaw turns +x into -x.
        public void Translate(Vector3 translation) { position += rotation * translation; }
        public void Translate(float x, float y, float z) { Translate(new Vector3(x, y, z)); }

        public Transform parent { get { return parentT; } set { SetParent(value, true); } }
        public Transform root { get { Transform t = this; while (t.parentT != null) t = t.parentT; return t; } }
        public int childCount { get { return children.Count; } }
        public Transform GetChild(int index) { return children[index]; }
        public IEnumerator GetEnumerator() { return children.ToArray().GetEnumerator(); }

        public void SetParent(Transform p) { SetParent(p, true); }
        public void SetParent(Transform p, bool worldPositionStays)
        {
            if (p == parentT) return;
            for (Transform t = p; t != null; t = t.parentT)
                if (t == this) { Debug.LogError("SetParent: a transform cannot be the parent of itself or its ancestor"); return; }
            bool wasActive = gameObject.activeInHierarchy;
            Vector3 pos = position, scale = lossyScale;
            Quaternion rot = rotation;
            if (parentT != null) parentT.children.Remove(this);
            AttachTo(p);
            if (worldPositionStays)
            {
                position = pos;
                rotation = rot;
                Vector3 ps = p == null ? Vector3.one : p.lossyScale;
                localScale = new Vector3(Div(scale.x, ps.x), Div(scale.y, ps.y), Div(scale.z, ps.z));
            }
            if (gameObject.activeSelf && wasActive != gameObject.activeInHierarchy) gameObject.PropagateActivation(!wasActive);
        }

        internal void AttachTo(Transform p)
        {
            parentT = p;
            if (p != null) p.children.Add(this);
        }

        // Direct child by name, or a "a/b" path of names.
        public Transform Find(string n)
        {
            Transform cur = this;
            foreach (string part in n.Split('/'))
            {
                Transform next = null;
                foreach (Transform c in cur.children) if (c.name == part) { next = c; break; }
                if (next == null) return null;
                cur = next;
            }
            return cur;
        }
    }
}
