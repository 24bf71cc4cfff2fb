using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Block-level route for the current delivery: the shortest chain of connected road blocks from
/// GameData's startBlock to its endBlock. GPSMap tints the blocks on it.
/// </summary>
public class GPS : MonoBehaviour {

    public static GPS instance;

    public List<RoadBlock> Route = new List<RoadBlock>();

    void OnEnable()
    {
        if (instance != null)
            return;
        instance = this;
    }

    public void SetGPS()
    {
        Route = FindRoute(GameData.instance.startBlock, GameData.instance.endBlock);
        if (GPSMap.instance != null)
            GPSMap.instance.CurBlockChanged();
    }

    public bool IsOnRoute(RoadBlock block)
    {
        return Route.Contains(block);
    }

    /// <summary>
    /// Breadth-first over RoadBlockConnections; empty when either end is missing or unreachable.
    /// </summary>
    private List<RoadBlock> FindRoute(RoadBlock start, RoadBlock end)
    {
        List<RoadBlock> route = new List<RoadBlock>();
        if (start == null || end == null)
            return route;
        Dictionary<RoadBlock, RoadBlock> cameFrom = new Dictionary<RoadBlock, RoadBlock>();
        Queue<RoadBlock> open = new Queue<RoadBlock>();
        cameFrom[start] = null;
        open.Enqueue(start);
        while (open.Count > 0) {
            RoadBlock block = open.Dequeue();
            if (block == end) {
                for (RoadBlock b = end; b != null; b = cameFrom[b])
                    route.Insert(0, b);
                break;
            }
            foreach (RoadBlock next in block.RoadBlockConnections) {
                if (next != null && !cameFrom.ContainsKey(next)) {
                    cameFrom[next] = block;
                    open.Enqueue(next);
                }
            }
        }
        return route;
    }
}
