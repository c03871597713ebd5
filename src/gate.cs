/*
 * Snaps the gate and its particle effects onto the terrain surface, and during a race raises
 * gateHandler when a vehicle's collider enters the trigger. Repeated entries by the same driver
 * are ignored except in Jam mode, and LastDriver records the most recent driver.
 */
using UnityEngine;
using DG.Tweening;
using System;

public class Gate : MonoBehaviour
{
    public ParticleSystem[] particles;
    private float radius;

    public Driver LastDriver;

    public delegate void GateHitHandler(object sender, Driver driver);
    public event GateHitHandler gateHandler;

    public void pushToGround() 
    {
        transform.position = new Vector3(transform.position.x,
                                    GameLogic.Instance.TerrainManager.GetHeight(transform.position.x, transform.position.z),
                                    transform.position.z);

        for (int i = 0; i < particles.Length; i++) {
            Vector3 pos = particles[i].transform.position;
            particles[i].transform.position = new Vector3(pos.x,
                                        GameLogic.Instance.TerrainManager.GetHeight(pos.x, pos.z),
                                        pos.z);
        }
    }
    
    void OnTriggerEnter(Collider other)
    {
        if (GameLogic.Instance.GameState != GameState.Racing) {
            return;
        }
         
        // The collider's name is read as the vehicle's index in vehicles, so a name that is not a
        // number makes Convert.ToInt32 throw.
        Driver driver = GameLogic.Instance.vehicles[Convert.ToInt32(other.name)];
        
        // dont trigger if its the same driver and not in jam mode
        if (LastDriver != driver || GameLogic.Instance.GameMode == GameMode.Jam) {
            if (gateHandler != null) 
            {
                gateHandler(this, driver);
            }
        }

        // This is set whether or not the event fired, so the same driver entering again is still
        // ignored.
        LastDriver = driver;        
    }
}
