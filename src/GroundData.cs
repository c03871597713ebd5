/*
 * Bundles one surface's per-wheel objects, rut material, wheel sounds and a dirt factor that Awake
 * limits to a fixed range.
 */
using UnityEngine;

public class GroundData : MonoBehaviour {

    public Object WheelVeloFL;
    public Object WheelVeloFR;
    public Object WheelVeloRL;
    public Object WheelVeloRR;

    public Object SpringFL;
    public Object SpringFR;
    public Object SpringRL;
    public Object SpringRR;


    public Material Rut;

    public AudioClip WheelSound;
    public AudioClip WheelBreakSound;

    public float DirtFactor = 0;

    // Use this for initialization
    void Awake () {
        // Inspector values outside -1 to 1 are pulled back, so 2.5 becomes 1.
        DirtFactor = Mathf.Clamp(DirtFactor, -1f, 1f);
    }
    
}
