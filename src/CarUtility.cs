using System.Collections.Generic;
using UnityEngine;

public class CarUtility : MonoBehaviour {

    /// <summary>
    /// Collision shapes of this car, filled in from the Inspector.
    /// </summary>
    public List<Collider> colliders;

    // Use this for initialization
    void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}
}
