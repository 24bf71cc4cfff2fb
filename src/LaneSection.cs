using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// The traffic nodes of one driving direction of one road-section prefab, in travel order. Per
/// lane (m_lane) the first node is where traffic enters and the last where it leaves; linking a
/// section to the next joins its exit nodes to the next one's entry nodes of the same lane.
/// </summary>
public class LaneSection : MonoBehaviour
{
    [SerializeField]
    private TrafficSystem.DriveSide _driveSide;

    [SerializeField]
    private TrafficSystemNode[] _nodes;

    public TrafficSystem.DriveSide DriveSide
    {
        get
        {
            return _driveSide;
        }
    }

    public TrafficSystemNode[] Nodes
    {
        get
        {
            if (_nodes == null || _nodes.Length == 0)
            {
                _nodes = GetComponentsInChildren<TrafficSystemNode>(true);
            }
            return _nodes;
        }
    }

    /// <summary>
    /// Each exit node gets the first given node of its own lane, or the first given node when none
    /// shares its lane.
    /// </summary>
    public void SetConnections(TrafficSystemNode[] nodes)
    {
        if (nodes == null || nodes.Length == 0)
        {
            return;
        }
        foreach (TrafficSystemNode exit in ExitNodes())
        {
            TrafficSystemNode entry = null;
            foreach (TrafficSystemNode n in nodes)
            {
                if (n != null && n.m_lane == exit.m_lane)
                {
                    entry = n;
                    break;
                }
            }
            if (entry == null)
            {
                entry = nodes[0];
            }
            if (entry != null && entry != exit && !exit.m_connectedNodes.Contains(entry))
            {
                exit.m_connectedNodes.Add(entry);
            }
        }
    }

    /// <summary>
    /// Drops the links out of this section; the links inside the prefab stay.
    /// </summary>
    public void ResetConnections()
    {
        foreach (TrafficSystemNode exit in ExitNodes())
        {
            exit.m_connectedNodes.Clear();
        }
    }

    private List<TrafficSystemNode> ExitNodes()
    {
        Dictionary<int, TrafficSystemNode> last = new Dictionary<int, TrafficSystemNode>();
        foreach (TrafficSystemNode n in Nodes)
        {
            if (n != null)
            {
                last[n.m_lane] = n;
            }
        }
        return new List<TrafficSystemNode>(last.Values);
    }
}
