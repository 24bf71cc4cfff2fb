// Stand-in for the A* Pathfinding Project: Seeker, Path/ABPath and VectorMath; an A* search over a host-set point graph.
using System;
using System.Collections.Generic;
using UnityEngine;
using Pathfinding;

namespace Pathfinding
{
    public delegate void OnPathDelegate(Path p);

    public class Path
    {
        public bool error;
        public string errorLog = "";
        public List<Vector3> vectorPath = new List<Vector3>();
        readonly List<object> claimed = new List<object>();

        public void Error() { error = true; if (errorLog == "") errorLog = "Path was cancelled"; }
        public void Claim(object o)
        {
            if (claimed.Contains(o)) throw new ArgumentException("Path claimed twice by the same object");
            claimed.Add(o);
        }
        public void Release(object o)
        {
            // Releasing the last claim only empties the list here; the real Path then returns
            // itself to its pool.
            if (!claimed.Remove(o)) throw new ArgumentException("Path released by an object that did not claim it");
        }
    }

    public class ABPath : Path
    {
        public Vector3 originalStartPoint, originalEndPoint;
    }

    public static class VectorMath
    {
        public static float ClosestPointOnLineFactor(Vector3 lineStart, Vector3 lineEnd, Vector3 point)
        {
            Vector3 d = lineEnd - lineStart;
            float sq = d.sqrMagnitude;
            return sq <= 1e-9f ? 0 : Vector3.Dot(point - lineStart, d) / sq;
        }
    }

    // The walkable graph: points linked when no further apart than linkDistance. With no points, paths are straight lines.
    public static class AstarGraph
    {
        static readonly List<Vector3> nodes = new List<Vector3>();
        static float link;
        public static int Count => nodes.Count;

        public static void SetPoints(IList<Vector3> points, float linkDistance)
        {
            nodes.Clear();
            if (points != null) nodes.AddRange(points);
            link = linkDistance;
        }

        /// <summary>
        /// Unlike a real graph search, this scans every point each step and returns start, the
        /// linked points from the one nearest start to the one nearest end, then end; if those are
        /// unlinked, error is set and vectorPath stays empty.
        /// </summary>
        internal static ABPath Search(Vector3 start, Vector3 end)
        {
            var p = new ABPath { originalStartPoint = start, originalEndPoint = end };
            if (nodes.Count == 0) { p.vectorPath.Add(start); p.vectorPath.Add(end); return p; }
            int s = Nearest(start), e = Nearest(end), n = nodes.Count;
            var g = new float[n]; var prev = new int[n]; var closed = new bool[n];
            for (int i = 0; i < n; i++) { g[i] = float.PositiveInfinity; prev[i] = -1; }
            g[s] = 0;
            while (true)
            {
                int c = -1; float best = float.PositiveInfinity;
                for (int i = 0; i < n; i++)
                    if (!closed[i] && g[i] < float.PositiveInfinity && g[i] + Vector3.Distance(nodes[i], nodes[e]) < best) { best = g[i] + Vector3.Distance(nodes[i], nodes[e]); c = i; }
                if (c < 0) { p.error = true; p.errorLog = "No path found"; return p; }
                if (c == e) break;
                closed[c] = true;
                for (int i = 0; i < n; i++)
                {
                    float d = Vector3.Distance(nodes[c], nodes[i]);
                    if (!closed[i] && i != c && d <= link && g[c] + d < g[i]) { g[i] = g[c] + d; prev[i] = c; }
                }
            }
            var route = new List<Vector3>();
            for (int i = e; i >= 0; i = prev[i]) route.Insert(0, nodes[i]);
            p.vectorPath.Add(start);
            p.vectorPath.AddRange(route);
            p.vectorPath.Add(end);
            return p;
        }

        static int Nearest(Vector3 v)
        {
            int b = 0;
            for (int i = 1; i < nodes.Count; i++) if ((nodes[i] - v).sqrMagnitude < (nodes[b] - v).sqrMagnitude) b = i;
            return b;
        }
    }
}

// Searches at once and hands the path to pathCallback on its next Update, as the real search runs in the background.
public class Seeker : MonoBehaviour
{
    public OnPathDelegate pathCallback;
    Path current;
    bool done = true;

    public bool IsDone() => done;
    public Path GetCurrentPath() => current;

    public Path StartPath(Vector3 start, Vector3 end)
    {
        if (!done && current != null) current.Error();
        current = AstarGraph.Search(start, end);
        done = false;
        return current;
    }

    void Update()
    {
        if (done) return;
        done = true;
        pathCallback?.Invoke(current);
    }
}
