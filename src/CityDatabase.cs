using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// A city on the empire map: its node in the map graph and the routes from it to the other cities.
/// </summary>
[System.Serializable]
public class CityData
{
    public string cityName;
    public int cityIndex;
    public MapNode myNode;
    public List<Route> routes = new List<Route>();
}

/// <summary>
/// The empire's cities. Jobs and truckers refer to cities by their index in cityDataList, so the
/// order must stay the same between save and load. Routes not set in the inspector are found here
/// (the "navigation" the job offers wait for).
/// </summary>
public class CityDatabase : MonoBehaviour
{
    #region singleton
    public static CityDatabase instance;
    void Awake()
    {
        Init();
    }
    public void Init()
    {
        if (instance != null)
            return;
        instance = this;
        for (int i = 0; i < cityDataList.Count; i++)
        {
            cityDataList[i].cityIndex = i;
            if (cityDataList[i].routes.Count == 0)
                FindRoutes(cityDataList[i]);
            // Route totals are computed before roads are added, so they are summed again here.
            foreach (Route route in cityDataList[i].routes)
                route.TotalDistance();
        }
    }
    #endregion

    public List<CityData> cityDataList = new List<CityData>();

    public CityData GetCity(MapNode node)
    {
        return cityDataList.Find(c => c.myNode == node);
    }

    /// <summary>
    /// Shortest roads (by MapConnection.Length) from the city to every other reachable city. A
    /// route's routeNode and routeRoad run from the first step after the start to the end node.
    /// </summary>
    void FindRoutes(CityData city)
    {
        Dictionary<MapNode, float> dist = new Dictionary<MapNode, float> { { city.myNode, 0f } };
        Dictionary<MapNode, MapConnection> via = new Dictionary<MapNode, MapConnection>();
        List<MapNode> open = new List<MapNode> { city.myNode };
        while (open.Count > 0)
        {
            MapNode node = open[0];
            foreach (MapNode n in open)
                if (dist[n] < dist[node]) node = n;
            open.Remove(node);
            foreach (MapConnection road in node.roads)
            {
                MapNode next = Other(road, node);
                float d = dist[node] + road.Length;
                if (dist.ContainsKey(next) && dist[next] <= d)
                    continue;
                dist[next] = d;
                via[next] = road;
                if (!open.Contains(next)) open.Add(next);
            }
        }
        foreach (CityData other in cityDataList)
        {
            if (other == city || !via.ContainsKey(other.myNode))
                continue;
            Route route = new Route(city.myNode, other.myNode);
            for (MapNode n = other.myNode; n != city.myNode; n = Other(via[n], n))
            {
                route.routeNode.Insert(0, n);
                route.routeRoad.Insert(0, via[n]);
            }
            city.routes.Add(route);
        }
    }

    static MapNode Other(MapConnection road, MapNode node)
    {
        return road.nodes[0] == node ? road.nodes[1] : road.nodes[0];
    }
}
