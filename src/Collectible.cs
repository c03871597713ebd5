/*
 * Spins the token each physics step and, when a collider enters the trigger, finds that collider's
 * driver and raises the pickup event with it.
 */
using System;
using UnityEngine;

public class Collectible : MonoBehaviour
{
    #region Collectible objects.

    public event CollectibleHitHandler CollectibleHandler;

    #endregion

    public GameObject token;

    public Driver nearestAI;

    void FixedUpdate() //rotates the token over time
    {
        token.transform.Rotate(180 * Vector3.up * Time.deltaTime);
    }

    void OnTriggerEnter(Collider other) //send event when token is picked up
    {
        // The collider's name must be a whole-number string used as the index into vehicles;
        // Convert.ToInt32 throws on non-numeric names.
        Driver driver = GameLogic.Instance.vehicles[Convert.ToInt32(other.name)];
        if (CollectibleHandler != null)
        {
            // Cleared only when a subscriber exists.
            nearestAI = null;

            CollectibleHandler(this, driver);
        }
    }
}
