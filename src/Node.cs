using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// A traffic waypoint on a road block; NPC cars drive from a node to one of its Connections.
/// </summary>
public class Node : MonoBehaviour {
    public List<Node> Connections = new List<Node>();
}
