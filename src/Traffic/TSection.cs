/*
 * Editor check for T-section lane points: fetches two point arrays from SectionHelper and creates
 * an empty child object at each point, named by lane and point.
 */
using UnityEngine;

namespace Traffic
{
   public class TSection:MonoBehaviour
   {
      #region Inspector
      [SerializeField]
      private Vector3[] _laneAPoints;
      
      [SerializeField]
      private Vector3[] _laneBPoints;
      #endregion
      
      [ContextMenu("Test")]
      private void Test()
      {
         _laneAPoints = SectionHelper.GetTSectionFirstLane();
         _laneBPoints = SectionHelper.GetTSectionSecondLane();
         
         Spawn(_laneAPoints, "LaneA");
         Spawn(_laneBPoints, "LaneB");
      }

      private void Spawn(Vector3[] list, string lane)
      {
         // Each point is used as a local position, so the markers follow this object's transform.
         foreach (var v in list)
         {
            GameObject go = new GameObject(lane+" - Point : "+v);
            go.transform.SetParent(transform);
            go.transform.localPosition = v;
         }
      }
   }
}
