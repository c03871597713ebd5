/*
 * On wake, builds a new mesh from the source mesh's vertices, UVs and per-submesh indices, then
 * gives it to this object's MeshFilter.
 */
using UnityEngine;

public class MeshInstance : MonoBehaviour {

    public Mesh InstancedMesh;

    public int InstanceCount = 1;

    void Awake() {
        if (InstancedMesh != null) {
            Mesh mesh = new Mesh();
            mesh.subMeshCount = InstancedMesh.subMeshCount;
            mesh.vertices = InstancedMesh.vertices;
            mesh.uv = InstancedMesh.uv;
            // Each submesh keeps its own topology.
            for (int i = 0; i < InstancedMesh.subMeshCount; i++) {
                mesh.SetIndices(InstancedMesh.GetIndices(i), InstancedMesh.GetTopology(i), i);
            }
            GetComponent<MeshFilter>().mesh = mesh;
        }
    }
}
