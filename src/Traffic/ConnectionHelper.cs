/*
 * Finds, for one group of roads under this object, the traffic connections that lead out of the
 * group. GetOuterConnections clears both serialized lists and finds every Road beneath this
 * object, including inactive ones. It then builds a Connection for each node on the first and last
 * section of each road's right and left lanes. It keeps those connections that have at least one
 * connected node outside this transform's hierarchy. ConnectionManager later reads Name and
 * OuterConnections from the stored results, and CheckForDoubles and Test only write logs.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Traffic
{
    public class ConnectionHelper : MonoBehaviour
    {
        #region Methods

        [SerializeField]
        private string _name;

        [SerializeField]
        private Road[] _roads;

        /// <summary>
        /// Every lane-end node found by the last scan, stored with its lane section and a copy of
        /// its connected nodes taken at scan time.
        /// </summary>
        [SerializeField]
        private List<Connection> _connections;

        /// <summary>
        /// The part of _connections that leads out of this hierarchy. ConnectionManager stores
        /// positions in this list, so rescanning after roads change can shift what those stored
        /// indices point to.
        /// </summary>
        [SerializeField]
        private List<Connection> _outerConnections;

        public string Name
        {
            get
            {
                return _name;
            }
        }

        public List<Connection> Connections
        {
            get
            {
                return _connections;
            }
        }
        public Road[] Roads
        {
            get
            {
                return _roads;
            }
        }
        public List<Connection> OuterConnections
        {
            get
            {
                return _outerConnections;
            }
        }

        [ContextMenu("CheckForDoubles")]
        public void CheckForDoubles()
        {
            // Compares every pair, including each connection with itself, so each connection logs
            // at least one match.
            foreach (Connection thisOne in _outerConnections)
            {
                Debug.Log("Checking connection : " + thisOne);
                TrafficSystemNode thisTSN = thisOne.Node;
                LaneSection thisLS = thisOne.LaneSection;
                foreach (Connection thatOne in _outerConnections)
                {
                    TrafficSystemNode thatTSN = thatOne.Node;
                    LaneSection thatLS = thatOne.LaneSection;

                    // True only when both connections point at the same Transform object.
                    bool isNodeTheSame = thisTSN.transform.Equals(thatTSN.transform);
                    bool isLSTheSame = thisLS.transform.Equals(thatLS.transform);
                    Debug.Log(string.Format("Node - Is {0} the same as {1} ?: {2}", thisTSN, thatTSN, isNodeTheSame));
                    Debug.Log(string.Format("LaneSection - Is {0} the same as {1} ?: {2}", thisLS, thatLS, isLSTheSame));
                }
            }
        }

        [ContextMenu("Test")]
        public void Test()
        {
            var outer = GetOuterConnections();
            foreach (Connection outerConnection in outer)
            {
                Debug.Log(outerConnection.LaneSection);
                Debug.Log(outerConnection.Node);
                Debug.Log(outerConnection.ConnectedNodes.Length);
            }
        }

        public List<Connection> GetOuterConnections()
        {
            // New lists are needed because CheckNode only appends. Without them, repeated scans
            // would pile up duplicate connections.
            _connections = new List<Connection>();
            _outerConnections = new List<Connection>();

            GetAllRoads();
            CheckRoads();
            _outerConnections = CheckOuterConnection();
            return _outerConnections;
        }

        private void GetAllRoads()
        {
            // The true argument includes roads on inactive objects.
            _roads = GetComponentsInChildren<Road>(true);
        }

        private void CheckRoads()
        {
            if (_roads == null || _roads.Length == 0)
            {
                return;
            }

            foreach (Road road in _roads)
            {
                CheckRoad(road);
            }
        }

        private void CheckRoad(Road road)
        {
            if (road == null)
            {
                return;
            }
            // The right lane is scanned first, so its connections come before the left lane's.
            // That order carries over into the outer-connection indices.
            CheckLane(road.RightLane);
            CheckLane(road.LeftLane);
        }

        private void CheckLane(Lane lane)
        {
            // Only the two end sections are scanned, so nodes on inner sections never become
            // connections. A lane whose First and Last are the same section adds each of its nodes
            // twice.
            LaneSection first = lane.First;
            LaneSection last = lane.Last;

            if (first == null || last == null)
            {
                return;
            }

            CheckNodes(first.Nodes, first);
            CheckNodes(last.Nodes, last);
        }

        private void CheckNodes(TrafficSystemNode[] nodes, LaneSection laneSection)
        {
            if (nodes == null || nodes.Length == 0)
            {
                return;
            }
            foreach (TrafficSystemNode node in nodes)
            {
                CheckNode(node, laneSection);
            }
        }

        private void CheckNode(TrafficSystemNode node, LaneSection laneSection)
        {
            if (node == null)
            {
                return;
            }
            // ToArray copies the node list at this moment, so later changes to
            // node.m_connectedNodes do not show up in the stored Connection.
            Connection newConnection = new Connection(laneSection, node, node.m_connectedNodes.ToArray());
            _connections.Add(newConnection);
        }

        private bool IsChildOf(Transform child, Transform parent)
        {
            return child.IsChildOf(parent);
        }

        private List<Connection> CheckOuterConnections()
        {
            List<Connection> outerConnections = new List<Connection>();
            foreach (Road road in _roads)
            {
                List<Connection> outer = CheckOuterConnection();
                if (outer == null || outer.Count <= 0)
                {
                    continue;
                }
                outerConnections.AddRange(outer);
            }
            return outerConnections;
        }

        private List<Connection> CheckOuterConnection()
        {
            List<Connection> outerConnections = new List<Connection>();

            Debug.Log("Total Connections : " + _connections.Count);

            foreach (Connection connection in _connections)
            {
                // isSet limits each connection to one entry. For example, a connection whose
                // connected nodes are A (inside the group) and B and C (both outside) is added
                // once, when B is reached.
                bool isSet = false;
                TrafficSystemNode[] connectedNodes = connection.ConnectedNodes;
                foreach (TrafficSystemNode connectedNode in connectedNodes)
                {
                    Debug.Log("ConnectedNode :" + connectedNode);
                    // Transform.IsChildOf also returns true for this transform itself and for
                    // descendants at any depth.
                    bool isChild = IsChildOf(connectedNode.transform, transform);
                    Debug.Log(string.Format("Is {0} a child of : {1} ? = {2}", connectedNode, transform, isChild));
                    if (!isChild && !isSet)
                    {
                        Debug.Log("connectedNode : " + connectedNode + " : " + isSet);
                        isSet = true;
                        outerConnections.Add(connection);
                    }
                }
            }
            return outerConnections;
        }

        #endregion
    }
}
