// Stand-in for Unity's Transform and RectTransform: the hierarchy and world/local placement.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public partial class Transform : Component, IEnumerable
    {
        public Transform parent { get { throw new NotImplementedException(); } set { SetParent(value, true); } }
        public Transform root { get { throw new NotImplementedException(); } }
        public int childCount { get { throw new NotImplementedException(); } }
        public Transform GetChild(int index) { throw new NotImplementedException(); }
        public Transform Find(string n) { throw new NotImplementedException(); }
        public Transform FindChild(string n) { return Find(n); }
        public void SetParent(Transform p) { SetParent(p, true); }
        public void SetParent(Transform p, bool worldPositionStays) { throw new NotImplementedException(); }
        public int GetSiblingIndex() { throw new NotImplementedException(); }
        public void SetSiblingIndex(int index) { throw new NotImplementedException(); }
        public void SetAsFirstSibling() { throw new NotImplementedException(); }
        public void SetAsLastSibling() { throw new NotImplementedException(); }
        public IEnumerator GetEnumerator() { throw new NotImplementedException(); }

        public Vector3 position { get { throw new NotImplementedException(); } set { throw new NotImplementedException(); } }
        public Vector3 localPosition { get { throw new NotImplementedException(); } set { throw new NotImplementedException(); } }
        public Quaternion rotation { get { throw new NotImplementedException(); } set { throw new NotImplementedException(); } }
        public Quaternion localRotation { get { throw new NotImplementedException(); } set { throw new NotImplementedException(); } }
        public Vector3 eulerAngles { get { return rotation.eulerAngles; } set { rotation = Quaternion.Euler(value); } }
        public Vector3 localEulerAngles { get { return localRotation.eulerAngles; } set { localRotation = Quaternion.Euler(value); } }
        public Vector3 localScale { get { throw new NotImplementedException(); } set { throw new NotImplementedException(); } }
        public Vector3 lossyScale { get { throw new NotImplementedException(); } }
        public Vector3 forward { get { return rotation * Vector3.forward; } }
        public Vector3 up { get { return rotation * Vector3.up; } }
        public Vector3 right { get { return rotation * Vector3.right; } }
        public void Translate(Vector3 translation) { Translate(translation, Space.Self); }
        public void Translate(Vector3 translation, Space relativeTo) { throw new NotImplementedException(); }
        public void Translate(float x, float y, float z) { Translate(new Vector3(x, y, z)); }
        public void Rotate(Vector3 eulers) { throw new NotImplementedException(); }
        public void Rotate(float x, float y, float z) { Rotate(new Vector3(x, y, z)); }
        public void LookAt(Transform target) { LookAt(target.position); }
        public void LookAt(Vector3 worldPosition) { throw new NotImplementedException(); }
        public Vector3 TransformPoint(Vector3 p) { throw new NotImplementedException(); }
        public Vector3 InverseTransformPoint(Vector3 p) { throw new NotImplementedException(); }
        public Vector3 TransformDirection(Vector3 d) { return rotation * d; }
    }

    public enum Space { World, Self }

    public partial class RectTransform : Transform
    {
        public Vector2 anchoredPosition { get; set; }
        public Vector2 sizeDelta { get; set; }
        public Vector2 anchorMin { get; set; }
        public Vector2 anchorMax { get; set; }
        public Vector2 pivot { get; set; }
        public Vector2 offsetMin { get; set; }
        public Vector2 offsetMax { get; set; }
        public Rect rect { get { return new Rect(0, 0, sizeDelta.x, sizeDelta.y); } }
    }
}
