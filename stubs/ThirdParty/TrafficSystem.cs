// Stand-in for the iTS traffic package: plain node, road piece and vehicle-spawner components.
using System.Collections.Generic;
using UnityEngine;

namespace TrafficSystem
{
    public enum DriveSide { RIGHT, LEFT }
}

public class TrafficSystemNode : MonoBehaviour
{
    public int m_lane;
    public List<TrafficSystemNode> m_connectedNodes = new List<TrafficSystemNode>();
    public bool IsConnected() { foreach (var n in m_connectedNodes) if (n != null) return true; return false; }
}

public class TrafficSystemPiece : MonoBehaviour
{
    [Range(-1, 20)] public int m_speedLimit = -1;
}

public class TrafficSystemVehicleSpawner : MonoBehaviour
{
    public TrafficSystemNode m_startNode;
    public int m_totalToSpawn;
}
