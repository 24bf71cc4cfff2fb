/*
 * Editor context-menu hooks that pass the serialized Forward or Backward point list to
 * TrafficHelper.CreateRoad with a chosen road type, plus a check that logs the direction worked
 * out for each list.
 */
using Traffic;
using UnityEngine;

public class TrafficTester:MonoBehaviour
{
   public TrafficHelper Helper;
   
   /// <summary>
   /// The Direction stored with each list is passed to CreateRoad unchanged; it is not computed
   /// from the points.
   /// </summary>
   public DirectionList Forward;
   
   public DirectionList Backward;

   [ContextMenu("Test normal road Forward")]
   public void TestNormalRoadForward()
   {
      CreateRoad(Forward.List, RoadType.Normal, Forward.Direction);
   }

   [ContextMenu("Test normal road Backwards")]
   public void TestNormalRoadBackward()
   {
      CreateRoad(Backward.List, RoadType.Normal, Backward.Direction);
   }
   
   [ContextMenu("Test highway Forward")]
   public void TestHighwayForward()
   {
      CreateRoad(Forward.List, RoadType.Highway, Forward.Direction);
   }
   
   [ContextMenu("Test highway Backwards")]
   public void TestHighwayBackward()
   {
      CreateRoad(Backward.List, RoadType.Highway, Backward.Direction);
   }

   private void CreateRoad(Transform[] list, RoadType roadType, RoadDirection direction)
   {
      Helper.CreateRoad(list, roadType, direction);
   }
   
   [ContextMenu("Test Get Direction")]
   public void TestGetDirection()
   {
      RoadDirection test1 = GetListDirection(Forward.List);
      
      Debug.Log("First test is up : "+test1);
      
      RoadDirection test2 = GetListDirection(Backward.List);
      
      Debug.Log("Second test is down : "+test2);
   }
   
   /// <summary>
   /// Decides by world z alone, unlike TrafficHelper's version, which uses the first point's
   /// facing: first at z = 0 and last at z = 10 gives (0,0,-10) normalized, z = -1, so FORWARD.
   /// </summary>
   private RoadDirection GetListDirection(Transform[] list)
      {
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
         return (first.position-last.position).normalized.z < 0 ? RoadDirection.FORWARD : RoadDirection.BACKWARD; 
      }
   
   [System.Serializable]
   public class DirectionList
   {
      public RoadDirection Direction;
      public Transform[] List;
   }
}
