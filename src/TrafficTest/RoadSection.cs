/*
 * Finds the LaneSections under this object, on Awake or on editor Reset, and keeps one per drive
 * side for Road to chain sections together.
 */
using UnityEngine;
using TrafficSystem;

namespace TrafficTest
{
    public class RoadSection : MonoBehaviour
    {

        [SerializeField]
        private LaneSection _leftSection;
        [SerializeField]
        private LaneSection _rightSection;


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

        void Awake()
        {
            Reset();
        }

        private void Reset()
        {
            GetLanes();
        }

        private void GetLanes()
        {
            LaneSection[] lanes = GetComponentsInChildren<LaneSection>();

            // When several lanes share a side, the last in hierarchy order wins. A side with no
            // lane keeps its previous value.
            foreach (var it in lanes)
            {
                if (it.DriveSide == DriveSide.LEFT)
                {
                    _leftSection = it;
                }
                if (it.DriveSide == DriveSide.RIGHT)
                {
                    _rightSection = it;
                }
            }
        }
    }
}
