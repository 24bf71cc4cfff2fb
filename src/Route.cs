/*
 * A path across map nodes. routeRoad lists the roads in order, routeNode holds the node each road
 * leads to, and totalLength caches their summed lengths.
 */
using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
public class Route
{
    public MapNode lastNode;
    public MapNode endNode;
    public float totalLength;
    public List<MapConnection> routeRoad = new List<MapConnection>();
    public List<MapNode> routeNode = new List<MapNode>();

    public Route(MapNode _lastNode, MapNode _endNode)
    {
        lastNode = _lastNode;
        endNode = _endNode;
        // routeRoad is still empty here, so totalLength starts at 0 until TotalDistance runs again
        // after roads are added.
        totalLength = TotalDistance();
    }

    public float TotalDistance()
    {
        float totalDistance = 0;

        foreach (MapConnection item in routeRoad)
        {
            totalDistance += item.Length;
        }

        totalLength = totalDistance;

        return totalDistance;
    }

}
