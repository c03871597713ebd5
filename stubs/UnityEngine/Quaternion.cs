// Stand-in for Unity's Quaternion.
using System;

namespace UnityEngine
{
    public partial struct Quaternion
    {
        public float x, y, z, w;
        public Quaternion(float x, float y, float z, float w) { this.x = x; this.y = y; this.z = z; this.w = w; }
        public static Quaternion identity { get { return new Quaternion(0, 0, 0, 1); } }
        public Vector3 eulerAngles { get { throw new NotImplementedException(); } set { throw new NotImplementedException(); } }
        public static Quaternion Euler(Vector3 euler) { throw new NotImplementedException(); }
        public static Vector3 operator *(Quaternion q, Vector3 v) { throw new NotImplementedException(); }
    }
}
