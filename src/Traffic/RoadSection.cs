/*
 * RoadSection collects its lane sections, traffic components and mesh renderers from its children
 * in GetComponents, and then switches the components or the renderers on and off as two separate
 * groups. SectionBase declares the five operations, which Road calls on each of its sections.
 * GetComponents has to fill the arrays before the switches have any effect.
 */
using UnityEngine;

namespace Traffic
{
   /// <summary>
   /// A road piece whose traffic components and visuals can be switched and whose parts are
   /// gathered from its children.
   /// </summary>
   public abstract class SectionBase : MonoBehaviour
   {
      public abstract void DisableComponents();
      public abstract void DisableVisuals();
      public abstract void EnableComponents();
      public abstract void EnableVisuals();
      public abstract void GetComponents();
   }

   /// <summary>
   /// One straight road-section prefab: its left and right LaneSection (by DriveSide), its traffic
   /// components and its renderers.
   /// </summary>
   public class RoadSection : SectionBase
   {
      [SerializeField]
      private LaneSection _leftSection;
      [SerializeField]
      private LaneSection _rightSection;
      [SerializeField]
      private MonoBehaviour[] _components;
      [SerializeField]
      private MeshRenderer[] _renderers;

      public LaneSection LeftSection
      {
         get
         {
            return _leftSection;
         }
      }

      public LaneSection RightSection
      {
         get
         {
            return _rightSection;
         }
      }

      /// <summary>
      /// A child LaneSection fills the slot that matches its DriveSide. When several children share
      /// a side, the last one found wins. A side with no matching child keeps whatever value it had
      /// before.
      /// </summary>
      public override void GetComponents()
      {
         foreach (LaneSection it in GetComponentsInChildren<LaneSection>(true))
         {
            if (it.DriveSide == TrafficSystem.DriveSide.LEFT)
            {
               _leftSection = it;
            }
            if (it.DriveSide == TrafficSystem.DriveSide.RIGHT)
            {
               _rightSection = it;
            }
         }
         // Inactive children are included. Pieces come first and nodes follow: e.g. 2 pieces and 3
         // nodes give an array of 5, with the nodes at indexes 2 to 4.
         TrafficSystemPiece[] pieces = GetComponentsInChildren<TrafficSystemPiece>(true);
         TrafficSystemNode[] nodes = GetComponentsInChildren<TrafficSystemNode>(true);
         _components = new MonoBehaviour[pieces.Length + nodes.Length];
         pieces.CopyTo(_components, 0);
         nodes.CopyTo(_components, pieces.Length);
         _renderers = GetComponentsInChildren<MeshRenderer>(true);
      }

      public override void EnableComponents()
      {
         SetComponentsState(true);
      }

      public override void DisableComponents()
      {
         SetComponentsState(false);
      }

      public override void EnableVisuals()
      {
         SetVisualsState(true);
      }

      public override void DisableVisuals()
      {
         SetVisualsState(false);
      }

      private void SetComponentsState(bool state)
      {
         // While the array is null (GetComponents has not run and nothing was serialized), the
         // switch does nothing.
         if (_components == null)
         {
            return;
         }
         foreach (MonoBehaviour c in _components)
         {
            c.enabled = state;
         }
      }

      private void SetVisualsState(bool state)
      {
         // As with the components, a null renderer array leaves every renderer as it is.
         if (_renderers == null)
         {
            return;
         }
         foreach (MeshRenderer mr in _renderers)
         {
            mr.enabled = state;
         }
      }
   }
}
