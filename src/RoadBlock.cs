using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// One 200 x 200 world tile. WorldManager streams tiles by their Pivot and RoadBlockConnections;
/// the tile carries its traffic nodes, gas stations, street lamps and the sprite used on the maps.
/// </summary>
public class RoadBlock : MonoBehaviour {

    public Transform Pivot;
    public NodeNetwork myNodeNetwork = new NodeNetwork();
    public float NPCSpeed = 12f;
    public List<RoadBlock> RoadBlockConnections = new List<RoadBlock>();
    public Location myLocation;
    public List<GasStation> myGasStations = new List<GasStation>();
    public List<GameObject> Lights = new List<GameObject>();
    public List<Destructible> DestructibleLights = new List<Destructible>();
    public Sprite GPSMap;

    void Awake()
    {
        if (Pivot == null)
            Pivot = transform;
        // A network not set up in the scene is built from the tile's own nodes.
        if (myNodeNetwork.Cells.Count == 0)
            myNodeNetwork.Build(Pivot.position, GetComponentsInChildren<Node>(true));
    }

    /// <summary>
    /// Puts every knocked-over prop of this tile back, hidden ones included.
    /// </summary>
    public void ResetDestructibles()
    {
        foreach (Destructible d in GetComponentsInChildren<Destructible>(true))
            d.ResetDestructibles();
    }
}
