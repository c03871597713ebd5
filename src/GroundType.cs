/*
 * Each Awake clones groundPrefab and keeps that clone's GroundData for getGroundData.
 */
using UnityEngine;

public class GroundType : MonoBehaviour {

    private GroundData groundData;
    public GameObject groundPrefab;

    public int[] Textures;

    // Use this for initialization
    void Awake () {

        GameObject go = Instantiate(groundPrefab);
        // Stays null when the prefab lacks GroundData.
        groundData = go.GetComponent<GroundData>();

    }

    public GroundData getGroundData()
    {
        return groundData;
    }
}
