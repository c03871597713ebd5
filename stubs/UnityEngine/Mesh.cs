// Stand-in for Unity's Mesh: vertex channels, sub-meshes with their index lists, normals and bounds.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// Triangles is the only topology in this stub; Unity's MeshTopology also has Quads, Lines,
    /// LineStrip and Points.
    /// </summary>
    public enum MeshTopology { Triangles = 0 }

    /// <summary>
    /// Empty in this stub, whereas Unity's BoneWeight holds four bone indices and four weights for
    /// each vertex.
    /// </summary>
    public struct BoneWeight
    {
    }

    public sealed class Mesh : Object
    {
        // Channels are kept here and handed out as copies, as Unity does.
        Vector3[] m_Vertices = new Vector3[0], m_Normals = new Vector3[0];
        Vector4[] m_Tangents = new Vector4[0];
        Vector2[] m_Uv = new Vector2[0], m_Uv2 = new Vector2[0], m_Uv3 = new Vector2[0];
        Color[] m_Colors = new Color[0];
        BoneWeight[] m_BoneWeights = new BoneWeight[0];
        Matrix4x4[] m_Bindposes = new Matrix4x4[0];
        List<int[]> m_Indices = new List<int[]> { new int[0] };
        Bounds m_Bounds;
        internal MeshFilter instanceOwner;

        public Mesh() { name = ""; }

        static T[] Copy<T>(T[] a) { return a == null ? new T[0] : (T[])a.Clone(); }

        public Vector3[] vertices { get { return Copy(m_Vertices); } set { m_Vertices = Copy(value); RecalculateBounds(); } }
        public Vector3[] normals { get { return Copy(m_Normals); } set { m_Normals = Copy(value); } }
        public Vector4[] tangents { get { return Copy(m_Tangents); } set { m_Tangents = Copy(value); } }
        public Vector2[] uv { get { return Copy(m_Uv); } set { m_Uv = Copy(value); } }
        public Vector2[] uv2 { get { return Copy(m_Uv2); } set { m_Uv2 = Copy(value); } }
        public Vector2[] uv3 { get { return Copy(m_Uv3); } set { m_Uv3 = Copy(value); } }
        // colors and colors32 are one channel in two formats.
        public Color[] colors { get { return Copy(m_Colors); } set { m_Colors = Copy(value); } }
        public Color32[] colors32
        {
            get { Color32[] c = new Color32[m_Colors.Length]; for (int i = 0; i < c.Length; i++) c[i] = m_Colors[i]; return c; }
            set { m_Colors = new Color[value == null ? 0 : value.Length]; for (int i = 0; i < m_Colors.Length; i++) m_Colors[i] = value[i]; }
        }
        public BoneWeight[] boneWeights { get { return Copy(m_BoneWeights); } set { m_BoneWeights = Copy(value); } }
        public Matrix4x4[] bindposes { get { return Copy(m_Bindposes); } set { m_Bindposes = Copy(value); } }
        public int vertexCount { get { return m_Vertices.Length; } }
        public Bounds bounds { get { return m_Bounds; } }

        public int subMeshCount
        {
            get { return m_Indices.Count; }
            set
            {
                if (value < 0) return;
                while (m_Indices.Count > value) { m_Indices.RemoveAt(m_Indices.Count - 1); }
                while (m_Indices.Count < value) { m_Indices.Add(new int[0]); }
            }
        }

        // All sub-meshes' triangles in one list; setting it makes a single sub-mesh.
        public int[] triangles
        {
            get { List<int> all = new List<int>(); foreach (int[] s in m_Indices) all.AddRange(s); return all.ToArray(); }
            set { subMeshCount = 1; SetTriangles(value, 0); }
        }

        bool CheckSubMesh(int submesh, string what)
        {
            if (submesh >= 0 && submesh < m_Indices.Count) return true;
            Debug.LogError("Failed " + what + ". Submesh index is out of bounds.");
            return false;
        }
        bool CheckIndices(int[] indices, string what)
        {
            foreach (int i in indices)
                if (i < 0 || i >= m_Vertices.Length) { Debug.LogError("Failed " + what + ". Some indices are referencing out of bounds vertices."); return false; }
            return true;
        }

        public int[] GetTriangles(int submesh)
        {
            return CheckSubMesh(submesh, "getting triangles") ? Copy(m_Indices[submesh]) : new int[0];
        }
        public int[] GetIndices(int submesh) { return CheckSubMesh(submesh, "getting indices") ? Copy(m_Indices[submesh]) : new int[0]; }
        public MeshTopology GetTopology(int submesh) { CheckSubMesh(submesh, "getting topology"); return MeshTopology.Triangles; }
        public void SetTriangles(int[] triangles, int submesh) { SetIndices(triangles, MeshTopology.Triangles, submesh); }
        /// <summary>
        /// The topology argument is ignored, and GetTopology reports Triangles for every sub-mesh;
        /// Unity stores the topology given for each sub-mesh.
        /// </summary>
        public void SetIndices(int[] indices, MeshTopology topology, int submesh)
        {
            string what = "setting triangles";
            if (indices == null) indices = new int[0];
            if (!CheckSubMesh(submesh, what) || !CheckIndices(indices, what)) return;
            m_Indices[submesh] = Copy(indices);
        }

        public void RecalculateBounds()
        {
            if (m_Vertices.Length == 0) { m_Bounds = new Bounds(); return; }
            Vector3 lo = m_Vertices[0], hi = m_Vertices[0];
            foreach (Vector3 v in m_Vertices) { lo = Vector3.Min(lo, v); hi = Vector3.Max(hi, v); }
            m_Bounds = new Bounds((lo + hi) * 0.5f, hi - lo);
        }

        // The copy a MeshFilter makes on its first .mesh read.
        internal Mesh Duplicate()
        {
            Mesh m = new Mesh();
            m.name = name + " Instance";
            m.m_Vertices = m_Vertices; m.m_Normals = m_Normals; m.m_Tangents = m_Tangents; m.m_Uv = m_Uv; m.m_Uv2 = m_Uv2; m.m_Uv3 = m_Uv3;
            m.m_Colors = m_Colors; m.m_BoneWeights = m_BoneWeights; m.m_Bindposes = m_Bindposes; m.m_Bounds = m_Bounds;
            m.m_Indices = new List<int[]>(m_Indices);
            return m;
        }
    }
}
