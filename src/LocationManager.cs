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
