/*
 * Places one vehicle spawner per lane of every Road found under this object, inactive ones
 * included. Instantiation resets _spawners, then walks each Road to its right and left Lane, picks
 * one LaneSection by drive side, takes that section's first node and instantiates SpawnerPrefab
 * there. Each spawner gets that node as its start node and the shared spawn count, has its meshes
 * hidden, and is parented under the first road's parent. The spawners are then registered with an
 * EnablerDisabler in the children, if there is one. The other context-menu actions work on the
 * _spawners list that Instantiation filled.
 */
using UnityEngine;
using System.Collections.Generic;

namespace Traffic
{
   public class SpawnerHelper:MonoBehaviour
   {
      [SerializeField]
      private GameObject SpawnerPrefab;
      
      #region Inspector
      /// <summary>
      /// Set by Instantiation from the first road's parent, so all spawners share one parent; if
      /// that road sits at the scene root, this stays null and spawners stay at the root too.
      /// </summary>
      [Header("Public for debugging!")]
      [SerializeField]
      private Transform _trafficParent;
      [Header("Public for debugging!")]
      [SerializeField]
      private List<GameObject> _spawners;
      
      /// <summary>
      /// Copied into each spawner's m_totalToSpawn when it is created; changing it later does not
      /// update spawners that already exist.
      /// </summary>
      [SerializeField]
      [Range(0,10)]
      private int _totalToSpawn = 3;
      #endregion

      [ContextMenu("Instantiation")]
      public void Instantiation()
      {
         // Objects from an earlier run are not destroyed, only dropped from the list, so running
         // this again adds a second set of spawners.
         if (_spawners != null)
         {
            _spawners.Clear();
         }
         
         _spawners = new List<GameObject>();
         
         Road[] roads = GetRoads();
         
         // Looked up before the early return, but it is only used after every road has been
         // handled, so it receives the full list in one pass.
         EnablerDisabler enablerDisabler = GetComponentInChildren<EnablerDisabler>();
         
         if (roads == null || roads.Length == 0)
         {
            return;
         }
         
         _trafficParent = roads[0].transform.parent;

         foreach (Road road in roads)
         {
            Spawn(road);
         }

         if (enablerDisabler != null)
         {
            foreach (var spawner in _spawners)
            {
               enablerDisabler.Add(spawner);
            }
         }
      }

      private void Spawn(Road road)
      {
         Debug.Log("Spawn Road : "+road);
         
         if (road == null)
         {
            return;
         }
         
         // Right lane goes before left, so each road contributes zero, one or two spawners in that
         // order.
         Lane rl = road.RightLane;
         Lane ll = road.LeftLane;
         string name = road.name;
         
         if (rl != null)
         {
            Spawn(rl, name);
         }
         
         if (ll != null)
         {
            Spawn(ll, name);
         }
      }

      private void Spawn(Lane lane, string name)
      {
         Debug.Log("Spawn Lane : "+lane);
         
         if (lane.LaneSections == null || lane.LaneSections.Count == 0)
         {
            return;
         }
         
         // Left-drive lanes start from their last section, all others from the first; with 4
         // sections and LEFT, index is 3.
         TrafficSystem.DriveSide driveSide = lane.DriveSide;
         int index = 0;
         if (driveSide == TrafficSystem.DriveSide.LEFT)
         {
            index = lane.LaneSections.Count - 1;
         }
         LaneSection laneSection = lane.LaneSections[index];
         
         if (laneSection != null)
         {
            Spawn(laneSection, name);
         }
      }

      private void Spawn(LaneSection laneSection, string name)
      {
         Debug.Log("Spawn LaneSection : "+laneSection);

         if (laneSection.Nodes == null || laneSection.Nodes.Length == 0)
         {
            return;
         }
         // Only the first node of the chosen section gets a spawner.
         TrafficSystemNode node = laneSection.Nodes[0];
         if (node !=null)
         {
            Spawn(node, name);
         }
      }
      
      private void Spawn(TrafficSystemNode node, string name)
      {
         Debug.Log("Spawn TrafficSystemNode : "+node);
         
         Vector3 nodePosition = node.transform.position;
         // The spawner is placed at the node with no rotation; RotateToNode can later turn it
         // toward the node.
         GameObject spawner = Instantiate(SpawnerPrefab
            , nodePosition
            , Quaternion.identity
            ); 
         
         // SpawnerPrefab must carry a TrafficSystemVehicleSpawner on its root object.
         TrafficSystemVehicleSpawner tsvs = spawner.GetComponent<TrafficSystemVehicleSpawner>(); 
         tsvs.m_startNode = node;
         tsvs.m_totalToSpawn = _totalToSpawn;
         _spawners.Add(spawner);
         // Unity names clones with a "(Clone)" suffix, so the road name is appended after that,
         // which tells spawners of different roads apart.
         spawner.name = spawner.name+"_"+name;
         // Meshes are hidden from the start; the EnableMeshRenderers menu action can show them
         // again.
         MeshRenderer[] mrs = spawner.GetComponentsInChildren<MeshRenderer>();
         DisableMeshRenderers(mrs);

         if (_trafficParent != null)
         {
            spawner.transform.SetParent(_trafficParent);
         }
      }

      private Road[] GetRoads()
      {
         return GetComponentsInChildren<Road>(true);
      }

      private void DisableMeshRenderers(MeshRenderer[] list)
      {
         foreach (var mr in list)
         {
            DisableMeshRenderer(mr);
         }
      }

      private void DisableMeshRenderer(MeshRenderer mr)
      {
         mr.enabled = false;
      }
      
      [ContextMenu("Rotate spawner to node")]
      private void RotateToNode()
      {
         foreach (GameObject spawner in _spawners)
         {
            TrafficSystemVehicleSpawner tsvs = spawner.GetComponent<TrafficSystemVehicleSpawner>(); 
            TrafficSystemNode node = tsvs.m_startNode;
            // Steps 2 units back along the node's right axis, then faces the node; a node at
            // (10,0,0) with right = (1,0,0) puts the spawner at (8,0,0).
            spawner.transform.position = node.transform.position - node.transform.right * 2;
            spawner.transform.LookAt(node.transform);
         }
      }

      [ContextMenu("EnableMeshRenderers")]
      private void EnableMeshRenderers()
      {
         SetMeshRenderersState(true);
      }
      
      [ContextMenu("DisableMeshRenderers")]
      private void DisableMeshRenderers()
      {
         SetMeshRenderersState(false);
      }
      
      /// <summary>
      /// Touches only spawners in _spawners, so it acts on the set made by the latest
      /// Instantiation.
      /// </summary>
      private void SetMeshRenderersState(bool state)
      {
         foreach (var spawner in _spawners)
         {
            MeshRenderer[] mrs = spawner.GetComponentsInChildren<MeshRenderer>();
            foreach (var mr in mrs)
            {
               SetMeshRendererState(mr, state);
            }
         }
      }
      
      private void SetMeshRendererState(MeshRenderer mr, bool state)
      {
         mr.enabled = state;
      }
   }
}
