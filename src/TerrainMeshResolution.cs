/// <summary>
/// The int value is a power of two exponent: the terrain mesh keeps every 2^value-th height
/// sample. ORIGINAL_8 keeps real terrain copies instead of meshes.
/// </summary>
public enum TerrainMeshResolution
{
	MESH_2 = 1,
	ORIGINAL_8 = 3
}
