using UnityEngine;

public class CarData : MonoBehaviour
{
    public enum CarID
    {
        /// <summary>
        /// None is the default value of the enum, so a car whose ID was never set in the Inspector
        /// reads as None.
        /// </summary>
        None,
        Beetle,
        CustomPickup
    }

    public GameObject carPrefab;
    public string carScene;
    public string carName;
    public CarID ID;

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }
}
