using UnityEngine;
using System.Collections.Generic;

public class LocationManager : MonoBehaviour
{
    #region Singleton
    public static LocationManager instance;
    // Use this for initialization
    void Awake()
    {
        if (instance != null)
        {
            return;
        }
        instance = this;

    }
    #endregion

    public List<Location> Locations = new List<Location>();

    // The session's stops are set for the current mission as the scene starts.
    void Start()
    {
        SetLocations();
    }

    /// <summary>
    /// Applies SetLocation to every Location in the list in order.
    /// </summary>
    public void SetLocations()
    {
        foreach(Location loc in Locations)
        {
            loc.SetLocation();
        }
    }
}
