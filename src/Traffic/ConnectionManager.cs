/*
 * Records which outer connections of the road groups meet, and uses those records at runtime to
 * restore lane links. Setup finds every ConnectionHelper in the scene and compares the outer
 * connections of every ordered pair of helpers. It stores each match as a ConnectionInfo that
 * holds each end's helper name and its index in that helper's OuterConnections. Instantiation
 * walks these records and finds each end again by name and index. For each connection whose node
 * reports it is not connected, it hands the stored connected nodes back to the lane section. The
 * record types are serializable, so the results persist on the component.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Traffic
{
    /// <summary>
    /// One lane-end: the lane section, a node on it, and the nodes that node was linked to when the
    /// helper scanned it.
    /// </summary>
    [Serializable]
    public class Connection
    {
        public LaneSection LaneSection;
        public TrafficSystemNode Node;
        public TrafficSystemNode[] ConnectedNodes;

        public Connection()
        {

        }

        public Connection(LaneSection laneSection, TrafficSystemNode node, TrafficSystemNode[] connectedNodes)
        {
            LaneSection = laneSection;
            Node = node;
            ConnectedNodes = connectedNodes;
        }

        /// <summary>
        /// False when Node is missing; otherwise the node's own IsConnected decides.
        /// </summary>
        public bool IsConnected { get { return Node != null && Node.IsConnected(); } }

    }

    /// <summary>
    /// One recorded link. Each end is identified by its helper's name and its index in that
    /// helper's OuterConnections.
    /// </summary>
    [Serializable]
    public class ConnectionInfo
    {
        public IDInfo IDInfo;

        public IDInfo ConnectedIDInfo;

        public ConnectionInfo(int id, string name, int connectedID, string connectedName)
        {
            IDInfo = new IDInfo(id, name);
            ConnectedIDInfo = new IDInfo(connectedID, connectedName);
        }

        /// <summary>
        /// Builds new IDInfo objects from the ids and names instead of sharing the instances passed
        /// in.
        /// </summary>
        public ConnectionInfo(IDInfo idInfo, IDInfo connectedIdInfo) : this(idInfo.ID, idInfo.Name, connectedIdInfo.ID, connectedIdInfo.Name)
        {
        }

        /// <summary>
        /// Copies another record field by field through the IDInfo-based constructor.
        /// </summary>
        public ConnectionInfo(ConnectionInfo info) : this(info.IDInfo, info.ConnectedIDInfo)
        {

        }

    }

    [Serializable]
    public class IDInfo
    {
        public int ID;
        public string Name;

        public IDInfo(int id, string name)
        {
            ID = id;
            Name = name;
        }

        public IDInfo(IDInfo idInfo) : this(idInfo.ID, idInfo.Name)
        {
        }
    }

    public class ConnectionManager : MonoBehaviour
    {
        [SerializeField]
        private ConnectionHelper[] _connectionHelpers;

        [SerializeField]
        private List<ConnectionInfo> _connectionInfos;

        public void Instantiation()
        {
            ReLinkConnections();
        }

        #region Setup

        [ContextMenu("Setup - Do this on compile time")]
        public void Setup()
        {
            // A rerun records every pair afresh instead of adding them again.
            _connectionInfos = new List<ConnectionInfo>();
            GetAllHelpers();
            CheckHelpers();
        }

        private void GetAllHelpers()
        {
            _connectionHelpers = FindObjectsOfType<ConnectionHelper>();
        }

        #endregion

        #region ReLink based on Serialized Data

        private void ReLinkConnections()
        {
            // Both ends of every record are relinked. Because CheckHelpers stores each matching
            // pair once from each side, the same end can be visited several times.
            foreach (ConnectionInfo info in _connectionInfos)
            {
                IDInfo from = info.IDInfo;
                IDInfo to = info.ConnectedIDInfo;

                ReLinkConnection(from);
                ReLinkConnection(to);
            }
        }

        private void ReLinkConnection(IDInfo idInfo)
        {
            Connection connection = GetConnection(idInfo);
            if (connection != null)
            {
                Debug.Log("Connection : " + connection + " IsConnected : " + connection.IsConnected);
            }
            // Connections whose node still reports connected are left as they are.
            if (connection != null && !connection.IsConnected)
            {
                Debug.Log(connection + " needs reconnecting ");
                ReLinkConnection(connection);
            }
        }

        private void ReLinkConnection(Connection connection)
        {
            if (connection == null)
            {
                return;
            }
            var thisLaneSection = connection.LaneSection;
            var connectedTSNs = connection.ConnectedNodes;
            if (thisLaneSection != null && connectedTSNs != null)
            {
                thisLaneSection.SetConnections(connection.ConnectedNodes);
            }
        }

        /// <summary>
        /// Returns the first match in _connectionHelpers order, so if two helpers share a name, the
        /// earlier one wins. Returns null when no helper has the name or when the index is out of
        /// range.
        /// </summary>
        private Connection GetConnection(IDInfo info)
        {
            string name = info.Name;
            foreach (var helper in _connectionHelpers)
            {
                string helperName = helper.Name;
                if (name == helperName)
                {
                    // Bounds check. For example, ID 2 against a helper with two outer connections
                    // fails because 2 <= 1 is false, so that helper is skipped.
                    if (info.ID >= 0 && info.ID <= helper.OuterConnections.Count - 1)
                    {
                        return helper.OuterConnections[info.ID];
                    }
                }
            }
            return null;
        }

        #endregion

        #region Check Setup

        private void CheckHelpers()
        {
            // Covers every ordered pair, including each helper with itself. So a link between
            // groups A and B is stored both as (A, B) and as (B, A), and links inside one group
            // are recorded as well.
            foreach (ConnectionHelper helper1 in _connectionHelpers)
            {
                foreach (ConnectionHelper helper2 in _connectionHelpers)
                {
                    CheckHelper(helper1, helper2);
                }
            }

        }

        private void CheckHelper(ConnectionHelper helper1, ConnectionHelper helper2)
        {
            var outer1 = helper1.OuterConnections;
            var outer2 = helper2.OuterConnections;
            if (outer1 == null || outer2 == null)
            {
                return;
            }
            Debug.Log("Outer 1 and Outer 2 aren't null");

            for (int i = 0; i < outer1.Count; i++)
            {
                Connection connection1 = outer1[i];

                for (int j = 0; j < outer2.Count; j++)
                {
                    Connection connection2 = outer2[j];

                    Debug.Log("Check for link");
                    bool isLink = CheckForLinkedTogether(connection1, connection2);
                    if (isLink)
                    {
                        Debug.Log("There is a link between Connection 1 and Connection 2");
                        // i and j are positions in each helper's OuterConnections, the same
                        // indices GetConnection resolves later. Those lists must therefore keep
                        // their order between Setup and runtime.
                        IDInfo connectionTile1 = new IDInfo(i, helper1.Name);
                        IDInfo connectionTile2 = new IDInfo(j, helper2.Name);

                        var info = new ConnectionInfo(connectionTile1, connectionTile2);
                        _connectionInfos.Add(info);
                    }
                }
            }
        }

        /// <summary>
        /// Two connections count as linked when any connected node of one sits under the same
        /// grandparent transform as the other's node. The check runs in both directions, and a
        /// match in either direction is enough. A connection with a null ConnectedNodes simply
        /// contributes no matches.
        /// </summary>
        private bool CheckForLinkedTogether(Connection connection1, Connection connection2)
        {
            bool success = false;
            if (connection1 == null || connection2 == null)
            {
                return success;
            }

            var node1 = connection1.Node;
            var node2 = connection2.Node;

            // A connection recorded without a connected-node array has no links to compare.
            var connectedNodes1 = connection1.ConnectedNodes ?? new TrafficSystemNode[0];
            var connectedNodes2 = connection2.ConnectedNodes ?? new TrafficSystemNode[0];

            bool found1 = false;
            bool found2 = false;

            foreach (TrafficSystemNode connectedNode in connectedNodes1)
            {
                Debug.Log("connectedNode : " + connectedNode);
                // Matching happens at the grandparent level, so any node under that grandparent
                // counts, not only the exact node. Every node here needs at least two ancestors,
                // or the parent chain is null and this line throws.
                if (IsSame(connectedNode.transform.parent.parent, node2.transform.parent.parent))
                {
                    Debug.Log("connectedNodes1 - connectedNode and node2 are the same");
                    found1 = true;
                }
            }

            foreach (TrafficSystemNode connectedNode in connectedNodes2)
            {
                Debug.Log("connectedNode : " + connectedNode);
                if (IsSame(connectedNode.transform.parent.parent, node1.transform.parent.parent))
                {
                    Debug.Log("connectedNodes2 - connectedNode and node1 are the same");
                    found2 = true;
                }
            }

            if (found1 || found2)
            {
                Debug.Log("One off them are true, so they are linked together");
                success = true;
            }
            return success;
        }

        /// <summary>
        /// Unity's == comparison on the two transforms. Two null grandparents compare equal.
        /// </summary>
        private bool IsSame(Transform go1, Transform go2)
        {
            return go1 == go2;
        }

        #endregion

    }
}
