using System;
using System.Collections.Generic;
using UnityEngine;

namespace Traffic
{
   /// <summary>
   /// The sections of one driving direction of a road, in road order (the direction the road was
   /// built in). RIGHT lanes travel along that order, LEFT lanes against it, so a LEFT lane starts
   /// at its last section.
   /// </summary>
   [Serializable]
   public class Lane
   {
      [SerializeField]
      private TrafficSystem.DriveSide _driveSide;
      [SerializeField]
      private List<LaneSection> _laneSections;

      public Lane(TrafficSystem.DriveSide driveSide, List<LaneSection> laneSections)
      {
         _driveSide = driveSide;
         _laneSections = laneSections;
      }

      public TrafficSystem.DriveSide DriveSide { get { return _driveSide; } }
      public List<LaneSection> LaneSections { get { return _laneSections; } }
      public LaneSection First { get { return _laneSections.Count > 0 ? _laneSections[0] : null; } }
      public LaneSection Last { get { return _laneSections.Count > 0 ? _laneSections[_laneSections.Count - 1] : null; } }
   }

   /// <summary>
   /// A road built from RoadSection children (in hierarchy order). Connect chains them in the given
   /// direction: each right lane feeds the next section's, each left lane the previous one's.
   /// </summary>
   public class Road : MonoBehaviour
   {
      [SerializeField]
      private RoadDirection _direction;
      [SerializeField]
      private List<RoadSection> _sections = new List<RoadSection>();
      [SerializeField]
      private Lane _rightLane;
      [SerializeField]
      private Lane _leftLane;

      public Lane RightLane { get { return _rightLane; } }
      public Lane LeftLane { get { return _leftLane; } }

      public void GetComponents()
      {
         _sections = new List<RoadSection>(GetComponentsInChildren<RoadSection>(true));
         foreach (RoadSection section in _sections)
         {
            section.GetComponents();
         }
         BuildLanes();
      }

      public void Connect(RoadDirection direction)
      {
         _direction = direction;
         BuildLanes();
         List<LaneSection> right = _rightLane.LaneSections;
         List<LaneSection> left = _leftLane.LaneSections;
         for (int i = 0; i < right.Count - 1; i++)
         {
            SetLaneConnections(right[i], right[i + 1]);
         }
         for (int i = left.Count - 1; i > 0; i--)
         {
            SetLaneConnections(left[i], left[i - 1]);
         }
      }

      private void BuildLanes()
      {
         List<RoadSection> ordered = new List<RoadSection>(_sections);
         if (_direction == RoadDirection.Down)
         {
            ordered.Reverse();
         }
         List<LaneSection> right = new List<LaneSection>();
         List<LaneSection> left = new List<LaneSection>();
         foreach (RoadSection section in ordered)
         {
            if (section.RightSection != null)
            {
               right.Add(section.RightSection);
            }
            if (section.LeftSection != null)
            {
               left.Add(section.LeftSection);
            }
         }
         _rightLane = new Lane(TrafficSystem.DriveSide.RIGHT, right);
         _leftLane = new Lane(TrafficSystem.DriveSide.LEFT, left);
      }

      private void SetLaneConnections(LaneSection lane, LaneSection connectedLane)
      {
         // Clearing first keeps a rerun from stacking duplicate links.
         lane.ResetConnections();
         lane.SetConnections(connectedLane.Nodes);
      }

      public void EnableComponents()
      {
         foreach (RoadSection section in _sections)
         {
            section.EnableComponents();
         }
      }

      public void DisableComponents()
      {
         foreach (RoadSection section in _sections)
         {
            section.DisableComponents();
         }
      }

      public void EnableVisuals()
      {
         foreach (RoadSection section in _sections)
         {
            section.EnableVisuals();
         }
      }

      public void DisableVisuals()
      {
         foreach (RoadSection section in _sections)
         {
            section.DisableVisuals();
         }
      }
   }
}
