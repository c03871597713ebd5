/*
 * Builds a 3 by 3 grid of terrain tiles centred on the world origin from one reference Unity
 * terrain. Depending on the resolution setting, the tiles are either baked heightmap meshes with a
 * splat shader or cloned Terrain objects sharing one copied TerrainData. It then bakes the
 * reference terrain's trees into combined meshes per slice and prototype, with capsule colliders,
 * under every tile. CreateTerrain is the entry point and stores the reference size, lightmap and
 * resolution in fields. GetHeight, GetNormal and GetLightMapuv later read those fields and sample
 * the reference terrain with coordinates wrapped into the centre tile. Calling CreateTerrain
 * without a usable Terrain clears that state and destroys the tiles.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Pairs a tree prototype index with the mesh that CreateInstancedMesh baked from every tree of
/// that prototype in one slice.
/// </summary>
struct MeshNode
{
    public int prefabIndex;
    public Mesh mesh;
}
/// <summary>
/// One cell of the 4 by 4 tree grid: rc is in normalized 0..1 terrain coordinates, trees maps a
/// prototype index to per-tree transforms, and meshes holds one baked entry per key of trees.
/// </summary>
struct TreeSlice
{
    public Rect rc;
    public Dictionary<int, List<Matrix4x4>> trees;
    public MeshNode[] meshes;
}

[RequireComponent (typeof(GameLogic))]
public class TerrainManager : MonoBehaviour {
    /// <summary>
    /// Tiles per side, so 9 tiles in total, stored row-major with the centre tile at index 4.
    /// </summary>
    const int NUM_TERRAINS = 3;
    /// <summary>
    /// Tree slices per side, giving 16 slices, each a quarter of the terrain wide and a quarter
    /// long.
    /// </summary>
    const int NUM_SLICE = 4;

    /// <summary>
    /// Set by the first Awake; later instances destroy their own GameObject instead of replacing
    /// it.
    /// </summary>
    static TerrainManager instance;
    [SerializeField]
    string[]            excludedChildren;
    /// <summary>
    /// Its integer value is the power of two used as the heightmap sampling step, and the
    /// ORIGINAL_8 value selects the Terrain-clone branch instead of the mesh branch.
    /// </summary>
    TerrainMeshResolution TMR;

    /// <summary>
    /// Tiles indexed y * NUM_TERRAINS + x, where y rows advance along world Z.
    /// </summary>
    GameObject[]        terrains;
    Terrain             ref_terrain;
    Texture2D           lightmapTexture;
    /// <summary>
    /// x holds the terrain width and y its length along world Z; Vector2.zero when no reference is
    /// set.
    /// </summary>
    Vector2             referenceSize;
        
	public static TerrainManager Instance { get { return instance; } }
    public string[] ExcludedChildren { get { return excludedChildren; } }
    public Texture2D LightmapTexture { get { return lightmapTexture; } }
    public Vector2 TerrainSize { get { return referenceSize; } }

    // Extensions of http://wiki.unity3d.com/index.php?title=MeshCombineUtility
    Mesh CreateInstancedMesh(Mesh fromMesh, Matrix4x4[] instances) {
        // Bakes each matrix into a copy of the vertex positions, so one mesh draws all instances.
        // For example, a 100-vertex mesh with 3 instances yields 300 vertices, and an empty matrix
        // array returns an empty mesh.
        int instanceCount = instances.Length;
        if (instanceCount == 0) return new Mesh();
        int fromMeshVertexCount = fromMesh.vertexCount;

        // A vertex attribute is copied only when the source array has exactly one entry per
        // vertex; otherwise it stays null and is never assigned to the result.
        BoneWeight[] bws = fromMesh.boneWeights.Length == fromMeshVertexCount ? new BoneWeight[fromMeshVertexCount * instanceCount] : null;
        Color[] cols = fromMesh.colors.Length == fromMeshVertexCount ? new Color[fromMeshVertexCount * instanceCount] : null;
        Color32[] cols32 = fromMesh.colors32.Length == fromMeshVertexCount ? new Color32[fromMeshVertexCount * instanceCount] : null;
        Vector3[] nrms = fromMesh.normals.Length == fromMeshVertexCount ? new Vector3[fromMeshVertexCount * instanceCount] : null;
        Vector4[] tgts = fromMesh.tangents.Length == fromMeshVertexCount ? new Vector4[fromMeshVertexCount * instanceCount] : null;
        Vector2[] uvs = fromMesh.uv.Length == fromMeshVertexCount ? new Vector2[fromMeshVertexCount * instanceCount] : null;
        Vector2[] uv2s = fromMesh.uv2.Length == fromMeshVertexCount ? new Vector2[fromMeshVertexCount * instanceCount] : null;
        Vector2[] uv3s = fromMesh.uv3.Length == fromMeshVertexCount ? new Vector2[fromMeshVertexCount * instanceCount] : null;
        Vector3[] verts = new Vector3[instanceCount * fromMeshVertexCount];
        
        for (int i = 0; i < instanceCount; i++) {
            for (int j = 0; j < fromMeshVertexCount; j++) {
                int idx = i * fromMeshVertexCount + j;

                // Only positions go through the instance matrix; normals and tangents are copied
                // unchanged.
                verts[idx] = instances[i].MultiplyPoint(fromMesh.vertices[j]);
                if (bws != null) bws[idx] = fromMesh.boneWeights[j];
                if (cols != null) cols[idx] = fromMesh.colors[j];
                if (cols32 != null) cols32[idx] = fromMesh.colors32[j];
                if (nrms != null) nrms[idx] = fromMesh.normals[j];
                if (tgts != null) tgts[idx] = fromMesh.tangents[j];
                if (uvs != null) uvs[idx] = fromMesh.uv[j];
                if (uv2s != null) uv2s[idx] = fromMesh.uv2[j];
                if (uv3s != null) uv3s[idx] = fromMesh.uv3[j];
            }
        }
        
        // Combine tris
        List<int[]> submeshTris = new List<int[]>();
        for (int currentSubmesh = 0; currentSubmesh < fromMesh.subMeshCount; currentSubmesh++) {
            int[] meshTris = fromMesh.GetTriangles(currentSubmesh);
            int[] tris = new int[meshTris.Length * instanceCount];

            for (int i = 0; i < instanceCount; i++) {
                for (int j = 0; j < meshTris.Length; j++) {
                    // Indices are shifted by one block of vertices per instance: with 100
                    // vertices, source index 5 in instance 2 becomes 205.
                    tris[i * meshTris.Length + j] = meshTris[j] + i * fromMeshVertexCount;
                }
            }

            submeshTris.Add(tris);
        }
        
        Mesh combinedMesh = new Mesh();
        combinedMesh.vertices = verts;
        // Bind poses are shared unchanged, since every instance copies the same bone weights per
        // vertex.
        combinedMesh.bindposes = fromMesh.bindposes;
        if (bws != null)    combinedMesh.boneWeights = bws;
        if (cols != null)   combinedMesh.colors = cols;
        if (cols32 != null) combinedMesh.colors32 = cols32;
        if (nrms != null)   combinedMesh.normals = nrms;
        if (tgts != null)   combinedMesh.tangents = tgts;
        if (uvs != null)    combinedMesh.uv = uvs;
        if (uv2s != null)   combinedMesh.uv2 = uv2s;
        if (uv3s != null)   combinedMesh.uv3 = uv3s;
        
        // Submesh order matches the source mesh, so material slot i still applies to submesh i.
        combinedMesh.subMeshCount = submeshTris.Count;
        for (int i = 0; i < submeshTris.Count; i++) combinedMesh.SetTriangles(submeshTris[i], i);

        return combinedMesh;
    }

    // Till I find an easier way to get current opacity texture...
    Texture2D GetTerrainAlphaTexture() {
        // Searches every loaded Texture2D, not just scene objects, and returns the first whose
        // name contains the text; it logs a warning and returns null when nothing matches.
        Texture2D[] textures = Resources.FindObjectsOfTypeAll<Texture2D>();
        for (int i = 0; i < textures.Length; i++) {
            if (textures[i].name.Contains("SplatAlpha 0")) {
                return textures[i];
            }
        }

        Debug.LogWarning("Can't find SplatAlpha 0 texture");
        return null;
    }

    /// <summary>
    /// Samples the heightmap every 2^TMR samples and builds a grid mesh with normals and 0..1 uvs.
    /// The grid lies in the terrain's local space, with its origin at the terrain corner.
    /// </summary>
    Mesh CreateTerrainMesh(TerrainData terrain) {
        float time = Time.realtimeSinceStartup;

        int samplesX = terrain.heightmapWidth;
        int samplesY = terrain.heightmapHeight;
        // For example, a value of 2 gives a step of 4 heightmap samples.
        int deltaSample = (int)Mathf.Pow(2f, (int)TMR);
        // X and Z hold the world distance between two kept samples; Y is the full terrain height,
        // because GetHeights returns values normalized to 0..1.
        Vector3 terrainScale = new Vector3(terrain.size.x / (samplesX - 1) * deltaSample, terrain.size.y, terrain.size.z / (samplesY - 1) * deltaSample);
        Vector2 oneDelta = new Vector2(1f / (samplesX - 1), 1f / (samplesY - 1));

        float[,] heights = terrain.GetHeights(0, 0, samplesX, samplesY);

        // Kept sample count per axis: 513 samples with a step of 4 give 512 / 4 + 1 = 129.
        samplesX = (samplesX - 1) / deltaSample + 1;
        samplesY = (samplesY - 1) / deltaSample + 1;

        Vector3[] pos = new Vector3[samplesX * samplesY];
        Vector3[] norm = new Vector3[samplesX * samplesY];
        Vector2[] uv = new Vector2[samplesX * samplesY];

        for (int y = 0; y < samplesY; y++) {
            for (int x = 0; x < samplesX; x++) {
                // GetHeights returns a [z, x] array, so the loop variable y is placed on world X
                // and x on world Z. The normal lookup and uv below use the same order.
                pos[(y * samplesX) + x] = Vector3.Scale(terrainScale, new Vector3(y, heights[x * deltaSample, y * deltaSample], x));
                norm[(y * samplesX) + x] = terrain.GetInterpolatedNormal((float)y / (float)(samplesY - 1), (float)x / (float)(samplesX - 1));
                // Uvs are normalized against the full heightmap resolution, so they run from 0 to
                // 1 across the terrain whatever the step.
                uv[(y * samplesX) + x] = Vector2.Scale(new Vector2(y * deltaSample, x * deltaSample), oneDelta);
            }
        }

        int i = 0;
        // Six indices per quad, two triangles each: with 129 columns the first quad is 0, 1, 129
        // and 129, 1, 130.
        int[] tris = new int[(samplesX - 1) * (samplesY - 1) * 6];
        for (int y = 0; y < samplesY - 1; y++) {
            for (int x = 0; x < samplesX - 1; x++) {
                tris[i++] = (y * samplesX) + x;
                tris[i++] = (y * samplesX) + x + 1;
                tris[i++] = ((y + 1) * samplesX) + x;
                tris[i++] = ((y + 1) * samplesX) + x;
                tris[i++] = (y * samplesX) + x + 1;
                tris[i++] = ((y + 1) * samplesX) + x + 1;
            }
        }

        Mesh mesh = new Mesh();
        mesh.name = terrain.name + " mesh";
        mesh.vertices = pos;
        mesh.normals = norm;
        mesh.uv = uv;
        // The lightmap uv reuses the 0..1 terrain uv, so the whole terrain maps onto its lightmap
        // region.
        mesh.uv2 = uv;
        mesh.SetIndices(tris, MeshTopology.Triangles, 0);
        mesh.RecalculateBounds(); // Unity bugfix. FrustumCulling in the first frame solved this issue.

        Debug.Log("Create Terrain Mesh in " + (Time.realtimeSinceStartup - time).ToString() + "s");

        return mesh;
    }

    /// <summary>
    /// Groups the terrain's tree instances into 16 slices by normalized position. For each slice
    /// and prototype it bakes one combined mesh, then places that mesh and its capsule colliders
    /// under every tile.
    /// </summary>
    void CreateTrees(TerrainData terrainData) {
        float time = Time.realtimeSinceStartup;

        TreeSlice[] slices = new TreeSlice[NUM_SLICE * NUM_SLICE];

        float widthSlice = 1f / NUM_SLICE;
        float heightSlice = 1f / NUM_SLICE;
        float currHeight = 0f;
        for (int i = 0; i < NUM_SLICE; i++) {
            float currWidth = 0;
            for (int j = 0; j < NUM_SLICE; j++) {
                // Slice index i * 4 + j covers [j/4, (j+1)/4) across and [i/4, (i+1)/4) along;
                // slice 5 starts at (0.25, 0.25).
                slices[i * NUM_SLICE + j].rc = new Rect(currWidth, currHeight, widthSlice, heightSlice);
                slices[i * NUM_SLICE + j].trees = new Dictionary<int, List<Matrix4x4>>();
                currWidth += widthSlice;
            }
            currHeight += heightSlice;
        }

        foreach (TreeInstance treeInstance in terrainData.treeInstances) {
            float x = treeInstance.position.x;
            float y = treeInstance.position.z;

            for (int i = 0; i < NUM_SLICE * NUM_SLICE; i++) {
                float minWidth = slices[i].rc.min.x;
                float minHeight = slices[i].rc.min.y;
                float maxWidth = slices[i].rc.max.x;
                float maxHeight = slices[i].rc.max.y;

                // Bounds are half-open, so a tree lies in at most one slice, and a tree exactly on
                // the far edge at 1.0 falls in none.
                if (x >= minWidth && x < maxWidth && y >= minHeight && y < maxHeight) {
                    // change from relative to world scale
                    Vector3 worldPosition = Vector3.Scale(treeInstance.position, terrainData.size);

                    // The matrix holds scale and translation only: width scale on X and Z, height
                    // scale on Y, and the position in the fourth column.
                    Matrix4x4 tranform = Matrix4x4.Scale(new Vector3(treeInstance.widthScale, treeInstance.heightScale, treeInstance.widthScale));
                    tranform.SetColumn(3, new Vector4(worldPosition.x, worldPosition.y, worldPosition.z, 1));

                    List<Matrix4x4> trees = null;
                    // Transforms are grouped by prototype, creating the list on the first tree of
                    // each prototype in the slice.
                    slices[i].trees.TryGetValue(treeInstance.prototypeIndex, out trees);

                    if (trees == null) {
                        trees = new List<Matrix4x4>();
                        trees.Add(tranform);
                        slices[i].trees.Add(treeInstance.prototypeIndex, trees);
                    }
                    else {
                        trees.Add(tranform);
                    }
                }
            }
        }
        
        for (int i = 0; i < slices.Length; i++) {
            // One MeshNode per prototype present in the slice; slices without trees get an empty
            // array and produce no objects.
            slices[i].meshes = new MeshNode[slices[i].trees.Count];

            int index = 0;
            foreach (int prefabIndex in slices[i].trees.Keys) {
                List<Matrix4x4> trees = null;
                if (slices[i].trees.TryGetValue(prefabIndex, out trees)) {
                    // Each tree prototype's prefab must have a MeshFilter on its root, or this
                    // lookup throws.
                    Mesh originalTreeMesh = terrainData.treePrototypes[prefabIndex].prefab.GetComponent<MeshFilter>().sharedMesh;
                    slices[i].meshes[index].prefabIndex = prefabIndex;
                    slices[i].meshes[index].mesh = CreateInstancedMesh(originalTreeMesh, trees.ToArray());
                    index++;
                }
            }
        }

        // All 9 tiles get their own GameObjects and colliders but share the meshes baked above.
        foreach (GameObject terrain in terrains) {       // x * y * slice * slice * mesh count
            for (int s = 0; s < slices.Length; s++) {
                for (int m = 0; m < slices[s].meshes.Length; m++) {
                    int prefabIndex = slices[s].meshes[m].prefabIndex;

                    GameObject go = new GameObject(terrainData.treePrototypes[prefabIndex].prefab.name + "_Slice_" + s.ToString());
                    go.transform.parent = terrain.transform;
                    // A zero local position keeps the baked vertices, which are relative to the
                    // terrain corner, aligned with the tile they are parented to.
                    go.transform.localPosition = new Vector3(0, 0, 0);
                    
                    MeshFilter meshFilter = go.AddComponent<MeshFilter>();
                    meshFilter.sharedMesh = slices[s].meshes[m].mesh;

                    MeshRenderer meshRenderer = go.AddComponent<MeshRenderer>();
                    meshRenderer.castShadows = false;
                    meshRenderer.receiveShadows = false;

                    Material[] originalMaterials = terrainData.treePrototypes[prefabIndex].prefab.GetComponent<Renderer>().sharedMaterials;
                    // Reading materials back returns per-renderer copies, so the shader swaps
                    // below leave the prefab's shared materials untouched.
                    meshRenderer.materials = originalMaterials;
                    for (int i = 0; i < originalMaterials.Length; i++) {
                        Texture originalDiffuseTex = originalMaterials[i].GetTexture("_MainTex");
                        Vector2 originalDiffuseTexOffset = originalMaterials[i].GetTextureOffset("_MainTex");
                        Vector2 originalDiffuseTexScale = originalMaterials[i].GetTextureScale("_MainTex");

                        meshRenderer.materials[i].SetTexture("_MainTex", originalDiffuseTex);
                        meshRenderer.materials[i].SetTextureOffset("_MainTex", originalDiffuseTexOffset);
                        meshRenderer.materials[i].SetTextureScale("_MainTex", originalDiffuseTexScale);

                        // Soft-occlusion tree shaders are replaced. Leaves get an alpha-cutout
                        // shader with white tint and the original cutoff, bark gets a simple
                        // diffuse shader, and any other shader keeps its material and logs a
                        // warning.
                        if (originalMaterials[i].shader.name == "Nature/Tree Soft Occlusion Leaves") {
                            meshRenderer.materials[i].shader = Shader.Find("Transparent/Cutout/Diffuse");
                            meshRenderer.materials[i].SetColor("_Color", Color.white);
                            meshRenderer.materials[i].SetFloat("_Cutoff", originalMaterials[i].GetFloat("_Cutoff"));
                        } else if (originalMaterials[i].shader.name == "Nature/Tree Soft Occlusion Bark") {
                            meshRenderer.materials[i].shader = Shader.Find("Mobile/Diffuse");
                        } else {
                            Debug.LogWarning("Invalid shader van a fán bakker! Aminek a neve:" + originalMaterials[i].shader.name);
                        }
                    }

                    // tree colliders of this object's own kind
                    foreach (int prefabIndex2 in slices[s].trees.Keys) {
                        CapsuleCollider capsuleCollider = terrainData.treePrototypes[prefabIndex2].prefab.GetComponent<CapsuleCollider>();

                        List<Matrix4x4> trees = null;
                        // Only the prototype of the current mesh gets colliders, one per tree, and
                        // only when its prefab has a CapsuleCollider.
                        if (prefabIndex2 == prefabIndex && capsuleCollider != null && slices[s].trees.TryGetValue(prefabIndex2, out trees)) {
                            foreach (Matrix4x4 matrix in trees) {
                                GameObject collider = new GameObject();
                                collider.name = "Tree Collider";
                                collider.transform.parent = go.transform;

                                Vector4 coloumn = matrix.GetColumn(3);
                                // The collider takes only the tree's position; its centre, height
                                // and radius are copied from the prefab without the per-tree
                                // scale.
                                collider.transform.localPosition = new Vector3(coloumn.x, coloumn.y, coloumn.z);

                                CapsuleCollider CC = collider.AddComponent<CapsuleCollider>();
                                CC.center = capsuleCollider.center;
                                CC.direction = capsuleCollider.direction;
                                CC.height = capsuleCollider.height;
                                CC.radius = capsuleCollider.radius;
                            }
                        }
                    }
                }
            }
        }

        Debug.Log("Create Trees in " + (Time.realtimeSinceStartup - time).ToString() + "s");
    }
    
    // Neighbours: x y => y, current x, y
    //             y y   x, x + 1, y
    // Tile distance should be equal, neighbour must be not NULL
    public void CreateTerrain(GameObject referenceTerrain, string[] excluded, TerrainMeshResolution tmr) {
        // Sets up the tiles from referenceTerrain. excluded must be non-null, because both
        // branches loop over it. Tiles are placed in a 3 by 3 grid whose centre tile spans minus
        // half to plus half the terrain size, and trees are added afterwards in both branches.
        float time = Time.realtimeSinceStartup;

        TMR = tmr;

        // The Terrain component is stored in ref_terrain as part of the test, so both the null and
        // the missing-component cases take the reset branch.
        if (referenceTerrain != null && (ref_terrain = referenceTerrain.GetComponent<Terrain>()) != null) {
            excludedChildren = excluded;
            referenceSize = new Vector2(ref_terrain.terrainData.size.x, ref_terrain.terrainData.size.z);

            // The lightmap texture is taken only for an index inside the current lightmap array;
            // otherwise the previous value stays.
            if (ref_terrain.lightmapIndex >= 0 && ref_terrain.lightmapIndex < LightmapSettings.lightmaps.Length) {
                lightmapTexture = LightmapSettings.lightmaps[ref_terrain.lightmapIndex].lightmapColor;
            }

            // Any value other than ORIGINAL_8 builds meshes; ORIGINAL_8 clones real Terrain
            // objects.
            if (TMR != TerrainMeshResolution.ORIGINAL_8) {
                TerrainData originalTerrain = ref_terrain.terrainData;
                terrains = new GameObject[NUM_TERRAINS * NUM_TERRAINS];

                // Starting at minus 1.5 sizes puts the tile corners at minus 1.5, minus 0.5 and
                // plus 0.5 sizes. With a 1000-unit terrain, the centre tile spans minus 500 to
                // 500.
                float currZ = -referenceSize.y * (float)NUM_TERRAINS * 0.5f;
                GameObject previousTerrain = null;
                for (int y = 0; y < NUM_TERRAINS; y++) {
                    float currX = -referenceSize.x * (float)NUM_TERRAINS * 0.5f;
                    for (int x = 0; x < NUM_TERRAINS; x++) {

                        GameObject curr;
                        // Only the first tile is built and textured; later tiles are instantiated
                        // from it.
                        if (previousTerrain == null) {
                            Mesh mesh = CreateTerrainMesh(originalTerrain);

                            curr = new GameObject("TerrainMesh");
                            curr.layer = LayerMask.NameToLayer("Terrain");
                            curr.transform.position = new Vector3(currX, 0, currZ);

                            MeshCollider collider = curr.AddComponent<MeshCollider>();
                            MeshFilter meshFilter = curr.AddComponent<MeshFilter>();
                            MeshRenderer meshRenderer = curr.AddComponent<MeshRenderer>();

                            collider.sharedMesh = mesh;
                            meshFilter.sharedMesh = mesh;
                            meshRenderer.material = new Material(Shader.Find("Nature/Terrain/Diffuse"));
                            meshRenderer.lightmapIndex = ref_terrain.lightmapIndex;
                            meshRenderer.castShadows = false;
                            meshRenderer.receiveShadows = false;

                            // Set terrain textures
                            for (int i = 0; i < originalTerrain.splatPrototypes.Length; i++) {
                                Texture tex = originalTerrain.splatPrototypes[i].texture;
                                Vector2 offset = originalTerrain.splatPrototypes[i].tileOffset;
                                Vector2 size = originalTerrain.splatPrototypes[i].tileSize;

                                string splatName = "_Splat" + i.ToString();

                                meshRenderer.material.SetTexture(splatName, tex);
                                meshRenderer.material.SetTextureOffset(splatName, offset);
                                // Scale is terrain width divided by tile size, so the splat
                                // repeats that many times across the tile: 1000 / 15 gives about
                                // 66.7 repeats. Both components use the width.
                                meshRenderer.material.SetTextureScale(splatName, new Vector2(referenceSize.x / size.x, referenceSize.x / size.y));
                            }
                            // The first splat alpha map found among loaded textures becomes the
                            // control texture that blends the splat layers.
                            meshRenderer.material.SetTexture("_Control", GetTerrainAlphaTexture());

                            // Create copy original children from terrain objects
                            for (int i = 0; i < referenceTerrain.transform.childCount; i++) {
                                Transform child = referenceTerrain.transform.GetChild(i);
                                bool isValid = true;
                                // Children are matched by exact name against the excluded list.
                                for (int j = 0; j < excluded.Length; j++) {
                                    if (excluded[j] == child.name) {
                                        isValid = false;
                                        break;
                                    }
                                }

                                if (isValid) {
                                    GameObject childCopy = GameObject.Instantiate(child.gameObject);
                                    childCopy.transform.parent = curr.transform;
                                    childCopy.transform.localPosition = child.localPosition;
                                    // The copy keeps the child's local position, and the child's
                                    // local rotation is applied as the copy's world rotation.
                                    childCopy.transform.rotation = child.localRotation;
                                }
                            }

                            previousTerrain = curr;
                        }
                        else {
                            // The clone carries the collider, renderer, material and copied
                            // children of the first tile.
                            curr = Instantiate(previousTerrain, new Vector3(currX, 0, currZ), Quaternion.identity);
                        }

                        // The tile name gets its grid index, 0 to 8.
                        curr.name = referenceTerrain.name + (y * NUM_TERRAINS + x).ToString();
                        curr.transform.parent = transform;

                        terrains[y * NUM_TERRAINS + x] = curr;

                        currX += referenceSize.x;
                    }
                    currZ += referenceSize.y;
                }
            }
            else {
                // Create mesh for all tiles
                TerrainData originalTerrain = Instantiate(ref_terrain.terrainData);
                // Trees are cleared on a copy only, so the tiles draw no built-in trees while
                // ref_terrain keeps them for CreateTrees below.
                originalTerrain.treeInstances = new TreeInstance[0];   // Trees in original terrain. This is not real
                originalTerrain.treePrototypes = new TreePrototype[0];
                terrains = new GameObject[NUM_TERRAINS * NUM_TERRAINS];

                float currZ = -referenceSize.y * (float)NUM_TERRAINS * 0.5f;
                GameObject previousTerrain = null;
                for (int y = 0; y < NUM_TERRAINS; y++) {
                    float currX = -referenceSize.x * (float)NUM_TERRAINS * 0.5f;
                    for (int x = 0; x < NUM_TERRAINS; x++) {

                        GameObject curr;
                        if (previousTerrain == null) {
                            curr = Instantiate(referenceTerrain, new Vector3(currX, 0, currZ), Quaternion.identity);
                            curr.GetComponent<Terrain>().castShadows = false;
                            curr.layer = LayerMask.NameToLayer("Terrain");

                            // Destroy unnecessary child objects
                            for (int i = 0; i < excluded.Length; i++) {
                                // Excluded children are removed only from the first clone; later
                                // tiles are cloned from it and so lack them too.
                                Transform excludedChild = curr.transform.Find(excluded[i]);
                                if (excludedChild) {
                                    excludedChild.parent = null;
                                    DestroyImmediate(excludedChild.gameObject);
                                }
                            }
                            previousTerrain = curr;
                        }
                        else {
                            curr = Instantiate(previousTerrain, new Vector3(currX, 0, currZ), Quaternion.identity);
                        }

                        curr.name = referenceTerrain.name + (y * NUM_TERRAINS + x).ToString();

                        // Update terrain parameters
                        Terrain terrainComponent = curr.GetComponent<Terrain>();
                        // These settings and the shared TerrainData are applied to every tile,
                        // including clones.
                        terrainComponent.heightmapPixelError = 100f;
                        terrainComponent.basemapDistance = 100f;
                        // All 9 tiles share this one TerrainData copy, so a height edit on it
                        // shows on every tile.
                        terrainComponent.terrainData = originalTerrain;

                        curr.transform.parent = transform;

                        terrains[y * NUM_TERRAINS + x] = curr;

                        currX += referenceSize.x;
                    }
                    currZ += referenceSize.y;
                }

                // Bind tiles with neighbours
                for (int j = 0; j < NUM_TERRAINS; j++) {
                    // Neighbours are looked up within the grid, with null at the outer edges.
                    int jmax = j + 1;
                    int jmin = j - 1;
                    for (int i = 0; i < NUM_TERRAINS; i++) {
                        int imin = i - 1;
                        int imax = i + 1;

                        Terrain left = imin >= 0 ? terrains[j * NUM_TERRAINS + imin].GetComponent<Terrain>() : null;
                        Terrain right = imax < NUM_TERRAINS ? terrains[j * NUM_TERRAINS + imax].GetComponent<Terrain>() : null;
                        Terrain bottom = jmax < NUM_TERRAINS ? terrains[jmax * NUM_TERRAINS + i].GetComponent<Terrain>() : null;
                        Terrain top = jmin >= 0 ? terrains[jmin * NUM_TERRAINS + i].GetComponent<Terrain>() : null;

                        Terrain ownTerrainComponent = terrains[j * NUM_TERRAINS + i].GetComponent<Terrain>();
                        if (ownTerrainComponent != null) {
                            // Row j+1 lies at greater world Z and goes in the second argument,
                            // which Unity's SetNeighbors takes as the top neighbour; row j-1 goes
                            // in the fourth.
                            ownTerrainComponent.SetNeighbors(left, bottom, right, top);
                        }
                    }
                }
            }

            // Uses the reference TerrainData, so its tree list is still intact in both branches.
            CreateTrees(ref_terrain.terrainData);
        }
        else {
            // Without a usable Terrain, every stored value is reset and the existing tiles are
            // destroyed.
            excludedChildren = null;
            ref_terrain = null;
            lightmapTexture = null;
            referenceSize = Vector2.zero;

            if (terrains != null) {
                for(int i = 0; i < terrains.Length; i++) {
                    // Destroy takes effect at the end of the frame, so the tiles still exist for
                    // the rest of this one.
                    Destroy(terrains[i]);
                }
            }
            terrains = null;
        }

        Debug.Log("Create terrain : " + (Time.realtimeSinceStartup - time).ToString() + "s");
    }
    
    /// <summary>
    /// Keeps a single instance: a later TerrainManager removes its whole GameObject and leaves
    /// instance unchanged.
    /// </summary>
    void Awake() {
        if (instance != null) {
            Destroy(gameObject);
            return;
        }
        instance = this;
    }

    /// <summary>
    /// Returns the reference terrain's height at world (x, z), wrapped into the centre tile. Each
    /// axis is shifted at most once, so inputs beyond 1.5 sizes from the origin stay outside the
    /// 0..1 range.
    /// </summary>
    public float GetHeight(float x, float y) {
        float referenceSizeHalfX = referenceSize.x * 0.5f;
        float referenceSizeHalfY = referenceSize.y * 0.5f;

        if (x > referenceSizeHalfX) {
            x -= referenceSize.x;
        }

        if (x < -referenceSizeHalfX) {
            x += referenceSize.x;
        }

        if (y > referenceSizeHalfY) {
            y -= referenceSize.y;
        }

        if (y < -referenceSizeHalfY) {
            y += referenceSize.y;
        }

        // With a 1000-unit terrain, x = 700 wraps to -300, giving offsetX = (-300 + 500) / 1000 =
        // 0.2.
        float offsetX = (x + referenceSizeHalfX) / referenceSize.x;
        float offsetY = (y + referenceSizeHalfY) / referenceSize.y;

        // The height is relative to the terrain's own base, because the tiles sit at Y = 0.
        return ref_terrain.terrainData.GetInterpolatedHeight(offsetX, offsetY);
    }

    /// <summary>
    /// Same wrapping and normalization as GetHeight, returning the interpolated surface normal
    /// instead.
    /// </summary>
    public Vector3 GetNormal(float x, float y) {
        float referenceSizeHalfX = referenceSize.x * 0.5f;
        float referenceSizeHalfY = referenceSize.y * 0.5f;

        if (x > referenceSizeHalfX) {
            x -= referenceSize.x;
        }

        if (x < -referenceSizeHalfX) {
            x += referenceSize.x;
        }

        if (y > referenceSizeHalfY) {
            y -= referenceSize.y;
        }

        if (y < -referenceSizeHalfY) {
            y += referenceSize.y;
        }

        float offsetX = (x + referenceSizeHalfX) / referenceSize.x;
        float offsetY = (y + referenceSizeHalfY) / referenceSize.y;

        return ref_terrain.terrainData.GetInterpolatedNormal(offsetX, offsetY);
    }

    /// <summary>
    /// Returns the wrapped 0..1 position itself, which lines up with the 0..1 uv2 of the baked
    /// terrain mesh.
    /// </summary>
    public Vector2 GetLightMapuv(float x, float y) {
        float referenceSizeHalfX = referenceSize.x * 0.5f;
        float referenceSizeHalfY = referenceSize.y * 0.5f;

        if (x > referenceSizeHalfX) {
            x -= referenceSize.x;
        }

        if (x < -referenceSizeHalfX) {
            x += referenceSize.x;
        }

        if (y > referenceSizeHalfY) {
            y -= referenceSize.y;
        }

        if (y < -referenceSizeHalfY) {
            y += referenceSize.y;
        }

        float offsetX = (x + referenceSizeHalfX) / referenceSize.x;
        float offsetY = (y + referenceSizeHalfY) / referenceSize.y;

        return new Vector2(offsetX, offsetY);
    }

    public GameObject GetPlayerArea() {
        if(terrains != null) {
            // Subtraction binds before the shift, so this is (9 - 1) >> 1 = 4, the centre tile.
            return terrains[NUM_TERRAINS * NUM_TERRAINS - 1 >> 1];
        }

        return null;
    }

    /// <summary>
    /// True when the centre tile has a direct child named WaterTriggers.
    /// </summary>
    public bool CheckWater() {
        var playerArea = GetPlayerArea();
        return playerArea.transform.Find("WaterTriggers") != null;
    }
}
