/*
 * Holds an opponent's vehicle choice and AI settings, and converts the vehicle choice into a
 * resource path. Awake fills the lookup table, so GetCar depends on Awake having run.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class OpponentPlayer : MonoBehaviour
{
    public enum eCars : int
    {
        Beetle = 0,
        Pickup,
        XRevo,
        FourOhFourTruck,
        SpielerBuggy,
        CustomBeetle,
        PeakClimber
    }

    public eCars Vehicle;

    Dictionary<eCars, string> dCars;

    /// <summary>
    /// Limits the inspector slider to whole values from 0 to 6.
    /// </summary>
    [Range(0, 6)]
    public int AIDifficulty;

    /// <summary>
    /// AI Driver mins sets one of the ArtificialDriver.cs properties
    /// </summary>
    public enum sDriverAIMode : int
    {
        Agressive = 0,
        Careful
    }

    void Awake()
    {
        dCars = new Dictionary<eCars, string>();
        dCars.Add((eCars.Beetle), "Vehicles/Beetle 1");
        dCars.Add((eCars.Pickup), "Vehicles/CustomPickup");
        dCars.Add((eCars.XRevo), "Vehicles/X-Revo");
        dCars.Add((eCars.FourOhFourTruck), "Vehicles/4x4 Truck");
        dCars.Add(eCars.SpielerBuggy, "Vehicles/Spieler Buggy");
        dCars.Add(eCars.CustomBeetle, "Vehicles/Custom Beetle");
        dCars.Add(eCars.PeakClimber, "Vehicles/PeakClimber");
    }


    public string GetCar()
    {
        // Every enum member is in the table, so this only triggers for a value cast from an
        // integer outside 0–6. In that case the caller gets an empty string instead of an
        // exception.
        if (!dCars.ContainsKey(Vehicle))
        {
            Debug.LogError("Career: Invalid Car: " + Vehicle.ToString());
            return string.Empty;
        }

        return dCars[Vehicle];
    }

}
