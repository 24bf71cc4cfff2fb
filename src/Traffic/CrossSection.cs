/*
 * Builds a cross junction in the editor from road-section prefabs and wires their traffic lanes
 * together. Test first removes any earlier build and takes two point sets from SectionHelper. It
 * spawns one prefab per point, with lane A turned 90 degrees about Y and lane B unrotated, and
 * gathers their components. It then links each lane's sections in order with Connect, and finally
 * SpecialConnection cross-links the inner sections of the two lanes. The enable, disable and
 * gather overrides pass each call on to every spawned RoadSection in both lists.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Traffic
{
    public class CrossSection : SectionBase
    {
        [SerializeField]
        private GameObject _prefab;

        [SerializeField]
        private Vector3[] _laneAPoints;

        [SerializeField]
        private Vector3[] _laneBPoints;

        /// <summary>
        /// Every spawned prefab root, kept so ClearObjects can destroy them all.
        /// </summary>
        [SerializeField]
        private List<GameObject> _points;

        /// <summary>
        /// The RoadSection found under each lane A instance, in point order. Connect works by
        /// index, so this order must match the points.
        /// </summary>
        [SerializeField]
        private List<RoadSection> _laneASections;

        [SerializeField]
        private List<RoadSection> _laneBSections;


        /// <summary>
        /// Calls lane A sections first, then lane B; the other overrides below follow the same
        /// pattern.
        /// </summary>
        public override void DisableComponents()
        {
            foreach (RoadSection section in _laneASections)
            {
                section.DisableComponents();
            }
            foreach (RoadSection section in _laneBSections)
            {
                section.DisableComponents();
            }
        }

        public override void DisableVisuals()
        {
            foreach (RoadSection section in _laneASections)
            {
                section.DisableVisuals();
            }
            foreach (RoadSection section in _laneBSections)
            {
                section.DisableVisuals();
            }
        }

        public override void EnableComponents()
        {
            foreach (RoadSection section in _laneASections)
            {
                section.EnableComponents();
            }
            foreach (RoadSection section in _laneBSections)
            {
                section.EnableComponents();
            }
        }

        public override void EnableVisuals()
        {
            foreach (RoadSection section in _laneASections)
            {
                section.EnableVisuals();
            }
            foreach (RoadSection section in _laneBSections)
            {
                section.EnableVisuals();
            }
        }

        public override void GetComponents()
        {
            foreach (RoadSection section in _laneASections)
            {
                section.GetComponents();
            }
            foreach (RoadSection section in _laneBSections)
            {
                section.GetComponents();
            }
        }

        /// <summary>
        /// Each point becomes one prefab instance parented here, with the point as its local
        /// position. The RoadSection is searched for on the instance and its active children, so a
        /// prefab without one adds null to the list.
        /// </summary>
        private void Spawn(Vector3[] list, string lane, Vector3 rotation, List<RoadSection> listToAddTo)
        {
            foreach (var point in list)
            {
                GameObject roadSectionGO = Instantiate(_prefab);
                roadSectionGO.transform.SetParent(transform);
                roadSectionGO.transform.localPosition = point;
                roadSectionGO.transform.localRotation = Quaternion.Euler(rotation);
                _points.Add(roadSectionGO);

                RoadSection roadSection = roadSectionGO.GetComponentInChildren<RoadSection>();
                listToAddTo.Add(roadSection);
            }
        }

        /// <summary>
        /// Cross-links the two lanes through their inner sections. The end sections of each list
        /// are excluded whichever way it runs. Every inner left lane section of A is then linked to
        /// every inner left one of B, and the right ones likewise. For example, with four sections
        /// per lane, indices 1 and 2 are inner, which gives four left links and four right links.
        /// </summary>
        private void SpecialConnection(List<RoadSection> sectionsA, RoadDirection directionA, List<RoadSection> sectionsB, RoadDirection directionB)
        {
            // The first and last indices swap with direction. For example, with five sections, Up
            // gives first 0 and last 4, while Down gives first 4 and last 0.
            int firstIndexA = directionA == RoadDirection.Up ? 0 : sectionsA.Count - 1;
            int lastIndexA = directionA == RoadDirection.Up ? sectionsA.Count - 1 : 0;

            int firstIndexB = directionB == RoadDirection.Up ? 0 : sectionsB.Count - 1;
            int lastIndexB = directionB == RoadDirection.Up ? sectionsB.Count - 1 : 0;

            List<LaneSection> leftsA = new List<LaneSection>();
            List<LaneSection> leftsB = new List<LaneSection>();
            List<LaneSection> rightsA = new List<LaneSection>();
            List<LaneSection> rightsB = new List<LaneSection>();

            #region Check Up

            // Up collects in ascending index order and Down in descending order. Since every pair
            // is linked, the order only changes the order in which links are appended.
            if (directionA == RoadDirection.Up)
            {
                for (int i = 0; i < sectionsA.Count; i++)
                {
                    bool isFirst = i == firstIndexA;
                    bool isLast = i == lastIndexA;
                    RoadSection roadSection = sectionsA[i];

                    LaneSection left = roadSection.LeftSection;
                    LaneSection right = roadSection.RightSection;
                    if (!isFirst && !isLast)
                    {
                        leftsA.Add(left);
                        rightsA.Add(right);
                    }
                }
            }

            if (directionB == RoadDirection.Up)
            {
                for (int i = 0; i < sectionsB.Count; i++)
                {
                    bool isFirst = i == firstIndexB;
                    bool isLast = i == lastIndexB;
                    RoadSection roadSection = sectionsB[i];

                    LaneSection left = roadSection.LeftSection;
                    LaneSection right = roadSection.RightSection;
                    if (!isFirst && !isLast)
                    {
                        leftsB.Add(left);
                        rightsB.Add(right);
                    }
                }
            }
            #endregion

            #region Check Down

            if (directionA == RoadDirection.Down)
            {
                for (int i = sectionsA.Count - 1; i >= 0; i--)
                {
                    bool isFirst = i == firstIndexA;
                    bool isLast = i == lastIndexA;
                    RoadSection roadSection = sectionsA[i];

                    LaneSection left = roadSection.LeftSection;
                    LaneSection right = roadSection.RightSection;
                    if (!isFirst && !isLast)
                    {
                        leftsA.Add(left);
                        rightsA.Add(right);
                    }

                }
            }

            if (directionB == RoadDirection.Down)
            {
                for (int i = sectionsB.Count - 1; i >= 0; i--)
                {
                    bool isFirst = i == firstIndexB;
                    bool isLast = i == lastIndexB;
                    RoadSection roadSection = sectionsB[i];

                    LaneSection left = roadSection.LeftSection;
                    LaneSection right = roadSection.RightSection;
                    if (!isFirst && !isLast)
                    {
                        leftsB.Add(left);
                        rightsB.Add(right);
                    }
                }

            }

            #endregion

            // Each A section gets one appended link per B section, so three inner sections on each
            // side add three connected nodes to each A node.
            foreach (LaneSection a in leftsA)
            {
                foreach (LaneSection b in leftsB)
                {
                    SetSpecialLaneConnection(a, b);
                }
            }

            foreach (LaneSection a in rightsA)
            {
                foreach (LaneSection b in rightsB)
                {
                    SetSpecialLaneConnection(a, b);
                }
            }
        }

        /// <summary>
        /// Links consecutive sections of one lane in travel order. Each section's right lane points
        /// to the next section's right lane, and its left lane points to the previous section's
        /// left lane. The first section sets only its right lane and the last sets only its left
        /// lane. For example, three sections going Up: 0 right goes to 1 right; 1 right goes to 2
        /// right and 1 left to 0 left; 2 left goes to 1 left. An empty list does nothing. A single
        /// section is both first and last, and looking up its missing neighbour throws.
        /// </summary>
        public void Connect(List<RoadSection> sections, RoadDirection direction)
        {
            int firstIndex = direction == RoadDirection.Up ? 0 : sections.Count - 1;
            int lastIndex = direction == RoadDirection.Up ? sections.Count - 1 : 0;

            if (direction == RoadDirection.Up)
            {
                for (int i = 0; i < sections.Count; i++)
                {
                    bool isFirst = i == firstIndex;
                    bool isLast = i == lastIndex;
                    RoadSection roadSection = sections[i];
                    int indexNext = i + 1;
                    int indexPrev = i - 1;

                    LaneSection leftLane = roadSection.LeftSection;
                    LaneSection rightLane = roadSection.RightSection;

                    if (isFirst)
                    {
                        SetFirst(rightLane, sections[indexNext]);
                    }

                    if (isLast)
                    {
                        SetLast(leftLane, sections[indexPrev]);
                    }

                    if (!isFirst && !isLast)
                    {
                        SetMiddle(rightLane, leftLane, sections[indexNext], sections[indexPrev]);
                    }
                }
            }

            if (direction == RoadDirection.Down)
            {
                for (int i = sections.Count - 1; i >= 0; i--)
                {
                    bool isFirst = i == firstIndex;
                    bool isLast = i == lastIndex;
                    RoadSection roadSection = sections[i];
                    // For Down, the next section has the lower index, so travel runs from the end
                    // of the list back to index 0.
                    int indexNext = i - 1;
                    int indexPrev = i + 1;

                    LaneSection leftLane = roadSection.LeftSection;
                    LaneSection rightLane = roadSection.RightSection;

                    if (isFirst)
                    {
                        SetFirst(rightLane, sections[indexNext]);
                    }

                    if (isLast)
                    {
                        SetLast(leftLane, sections[indexPrev]);
                    }

                    if (!isFirst && !isLast)
                    {
                        SetMiddle(rightLane, leftLane, sections[indexNext], sections[indexPrev]);
                    }
                }
            }
        }

        #region Get Type of connection

        private void SetFirst(LaneSection rightLane, RoadSection section)
        {
            LaneSection nextLane = section.RightSection;

            SetLaneConnections(rightLane, nextLane);
        }

        private void SetLast(LaneSection leftLane, RoadSection section)
        {
            LaneSection prevLane = section.LeftSection;

            SetLaneConnections(leftLane, prevLane);
        }

        private void SetMiddle(LaneSection rightLane, LaneSection leftLane, RoadSection nextSection, RoadSection prevSection)
        {
            LaneSection nextLane = nextSection.RightSection;
            LaneSection prevLane = prevSection.LeftSection;

            SetLaneConnections(rightLane, nextLane);
            SetLaneConnections(leftLane, prevLane);
        }

        #endregion

        /// <summary>
        /// Resets the lane's connections before giving it the neighbour's nodes, so a rerun of
        /// Connect sets links afresh instead of adding to them.
        /// </summary>
        private void SetLaneConnections(LaneSection lane, LaneSection connectedLane)
        {
            lane.ResetConnections();
            lane.SetConnections(connectedLane.Nodes);
        }

        /// <summary>
        /// Appends the lane-0 node of connectedLane to the lane-0 node of lane, with no reset
        /// first. If several nodes have m_lane 0, the last one in Nodes is used. If lane has none,
        /// tsn1 stays null and the Add throws.
        /// </summary>
        private void SetSpecialLaneConnection(LaneSection lane, LaneSection connectedLane)
        {
            TrafficSystemNode tsn1 = null;
            TrafficSystemNode tsn2 = null;
            foreach (TrafficSystemNode n in lane.Nodes)
            {
                if (n.m_lane == 0)
                {
                    tsn1 = n;
                }
            }
            foreach (TrafficSystemNode n in connectedLane.Nodes)
            {
                if (n.m_lane == 0)
                {
                    tsn2 = n;
                }
            }

            tsn1.m_connectedNodes.Add(tsn2);
        }

        /// <summary>
        /// Only the first and last points matter. For example, a first z of 0 and a last z of 10
        /// give (first - last).z = -10, which is negative, so the result is Up. Equal z values, a
        /// single point or an empty list all give a zero vector and therefore Down.
        /// </summary>
        private RoadDirection GetListDirection(Vector3[] list)
        {
            Vector3 first = Vector3.zero;
            Vector3 last = Vector3.zero;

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
            return (first - last).normalized.z < 0 ? RoadDirection.Up : RoadDirection.Down;
        }

        [ContextMenu("Test")]
        private void Test()
        {
            // Pieces of an earlier run are removed first, so none are left behind untracked.
            if (_points != null)
            {
                ClearObjects();
            }
            _points = new List<GameObject>();
            _laneASections = new List<RoadSection>();
            _laneBSections = new List<RoadSection>();

            _laneAPoints = SectionHelper.GetCrossSectionFirstLane();
            _laneBPoints = SectionHelper.GetCrossSectionSecondLane();

            Spawn(_laneAPoints, "LaneA", new Vector3(0f, 90f, 0f), _laneASections);
            Spawn(_laneBPoints, "LaneB", new Vector3(0f, 0f, 0f), _laneBSections);

            GetComponents();

            Connect(_laneASections, GetListDirection(_laneAPoints));
            Connect(_laneBSections, GetListDirection(_laneBPoints));

            // Runs after Connect, so the resets that Connect performs on these lanes happen before
            // the cross links are appended.
            SpecialConnection(_laneASections, GetListDirection(_laneAPoints), _laneBSections, GetListDirection(_laneBPoints));
        }

        /// <summary>
        /// Uses DestroyImmediate because Destroy cannot be used in edit mode. It needs _points to
        /// be non-null, which is why Test checks it first.
        /// </summary>
        [ContextMenu("ClearObjects")]
        private void ClearObjects()
        {
            foreach (var point in _points)
            {
                DestroyImmediate(point);
            }
            _laneAPoints = null;
            _laneBPoints = null;
            _points.Clear();
            _laneASections.Clear();
            _laneBSections.Clear();
        }
    }
}
