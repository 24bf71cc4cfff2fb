using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// The traffic nodes of one road block, grouped into square cells so WorldManager can pick spawn
/// points by distance. A cell's Pivot is its centre as an offset from the block pivot.
/// </summary>
[System.Serializable]
public class NodeNetwork {

    [System.Serializable]
    public class Cell {
        public Vector3 Pivot;
        public List<Node> Nodes = new List<Node>();
    }

    public float CellSize = 50f;
    public List<Cell> Cells = new List<Cell>();

    /// <summary>
    /// Sorts the nodes into cells of CellSize by their position relative to pivot; e.g. with 50, a
    /// node at offset (70, 0, -10) lands in the cell centred on (75, 0, -25).
    /// </summary>
    public void Build(Vector3 pivot, IEnumerable<Node> nodes)
    {
        Cells.Clear();
        Dictionary<Vector2, Cell> byIndex = new Dictionary<Vector2, Cell>();
        foreach (Node node in nodes) {
            Vector3 offset = node.transform.position - pivot;
            Vector2 index = new Vector2(Mathf.Floor(offset.x / CellSize), Mathf.Floor(offset.z / CellSize));
            Cell cell;
            if (!byIndex.TryGetValue(index, out cell)) {
                cell = new Cell { Pivot = new Vector3((index.x + 0.5f) * CellSize, 0, (index.y + 0.5f) * CellSize) };
                byIndex.Add(index, cell);
                Cells.Add(cell);
            }
            cell.Nodes.Add(node);
        }
    }
}
