// Stand-in for Unity's Transform and RectTransform: the hierarchy and world/local placement.
// Local position/rotation/scale are stored; world values are computed through the parents.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public partial class Transform : Component
    {
        internal Transform parentTr;
        internal readonly List<Transform> children = new List<Transform>();
        Vector3 lp, ls = Vector3.one;
        Quaternion lr = Quaternion.identity;

        public Transform parent { get { return parentTr; } set { SetParent(value, true); } }
        public int childCount { get { return children.Count; } }
        public Transform GetChild(int index) { return children[index]; }
        /// <summary>A descendant by a path of direct-child names ("a/b"); inactive ones included.</summary>
        public Transform Find(string n)
        {
            Transform t = this;
            foreach (string part in n.Split('/'))
            {
                Transform next = null;
                foreach (Transform c in t.children) if (c.gameObject.name == part) { next = c; break; }
                if (ReferenceEquals(next, null)) return null;
                t = next;
            }
            return t;
        }
        internal bool IsChildOf(Transform p) { for (Transform t = this; !ReferenceEquals(t, null); t = t.parentTr) if (ReferenceEquals(t, p)) return true; return false; }
        public void SetParent(Transform p) { SetParent(p, true); }
        /// <summary>Reparents; keeps the world placement when worldPositionStays, else the local one.
        /// Moving under an inactive parent or out of it runs OnDisable/OnEnable as in Unity.</summary>
        public void SetParent(Transform p, bool worldPositionStays)
        {
            if (!ReferenceEquals(p, null) && p.IsChildOf(this)) { Debug.LogError("Cannot make a transform a child of itself or its children."); return; }
            GameObject go = gameObject;
            bool wasLive = Engine.IsLive(go);
            Vector3 wp = position, wsc = lossyScale;
            Quaternion wr = rotation;
            SetParentRaw(p);
            if (worldPositionStays)
            {
                position = wp;
                rotation = wr;
                Vector3 ps = ReferenceEquals(p, null) ? Vector3.one : p.lossyScale;
                ls = new Vector3(ps.x != 0 ? wsc.x / ps.x : ls.x, ps.y != 0 ? wsc.y / ps.y : ls.y, ps.z != 0 ? wsc.z / ps.z : ls.z);
            }
            if (!ReferenceEquals(p, null) && p.gameObject.inScene != go.inScene) Engine.Mark(go, p.gameObject.inScene);
            Engine.LivenessChanged(go, wasLive);
        }
        internal void SetParentRaw(Transform p)
        {
            if (!ReferenceEquals(parentTr, null)) Engine.RemoveRef(parentTr.children, this);
            parentTr = p;
            if (!ReferenceEquals(p, null)) p.children.Add(this);
        }
        internal void CopyLocal(Transform t) { lp = t.lp; lr = t.lr; ls = t.ls; }

        public Vector3 localPosition { get { return lp; } set { lp = value; } }
        public Quaternion localRotation { get { return lr; } set { lr = value.normalized; } }
        public Vector3 localScale { get { return ls; } set { ls = value; } }
        public Vector3 position
        {
            get { return ReferenceEquals(parentTr, null) ? lp : parentTr.TransformPoint(lp); }
            set { lp = ReferenceEquals(parentTr, null) ? value : parentTr.InverseTransformPoint(value); }
        }
        public Quaternion rotation
        {
            get { return ReferenceEquals(parentTr, null) ? lr : parentTr.rotation * lr; }
            set { localRotation = ReferenceEquals(parentTr, null) ? value : Quaternion.Inverse(parentTr.rotation) * value; }
        }
        /// <summary>
        /// This is internal in this stub, unlike Unity, where lossyScale is public.
        /// </summary>
        internal Vector3 lossyScale { get { return ReferenceEquals(parentTr, null) ? ls : Vector3.Scale(parentTr.lossyScale, ls); } }
        public Vector3 forward { get { return rotation * Vector3.forward; } }
        public Vector3 up { get { return rotation * Vector3.up; } }
        public Vector3 right { get { return rotation * Vector3.right; } }

        public void Translate(Vector3 translation) { position += TransformDirection(translation); }
        public void Rotate(Vector3 eulers) { localRotation = lr * Quaternion.Euler(eulers); }
        public void LookAt(Transform target, Vector3 worldUp) { LookAt(target.position, worldUp); }
        public void LookAt(Vector3 worldPosition) { LookAt(worldPosition, Vector3.up); }
        /// <summary>Turns forward towards worldPosition, keeping up as close to worldUp as possible.</summary>
        public void LookAt(Vector3 worldPosition, Vector3 worldUp)
        {
            Vector3 d = worldPosition - position;
            if (d.sqrMagnitude > 1e-10f) rotation = Quaternion.LookRotation(d, worldUp);
        }
        public Vector3 TransformPoint(Vector3 p)
        {
            Vector3 v = lp + lr * Vector3.Scale(ls, p);
            return ReferenceEquals(parentTr, null) ? v : parentTr.TransformPoint(v);
        }
        /// <summary>
        /// This is internal in this stub, unlike Unity, where InverseTransformPoint is public.
        /// </summary>
        internal Vector3 InverseTransformPoint(Vector3 p)
        {
            Vector3 q = ReferenceEquals(parentTr, null) ? p : parentTr.InverseTransformPoint(p);
            Vector3 v = Quaternion.Inverse(lr) * (q - lp);
            return new Vector3(ls.x != 0 ? v.x / ls.x : 0, ls.y != 0 ? v.y / ls.y : 0, ls.z != 0 ? v.z / ls.z : 0);
        }
        public Vector3 TransformDirection(Vector3 d) { return rotation * d; }
    }

    public partial class RectTransform : Transform
    {
        public Vector2 sizeDelta { get; set; }
        public Vector2 pivot { get; set; }
        /// <summary>
        /// The rect always starts at 0, 0 and takes its size from sizeDelta alone, unlike Unity,
        /// where the rect starts at minus the pivot times the size and also depends on the anchors.
        /// </summary>
        public Rect rect { get { return new Rect(0, 0, sizeDelta.x, sizeDelta.y); } }
    }
}
