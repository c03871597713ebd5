using UnityEngine;

public class WindTurbine : MonoBehaviour {

	// Use this for initialization
	void Start () {
		// A random start time between 0 and 1.5 s keeps turbines from turning in step.
		this.GetComponent<Animation> () ["Take 001"].time = Random.Range (0, 1.5f);
	}
}
