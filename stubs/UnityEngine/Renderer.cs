// Stand-in for Unity's Renderer and MeshRenderer: materials (shared and per-renderer copies), bounds, lightmap data.
using System;

namespace UnityEngine
{
    public class Renderer : Component
    {
        // Reading .material(s) first copies each material this renderer has not copied itself
        // (a copied renderer, e.g. from Instantiate, makes its own copies again).
        Material[] m_Materials = new Material[0];

        public int lightmapIndex { get; set; } = -1;
        public bool castShadows { get; set; } = true;
        public bool receiveShadows { get; set; } = true;

        public Material[] sharedMaterials { get { return (Material[])m_Materials.Clone(); } set { m_Materials = value == null ? new Material[0] : (Material[])value.Clone(); } }
        public Material sharedMaterial
        {
            get { return m_Materials.Length > 0 ? m_Materials[0] : null; }
            set { if (m_Materials.Length == 0) m_Materials = new Material[1]; m_Materials[0] = value; }
        }

        Material Own(int i)
        {
            Material m = m_Materials[i];
            // An empty slot stays empty.
            if (m != null && !ReferenceEquals(m.instanceOwner, this))
            {
                m = new Material(m) { name = m.name + " (Instance)" };
                m.instanceOwner = this;
                m_Materials[i] = m;
            }
            return m;
        }

        public Material material
        {
            get { if (m_Materials.Length == 0) m_Materials = new Material[1]; return Own(0); }
            set { sharedMaterial = value; }
        }
        public Material[] materials
        {
            get { for (int i = 0; i < m_Materials.Length; i++) Own(i); return (Material[])m_Materials.Clone(); }
            set { sharedMaterials = value; }
        }

        // World-space box: the local box's corners carried through the transform.
        public Bounds bounds
        {
            get
            {
                Bounds local;
                if (!LocalBounds(out local)) return new Bounds(transform.position, Vector3.zero);
                Vector3 c = local.center, e = local.extents;
                Bounds b = new Bounds(transform.TransformPoint(c - e), Vector3.zero);
                for (int i = 1; i < 8; i++)
                    b.Encapsulate(transform.TransformPoint(c + new Vector3((i & 1) != 0 ? e.x : -e.x, (i & 2) != 0 ? e.y : -e.y, (i & 4) != 0 ? e.z : -e.z)));
                return b;
            }
        }
        /// <summary>
        /// In this stub a renderer with nothing to measure, which includes this base class and
        /// SpriteRenderer since it adds no override, gives a zero-size box at the transform's
        /// position. Unity's SpriteRenderer bounds cover the sprite instead.
        /// </summary>
        internal virtual bool LocalBounds(out Bounds b) { b = new Bounds(); return false; }
    }

    public class MeshRenderer : Renderer
    {
        internal override bool LocalBounds(out Bounds b)
        {
            MeshFilter f = GetComponent<MeshFilter>();
            Mesh m = f != null ? f.sharedMesh : null;
            b = m != null ? m.bounds : new Bounds();
            return m != null;
        }
    }
}
