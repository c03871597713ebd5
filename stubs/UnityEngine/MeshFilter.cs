// Stand-in for Unity's MeshFilter: holds the mesh a MeshRenderer draws.
namespace UnityEngine
{
    public sealed class MeshFilter : Component
    {
        Mesh m_Mesh;

        public Mesh sharedMesh { get { return m_Mesh; } set { m_Mesh = value; } }

        // The first read makes this filter its own copy of the shared mesh (or a new empty mesh);
        // a copied filter (e.g. from Instantiate) makes its own copy again.
        public Mesh mesh
        {
            get
            {
                if (m_Mesh == null || !ReferenceEquals(m_Mesh.instanceOwner, this))
                {
                    m_Mesh = m_Mesh != null ? m_Mesh.Duplicate() : new Mesh();
                    m_Mesh.instanceOwner = this;
                }
                return m_Mesh;
            }
            set { m_Mesh = value; if (value != null) value.instanceOwner = this; }
        }
    }
}
