// Stand-in for Unity's Terrain, TerrainData, TreeInstance, TreePrototype and SplatPrototype:
// a height grid with bilinear height and finite-difference normal lookups, trees and splat layers as data.
using System;

namespace UnityEngine
{
    public sealed class Terrain : Behaviour
    {
        public TerrainData terrainData { get; set; }
        public int lightmapIndex { get; set; } = -1;
        public bool castShadows { get; set; } = true;
        public float heightmapPixelError { get; set; } = 5f;
        public float basemapDistance { get; set; } = 1000f;
        public Terrain leftNeighbor { get; private set; }
        public Terrain topNeighbor { get; private set; }
        public Terrain rightNeighbor { get; private set; }
        public Terrain bottomNeighbor { get; private set; }

        public void SetNeighbors(Terrain left, Terrain top, Terrain right, Terrain bottom)
        {
            leftNeighbor = left; topNeighbor = top; rightNeighbor = right; bottomNeighbor = bottom;
        }
    }

    public sealed class TerrainData : Object
    {
        // heights[z, x], each 0..1 of size.y.
        float[,] m_Heights = new float[33, 33];

        public TerrainData() { name = ""; }

        public Vector3 size { get; set; } = new Vector3(1000f, 600f, 1000f);
        public TreeInstance[] treeInstances { get; set; } = new TreeInstance[0];
        public TreePrototype[] treePrototypes { get; set; } = new TreePrototype[0];
        /// <summary>
        /// This is always an empty array with no setter here, unlike Unity, where splat prototypes
        /// can be assigned.
        /// </summary>
        public SplatPrototype[] splatPrototypes { get; } = new SplatPrototype[0];

        // Setting the resolution starts a flat grid of that many samples per side.
        public int heightmapResolution
        {
            get { return m_Heights.GetLength(0); }
            // Any value from 2 to 4097 is kept as given here, whereas Unity clamps the resolution
            // to at least 33 and rounds it to a power of two plus one.
            set { int r = Mathf.Clamp(value, 2, 4097); m_Heights = new float[r, r]; }
        }
        public int heightmapWidth { get { return m_Heights.GetLength(1); } }
        public int heightmapHeight { get { return m_Heights.GetLength(0); } }

        public float[,] GetHeights(int xBase, int yBase, int width, int height)
        {
            if (xBase < 0 || yBase < 0 || width < 0 || height < 0 || xBase + width > heightmapWidth || yBase + height > heightmapHeight)
                throw new ArgumentException("Trying to access out-of-bounds terrain height information.");
            float[,] h = new float[height, width];
            for (int y = 0; y < height; y++) for (int x = 0; x < width; x++) h[y, x] = m_Heights[yBase + y, xBase + x];
            return h;
        }

        public void SetHeights(int xBase, int yBase, float[,] heights)
        {
            int height = heights.GetLength(0), width = heights.GetLength(1);
            if (xBase < 0 || yBase < 0 || xBase + width > heightmapWidth || yBase + height > heightmapHeight)
                throw new ArgumentException("X or Y base out of bounds. Setting up to " + (xBase + width) + "x" + (yBase + height) + " while map size is " + heightmapWidth + "x" + heightmapHeight);
            for (int y = 0; y < height; y++) for (int x = 0; x < width; x++) m_Heights[yBase + y, xBase + x] = Mathf.Clamp01(heights[y, x]);
        }

        // World height at normalised coordinates (x along size.x, y along size.z), bilinear between samples.
        public float GetInterpolatedHeight(float x, float y)
        {
            float fx = Mathf.Clamp01(x) * (heightmapWidth - 1), fy = Mathf.Clamp01(y) * (heightmapHeight - 1);
            int x0 = Mathf.Min((int)fx, heightmapWidth - 2), y0 = Mathf.Min((int)fy, heightmapHeight - 2);
            float tx = fx - x0, ty = fy - y0;
            float a = Mathf.LerpUnclamped(m_Heights[y0, x0], m_Heights[y0, x0 + 1], tx);
            float b = Mathf.LerpUnclamped(m_Heights[y0 + 1, x0], m_Heights[y0 + 1, x0 + 1], tx);
            return Mathf.LerpUnclamped(a, b, ty) * size.y;
        }

        // Surface normal at normalised coordinates, from central differences of the interpolated height
        // one sample spacing to each side.
        public Vector3 GetInterpolatedNormal(float x, float y)
        {
            float dx = 1f / (heightmapWidth - 1), dy = 1f / (heightmapHeight - 1);
            float x0 = Mathf.Clamp01(x - dx), x1 = Mathf.Clamp01(x + dx), y0 = Mathf.Clamp01(y - dy), y1 = Mathf.Clamp01(y + dy);
            float gx = (GetInterpolatedHeight(x1, y) - GetInterpolatedHeight(x0, y)) / ((x1 - x0) * size.x);
            float gz = (GetInterpolatedHeight(x, y1) - GetInterpolatedHeight(x, y0)) / ((y1 - y0) * size.z);
            return new Vector3(-gx, 1f, -gz).normalized;
        }
    }

    public struct TreeInstance
    {
        // position is normalised to the terrain (0..1 on each axis).
        public Vector3 position;
        public float widthScale, heightScale;
        public int prototypeIndex;
    }

    public sealed class TreePrototype
    {
        public GameObject prefab;
    }

    public sealed class SplatPrototype
    {
        public Texture2D texture;
        public Vector2 tileSize = new Vector2(15f, 15f);
        public Vector2 tileOffset = Vector2.zero;
    }
}
