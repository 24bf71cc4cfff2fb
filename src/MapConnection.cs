/*
 * A map road: its length and the nodes it joins.
 */
using UnityEngine;
using System.Collections.Generic;

public class MapConnection : MonoBehaviour
{
    public float Length;
    public List<MapNode> nodes = new List<MapNode>();
}
