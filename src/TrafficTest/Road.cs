/*
 * Treats its child RoadSections as one road in hierarchy order, linking their lanes into a chain
 * and applying one speed limit to every TrafficSystemPiece beneath it. Reset, also run by
 * Instantiation, gathers sections, links lanes, caches renderers, mesh filters and pieces, and
 * then pushes the limit. The visual and speed-limit methods work only on those caches, so they do
 * nothing until Reset has run. Inspector edits to the limit reach the pieces through OnValidate.
 */
using System;
using UnityEngine;

namespace TrafficTest
{
    public class Road : MonoBehaviour
    {
        /// <summary>
        /// Filled only by Reset; until then the visual methods return early.
        /// </summary>
        private MeshRenderer[] _cachedRenderers;
        private MeshFilter[] _cachedMeshFilters;
        private TrafficSystemPiece[] _cachedTrafficPieces;

        [SerializeField]
        private RoadSection[] _roadSections;

        /// <summary>
        /// Copied as is into each cached piece's m_speedLimit.
        /// </summary>
        [Range(-1, 20)]
        [SerializeField]
        private int _speedLimit = -1;
        /// <summary>
        /// Last limit actually pushed to pieces; OnValidate compares against it to avoid reapplying
        /// an unchanged value.
        /// </summary>
        private int _lastKnownSpeedLimit;

        public RoadSection[] RoadSections
        {
            get
            {
                return _roadSections;
            }
        }

        public int SpeedLimit
        {
            get
            {
                return _speedLimit;
            }
        }

        [ContextMenu("Disable Visuals")]
        public void DisableVisuals()
        {
            if (_cachedRenderers == null || _cachedRenderers.Length == 0)
            {
                return;
            }

            foreach (var rend in _cachedRenderers)
            {
                rend.enabled = false;
            }
        }

        [ContextMenu("Enable Visuals")]
        public void EnableVisuals()
        {
            if (_cachedRenderers == null || _cachedRenderers.Length == 0)
            {
                return;
            }

            foreach (var rend in _cachedRenderers)
            {
                rend.enabled = true;
            }
        }

        [ContextMenu("Remove Visuals - WARNING: Can't Revert this")]
        public void RemoveVisuals()
        {
            if (_cachedRenderers == null || _cachedRenderers.Length == 0)
            {
                return;
            }

            if (_cachedMeshFilters == null || _cachedMeshFilters.Length == 0)
            {
                return;
            }

            foreach (var rend in _cachedRenderers)
            {
                Destroy(rend);
            }

            foreach (var filter in _cachedMeshFilters)
            {
                Destroy(filter);
            }
        }

        public void Instantiation()
        {
            Reset();
            DisableVisuals();
        }

        private void Reset()
        {
            // Order matters: Connect reads _roadSections, and SetSpeedLimit returns early unless
            // _cachedTrafficPieces is already filled.
            GetRoadSections();
            Connect();

            _cachedRenderers = GetComponentsInChildren<MeshRenderer>();
            _cachedMeshFilters = GetComponentsInChildren<MeshFilter>();
            _cachedTrafficPieces = GetComponentsInChildren<TrafficSystemPiece>();

            SetSpeedLimit(_speedLimit);
        }

        private void GetRoadSections()
        {
            // GetComponentsInChildren returns components in hierarchy order, so sibling order
            // decides the chain that Connect builds.
            _roadSections = GetComponentsInChildren<RoadSection>();
        }

        private void OnValidate()
        {
            // Before Reset has cached pieces, SetSpeedLimit returns without recording the value,
            // so the next validation tries again.
            if (_speedLimit != _lastKnownSpeedLimit)
            {
                SetSpeedLimit(_speedLimit);
            }
        }

        private void SetSpeedLimit(int newLimit)
        {
            if(_cachedTrafficPieces == null || _cachedTrafficPieces.Length == 0)
            {
                return;
            }

            foreach(var piece in _cachedTrafficPieces)
            {
                piece.m_speedLimit = newLimit;
            }

            // Recorded only after the pieces were really updated.
            _lastKnownSpeedLimit = newLimit;
        }

        private void Connect()
        {

            // A lone section is both beginning and end and has no neighbour to link to.
            for (int i = 0; i < _roadSections.Length; i++)
            {
                bool isBeginning = i == 0;
                bool isEnd = i == _roadSections.Length - 1;

                RoadSection currentSection = _roadSections[i];
                LaneSection leftSection = currentSection.LeftSection;
                LaneSection rightSection = currentSection.RightSection;

                if (isBeginning && !isEnd)
                {
                    LaneSection nextSectionLane = _roadSections[i + 1].RightSection;
                    SetLaneConnections(rightSection, nextSectionLane);
                }

                if(isEnd && !isBeginning)
                {
                    LaneSection prevSectionLane = _roadSections[i - 1].LeftSection;
                    SetLaneConnections(leftSection, prevSectionLane);
                }

                if(!isBeginning && !isEnd)
                {
                    LaneSection nextSectionLane = _roadSections[i + 1].RightSection;
                    LaneSection prevSectionLane = _roadSections[i - 1].LeftSection;

                    SetLaneConnections(rightSection, nextSectionLane);
                    SetLaneConnections(leftSection, prevSectionLane);
                }
            }
        }

        private void SetLaneConnections(LaneSection lane, LaneSection connectedLane)
        {
            // Both lanes must exist; a section missing a side lane makes this throw
            // NullReferenceException.
            lane.ResetConnections();
            lane.SetConnections(connectedLane.Nodes);
        }
    }
}
