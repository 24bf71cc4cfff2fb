/*
 * Builds Road objects from scene markup. Instantiation resets _roads, makes sure a "Traffic"
 * parent exists, finds each CreateGameObject that has children, uses its direct child meshes as
 * points, infers a direction from them and calls CreateRoad. CreateRoad instantiates the prefab
 * for the given road type at each point, groups the copies under a new "Road" object, writes a
 * speed limit into their TrafficSystemPiece components, and then adds a Road component that
 * gathers its parts and connects them in the given direction. RoadInfo pairs a road type with a
 * prefab and speed limit. The remaining context-menu actions forward to every Road in _roads.
 */
using UnityEngine;
using System.Collections.Generic;
using FluffyUnderware.Curvy.Generator.Modules;

namespace Traffic
{
   [System.Serializable]
   public class RoadInfo
   {
      #region Inspector
      [SerializeField]
      private GameObject _prefab;
   
      [SerializeField]
      private RoadType _roadType;
   
      [SerializeField]
      [Range(-1,20)]
      private int _speedLimit;
      #endregion

      /// <summary>
      /// Used by the field initializers below; the prefab is not set here and has to be assigned in
      /// the Inspector.
      /// </summary>
      public RoadInfo(RoadType roadType, int speedLimit)
      {
         _roadType = roadType;
         _speedLimit = speedLimit;
      }
      
      public GameObject Prefab
      {
         get
         {
            return _prefab;
         }
      }

      public int SpeedLimit
      {
         get
         {
            return _speedLimit;
         }
      }
      
      public RoadType RoadType
      {
         get
         {
            return _roadType;
         }
      }
   }
   
   public class TrafficHelper:MonoBehaviour
   {
      #region Inspector
      [SerializeField]
      private Transform _parent;
      
      [SerializeField]
      private RoadType _roadType;
      
      [Header("Visible for debugging only")]
      [SerializeField]
      private List<Road> _roads;
      
      [SerializeField]
      private RoadInfo _normalRoadInfo = new RoadInfo(RoadType.Normal, -1);
      [SerializeField]
      private RoadInfo _highWayRoadInfo = new RoadInfo(RoadType.Highway, 10);
      #endregion

      public void CreateRoad(Transform[] positions, RoadType roadType, RoadDirection direction)
      {
         // Returns before anything is created, so an empty list leaves the scene unchanged.
         if (positions == null || positions.Length == 0)
         {
            return;
         }
         
         List<RoadSection> sections = new List<RoadSection>();

         GameObject road = new GameObject("Road");
         
         int speedLimit = GetSpeedLimit();
         
         // When _parent is null, SetParent leaves the road at the scene root.
         road.transform.SetParent(_parent);
         
         foreach (Transform t in positions)
         {
            GameObject go = CreateAndPositionPrefab(t, roadType);
            
            RoadSection rd = go.GetComponentInChildren<RoadSection>();
            TrafficSystemPiece tsp = go.GetComponentInChildren<TrafficSystemPiece>();
            
            // Each piece is parented under the road in list order, which gives the order the Road
            // component later reads.
            go.transform.SetParent(road.transform);
            if (rd != null)
            {
               sections.Add(rd);
            }
            
            if (tsp != null)
            {
               tsp.m_speedLimit = speedLimit;
            }
         }

         // GetComponents runs before Connect, so the road has collected its child pieces before
         // linking them.
         Road r = road.AddComponent<Road>();
         r.GetComponents();
         r.Connect(direction);
         
         _roads.Add(r);
      }
      
      private GameObject CreateAndPositionPrefab(Transform t, RoadType roadType)
      {
         return Instantiate(GetPrefab(roadType), t.position, t.rotation);
      }
      
      private GameObject GetPrefab(RoadType roadType)
      {
         // Any RoadType other than Normal or Highway yields null.
         switch (roadType)
         {
            case RoadType.Normal:
               return _normalRoadInfo.Prefab;
            case RoadType.Highway:
               return _highWayRoadInfo.Prefab;
         }
         return null;
      }

      /// <summary>
      /// Keeps an existing parent; only when none is set does it make a "Traffic" child of this
      /// object.
      /// </summary>
      private void CreateTrafficParent()
      {
         if (_parent != null)
         {
            return;
         }
         
         _parent = new GameObject("Traffic").transform;
         _parent.SetParent(transform);
      }
      
      private List<GameObject> FindCreateObjects()
      {
         CreateGameObject[] list = GetComponentsInChildren<CreateGameObject>(true);
         List<GameObject> parents = new List<GameObject>();
         foreach (CreateGameObject cgo in list)
         {
            // The result includes the object's own Transform, so a length above 1 means it has at
            // least one descendant.
            bool hasChildren = cgo.GetComponentsInChildren<Transform>(true).Length > 1;
            if (hasChildren)
            {
               parents.Add (cgo.gameObject);
               
               Debug.Log(cgo.transform.parent.parent.name);
            }
         }
         return parents;
      }

      /// <summary>
      /// Keeps only direct children that have a MeshRenderer, in the order GetComponentsInChildren
      /// returns them; that order becomes the order of the road's pieces.
      /// </summary>
      private Transform[] GetPoints(GameObject go)
      {
         List<Transform> list = new List<Transform>();
         MeshRenderer[] mrs = go.GetComponentsInChildren<MeshRenderer>(true);
         foreach (MeshRenderer mr in mrs)
         {
            if (mr.transform.parent == go.transform)
            {
               list.Add(mr.transform);
            }
         }
         return list.ToArray();
      }

      private void CreateObjectParents(List<GameObject> list)
      {
         if (list == null || list.Count == 0)
         {
            return;
         }
         
         foreach (GameObject go in list)
         {
            // Each marker object with children yields exactly one road.
            Transform[] segments =  GetPoints(go);
            
            Debug.Log("Element : "+go.name+GetListDirection(segments));
            
            if (segments!=null)
            {
               CreateRoad(segments, _roadType, GetListDirection(segments));
            }
         }
      }
      
      private RoadDirection GetListDirection(Transform[] list)
      {
         // No points, no road: CreateRoad skips an empty list.
         if (list.Length == 0)
         {
            return RoadDirection.FORWARD;
         }
         
         // With a single point, first and last are the same transform, so the dot product below is
         // 0 and the result is FORWARD.
         Transform first = null;
         Transform last = null;
         for (int i = 0; i < list.Length; i++)
         {
            if (i == 0)
            {
               first = list[i];
            }
            if (i == list.Length - 1)
            {
               last = list[i];
            }
         }
         
         // Example: first at (0,0,0) facing +z, last at (0,0,10) gives a dot of 10, so FORWARD;
         // last at (0,0,-10) gives -10, so BACKWARD.
         Debug.Log((first.position-last.position).normalized);
         // FORWARD when the list runs the way the first point faces, so the right lanes follow the
         // sections' own forward.
         return Vector3.Dot(last.position - first.position, first.forward) >= 0 ? RoadDirection.FORWARD : RoadDirection.BACKWARD;
      }

      private void FindAndMoveObjects()
      {
         List<GameObject> list = FindCreateObjects();
         CreateObjectParents(list);
      }
      
      [ContextMenu("Instantiation")]
      private void Instantiation()
      {
         // A fresh list means the other menu actions only reach roads made in this run; roads from
         // earlier runs stay in the scene.
         _roads = new List<Road>();
         
         CreateTrafficParent();
         FindAndMoveObjects();
      }

      [ContextMenu("Get Components")]
      private void GetComponents()
      {
         foreach (Road r in _roads)
         {
            r.GetComponents();
         }
      }
      
      [ContextMenu("Enable All Components")]
      private void EnableComponents()
      {
         foreach (Road r in _roads)
         {
            r.EnableComponents();
         }
      }

      [ContextMenu("Disable All Components")]
      private void DisableComponents()
      {
         foreach (Road r in _roads)
         {
            r.DisableComponents();
         }
      }
      
      [ContextMenu("Enable All Visuals")]
      private void EnableVisuals()
      {
         foreach (Road r in _roads)
         {
            r.EnableVisuals();
         }
      }

      [ContextMenu("Disable All Visuals")]
      private void DisableVisuals()
      {
         foreach (Road r in _roads)
         {
            r.DisableVisuals();
         }
      }
      
      [ContextMenu("Sync Speed Limit")]
      private void SyncSpeedLimit()
      {
         // Covers inactive pieces too, so the current _roadType's limit reaches every piece under
         // _parent; _parent must already be set.
         TrafficSystemPiece[] trafficPieces = _parent.GetComponentsInChildren<TrafficSystemPiece>(true);
         int speedLimit = GetSpeedLimit();
         
         Debug.Log("Speed Limit : "+speedLimit);
         Debug.Log("trafficPieces : "+trafficPieces.Length);
         
         foreach (var tp in trafficPieces)
         {
            tp.m_speedLimit = speedLimit;
         }
      }
      
      private int GetSpeedLimit()
      {
         if (_roadType == RoadType.Highway)
         {
            return _highWayRoadInfo.SpeedLimit;
         }
         return _normalRoadInfo.SpeedLimit;
      }
   }
}
