// Stand-in for Unity's Transform and RectTransform: the hierarchy and world/local placement.
// Local position/rotation/scale are stored; world values are computed through the parents.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public partial class Transform : Component, IEnumerable
    {
        internal Transform parentTr;
        internal readonly List<Transform> children = new List<Transform>();
        Vector3 lp, ls = new Vector3(1, 1, 1);
        Quaternion lr = new Quaternion(0, 0, 0, 1);

        public Transform parent { get { return parentTr; } set { SetParent(value, true); } }
        public Transform root { get { Transform t = this; while (!ReferenceEquals(t.parentTr, null)) t = t.parentTr; return t; } }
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
        public Transform FindChild(string n) { return Find(n); }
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
                Vector3 ps = ReferenceEquals(p, null) ? new Vector3(1, 1, 1) : p.lossyScale;
                ls = new Vector3(ps.x != 0 ? wsc.x / ps.x : ls.x, ps.y != 0 ? wsc.y / ps.y : ls.y, ps.z != 0 ? wsc.z / ps.z : ls.z);
            }
            if (!ReferenceEquals(p, null) && p.gameObject.inScene != go.inScene) Engine.Mark(go, p.gameObject.inScene);
            Engine.LivenessChanged(go, wasLive);
        }
        internal void SetParentRaw(Transform p)
        {
            if (!ReferenceEquals(parentTr, null)) parentTr.children.Remove(this);
            parentTr = p;
            if (!ReferenceEquals(p, null)) p.children.Add(this);
        }
        internal void CopyLocal(Transform t) { lp = t.lp; lr = t.lr; ls = t.ls; }
        /// <summary>Puts another transform (a RectTransform) in this one's place, as AddComponent&lt;RectTransform&gt; does.</summary>
        internal void ReplaceWith(Transform t)
        {
            t.gameObject = gameObject;
            t.CopyLocal(this);
            t.parentTr = parentTr;
            if (!ReferenceEquals(parentTr, null)) parentTr.children[parentTr.children.IndexOf(this)] = t;
            foreach (Transform c in children) { c.parentTr = t; t.children.Add(c); }
            children.Clear();
            gameObject.components[gameObject.components.IndexOf(this)] = t;
            gameObject.tr = t;
            destroyed = true;
        }
        List<Transform> Siblings { get { return ReferenceEquals(parentTr, null) ? null : parentTr.children; } }
        public int GetSiblingIndex() { return Siblings?.IndexOf(this) ?? 0; }
        public void SetSiblingIndex(int index)
        {
            var s = Siblings;
            if (s == null) return;
            s.Remove(this);
            s.Insert(Math.Max(0, Math.Min(index, s.Count)), this);
        }
        public void SetAsFirstSibling() { SetSiblingIndex(0); }
        public void SetAsLastSibling() { SetSiblingIndex(int.MaxValue); }
        public IEnumerator GetEnumerator() { return children.ToArray().GetEnumerator(); }

        public Vector3 localPosition { get { return lp; } set { lp = value; } }
        public Quaternion localRotation { get { return lr; } set { lr = TMath.Normalize(value); } }
        public Vector3 localScale { get { return ls; } set { ls = value; } }
        public Vector3 position
        {
            get { return ReferenceEquals(parentTr, null) ? lp : parentTr.TransformPoint(lp); }
            set { lp = ReferenceEquals(parentTr, null) ? value : parentTr.InverseTransformPoint(value); }
        }
        public Quaternion rotation
        {
            get { return ReferenceEquals(parentTr, null) ? lr : TMath.Mul(parentTr.rotation, lr); }
            set { localRotation = ReferenceEquals(parentTr, null) ? value : TMath.Mul(TMath.Inverse(parentTr.rotation), value); }
        }
        public Vector3 eulerAngles { get { return TMath.ToEuler(rotation); } set { rotation = TMath.Euler(value); } }
        public Vector3 localEulerAngles { get { return TMath.ToEuler(lr); } set { lr = TMath.Euler(value); } }
        public Vector3 lossyScale { get { return ReferenceEquals(parentTr, null) ? ls : TMath.Scale(parentTr.lossyScale, ls); } }
        public Vector3 forward { get { return TMath.Rotate(rotation, new Vector3(0, 0, 1)); } set { rotation = TMath.LookRotation(value, new Vector3(0, 1, 0)); } }
        public Vector3 up { get { return TMath.Rotate(rotation, new Vector3(0, 1, 0)); } }
        public Vector3 right { get { return TMath.Rotate(rotation, new Vector3(1, 0, 0)); } }

        public void Translate(Vector3 translation) { Translate(translation, Space.Self); }
        public void Translate(Vector3 translation, Space relativeTo)
        {
            position = TMath.Add(position, relativeTo == Space.Self ? TransformDirection(translation) : translation);
        }
        public void Translate(float x, float y, float z) { Translate(new Vector3(x, y, z)); }
        public void Rotate(Vector3 eulers) { Rotate(eulers, Space.Self); }
        public void Rotate(Vector3 eulers, Space relativeTo)
        {
            if (relativeTo == Space.Self) localRotation = TMath.Mul(lr, TMath.Euler(eulers));
            else rotation = TMath.Mul(TMath.Euler(eulers), rotation);
        }
        public void Rotate(float x, float y, float z) { Rotate(new Vector3(x, y, z)); }
        public void LookAt(Transform target) { LookAt(target.position); }
        public void LookAt(Transform target, Vector3 worldUp) { LookAt(target.position, worldUp); }
        public void LookAt(Vector3 worldPosition) { LookAt(worldPosition, new Vector3(0, 1, 0)); }
        /// <summary>Turns forward towards worldPosition, keeping up as close to worldUp as possible.</summary>
        public void LookAt(Vector3 worldPosition, Vector3 worldUp)
        {
            Vector3 d = TMath.Sub(worldPosition, position);
            if (TMath.Dot(d, d) > 1e-10f) rotation = TMath.LookRotation(d, worldUp);
        }
        public Vector3 TransformPoint(Vector3 p)
        {
            Vector3 v = TMath.Add(lp, TMath.Rotate(lr, TMath.Scale(ls, p)));
            return ReferenceEquals(parentTr, null) ? v : parentTr.TransformPoint(v);
        }
        public Vector3 InverseTransformPoint(Vector3 p)
        {
            Vector3 q = ReferenceEquals(parentTr, null) ? p : parentTr.InverseTransformPoint(p);
            Vector3 v = TMath.Rotate(TMath.Inverse(lr), TMath.Sub(q, lp));
            return new Vector3(ls.x != 0 ? v.x / ls.x : 0, ls.y != 0 ? v.y / ls.y : 0, ls.z != 0 ? v.z / ls.z : 0);
        }
        public Vector3 TransformDirection(Vector3 d) { return TMath.Rotate(rotation, d); }
        public Vector3 InverseTransformDirection(Vector3 d) { return TMath.Rotate(TMath.Inverse(rotation), d); }
    }

    public enum Space { World, Self }

    public partial class RectTransform : Transform
    {
        /// <summary>The local x/y position (anchors and pivot are taken as meeting at one point).</summary>
        public Vector2 anchoredPosition
        {
            get { return new Vector2(localPosition.x, localPosition.y); }
            set { localPosition = new Vector3(value.x, value.y, localPosition.z); }
        }
        public Vector2 sizeDelta { get; set; }
        public Vector2 anchorMin { get; set; }
        public Vector2 anchorMax { get; set; }
        public Vector2 pivot { get; set; }
        public Vector2 offsetMin { get; set; }
        public Vector2 offsetMax { get; set; }
        public Rect rect { get { return new Rect(0, 0, sizeDelta.x, sizeDelta.y); } }
    }

    /// <summary>The vector and quaternion arithmetic the transforms need (Unity's conventions:
    /// Euler angles in degrees applied z, then x, then y; left-handed, +z forward).</summary>
    internal static class TMath
    {
        const float Deg = (float)(180.0 / Math.PI), Rad = (float)(Math.PI / 180.0);
        internal static Vector3 Add(Vector3 a, Vector3 b) { return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z); }
        internal static Vector3 Sub(Vector3 a, Vector3 b) { return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z); }
        internal static Vector3 Scale(Vector3 a, Vector3 b) { return new Vector3(a.x * b.x, a.y * b.y, a.z * b.z); }
        internal static float Dot(Vector3 a, Vector3 b) { return a.x * b.x + a.y * b.y + a.z * b.z; }
        internal static Vector3 Cross(Vector3 a, Vector3 b) { return new Vector3(a.y * b.z - a.z * b.y, a.z * b.x - a.x * b.z, a.x * b.y - a.y * b.x); }
        internal static Vector3 Unit(Vector3 a) { float m = (float)Math.Sqrt(Dot(a, a)); return m > 1e-8f ? new Vector3(a.x / m, a.y / m, a.z / m) : new Vector3(0, 0, 0); }

        internal static Quaternion Mul(Quaternion a, Quaternion b)
        {
            return new Quaternion(
                a.w * b.x + a.x * b.w + a.y * b.z - a.z * b.y,
                a.w * b.y + a.y * b.w + a.z * b.x - a.x * b.z,
                a.w * b.z + a.z * b.w + a.x * b.y - a.y * b.x,
                a.w * b.w - a.x * b.x - a.y * b.y - a.z * b.z);
        }
        internal static Quaternion Normalize(Quaternion q)
        {
            float m = (float)Math.Sqrt(q.x * q.x + q.y * q.y + q.z * q.z + q.w * q.w);
            return m > 1e-8f ? new Quaternion(q.x / m, q.y / m, q.z / m, q.w / m) : new Quaternion(0, 0, 0, 1);
        }
        internal static Quaternion Inverse(Quaternion q) { return Normalize(new Quaternion(-q.x, -q.y, -q.z, q.w)); }
        internal static Vector3 Rotate(Quaternion q, Vector3 v)
        {
            var u = new Vector3(q.x, q.y, q.z);
            Vector3 t = Cross(u, v);
            t = new Vector3(2 * t.x, 2 * t.y, 2 * t.z);
            Vector3 c = Cross(u, t);
            return new Vector3(v.x + q.w * t.x + c.x, v.y + q.w * t.y + c.y, v.z + q.w * t.z + c.z);
        }
        static Quaternion Axis(float deg, int axis)
        {
            double h = deg * Rad / 2;
            float s = (float)Math.Sin(h), c = (float)Math.Cos(h);
            return axis == 0 ? new Quaternion(s, 0, 0, c) : axis == 1 ? new Quaternion(0, s, 0, c) : new Quaternion(0, 0, s, c);
        }
        internal static Quaternion Euler(Vector3 e) { return Mul(Mul(Axis(e.y, 1), Axis(e.x, 0)), Axis(e.z, 2)); }
        internal static Vector3 ToEuler(Quaternion q)
        {
            q = Normalize(q);
            float r12 = 2 * (q.y * q.z - q.w * q.x), r02 = 2 * (q.x * q.z + q.w * q.y), r22 = 1 - 2 * (q.x * q.x + q.y * q.y);
            float r10 = 2 * (q.x * q.y + q.w * q.z), r11 = 1 - 2 * (q.x * q.x + q.z * q.z);
            float r00 = 1 - 2 * (q.y * q.y + q.z * q.z), r20 = 2 * (q.x * q.z - q.w * q.y);
            float x = (float)Math.Asin(Math.Max(-1f, Math.Min(1f, -r12)));
            float y, z;
            if (Math.Abs(r12) < 0.9999f) { y = (float)Math.Atan2(r02, r22); z = (float)Math.Atan2(r10, r11); }
            else { y = (float)Math.Atan2(-r20, r00); z = 0; }
            return new Vector3(Wrap(x * Deg), Wrap(y * Deg), Wrap(z * Deg));
        }
        static float Wrap(float a) { a %= 360f; if (a < 0) a += 360f; return a >= 359.9999f ? 0 : a; }
        /// <summary>The rotation whose +z is forward and whose +y is as close to up as possible.</summary>
        internal static Quaternion LookRotation(Vector3 forward, Vector3 up)
        {
            Vector3 f = Unit(forward);
            if (Dot(f, f) == 0) return new Quaternion(0, 0, 0, 1);
            Vector3 r = Unit(Cross(up, f));
            if (Dot(r, r) == 0) r = Unit(Cross(Math.Abs(f.y) < 0.9f ? new Vector3(0, 1, 0) : new Vector3(1, 0, 0), f));
            Vector3 u = Cross(f, r);
            float m00 = r.x, m10 = r.y, m20 = r.z, m01 = u.x, m11 = u.y, m21 = u.z, m02 = f.x, m12 = f.y, m22 = f.z;
            float tr = m00 + m11 + m22, s;
            if (tr > 0) { s = (float)Math.Sqrt(tr + 1) * 2; return Normalize(new Quaternion((m21 - m12) / s, (m02 - m20) / s, (m10 - m01) / s, 0.25f * s)); }
            if (m00 > m11 && m00 > m22) { s = (float)Math.Sqrt(1 + m00 - m11 - m22) * 2; return Normalize(new Quaternion(0.25f * s, (m01 + m10) / s, (m02 + m20) / s, (m21 - m12) / s)); }
            if (m11 > m22) { s = (float)Math.Sqrt(1 + m11 - m00 - m22) * 2; return Normalize(new Quaternion((m01 + m10) / s, 0.25f * s, (m12 + m21) / s, (m02 - m20) / s)); }
            s = (float)Math.Sqrt(1 + m22 - m00 - m11) * 2;
            return Normalize(new Quaternion((m02 + m20) / s, (m12 + m21) / s, 0.25f * s, (m10 - m01) / s));
        }
    }
}
