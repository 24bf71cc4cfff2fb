/*
 * A map point with its image, neighbouring nodes and connecting roads.
 */
using UnityEngine;
using System.Collections.Generic;

public class MapNode : MonoBehaviour
{
    public RectTransform theImage;
    
    public List<MapNode> connections = new List<MapNode>();
    public List<MapConnection> roads = new List<MapConnection>();
}
