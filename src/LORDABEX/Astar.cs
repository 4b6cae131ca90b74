using System.Collections.Generic;
using UnityEngine;

namespace LORDABEX
{
    /// <summary>
    /// A* search over a PathGrid, keeping its working values (f, g, h, parent) on the PathNodes.
    /// </summary>
    public class Astar
    {
        private PathGrid m_grid;

        public Astar(PathGrid grid)
        {
            m_grid = grid;
        }

        /// <summary>
        /// Returns the nodes from start to target, both included. The start cell need not be
        /// walkable (the player stands on a cell the game marks occupied), but the target and
        /// every step must be. With no way there, or a cell outside the grid, the result has
        /// is_reach false and an empty list.
        /// </summary>
        public Path FindPath(Node start, Node target)
        {
            List<PathNode> path = new List<PathNode>();
            PathNode startNode = m_grid.GetNode(start.m_NodeX_InGrid, start.m_NodeZ_InGrid);
            PathNode targetNode = m_grid.GetNode(target.m_NodeX_InGrid, target.m_NodeZ_InGrid);
            if (startNode == null || targetNode == null || !targetNode.b_walkable)
            {
                return new Path(false, path);
            }

            // seen holds every node given g, h and parent in this search, so values left on the
            // nodes by an earlier search are never read.
            List<PathNode> open = new List<PathNode>();
            HashSet<PathNode> seen = new HashSet<PathNode>();
            HashSet<PathNode> closed = new HashSet<PathNode>();
            startNode.g = 0;
            startNode.h = getH(startNode, targetNode);
            startNode.f = startNode.h;
            startNode.parent = null;
            open.Add(startNode);
            seen.Add(startNode);

            while (open.Count > 0)
            {
                // The open node with the lowest f goes next; on a tie, the one nearer the target.
                int best = 0;
                for (int i = 1; i < open.Count; i++)
                {
                    if (open[i].f < open[best].f || (open[i].f == open[best].f && open[i].h < open[best].h))
                    {
                        best = i;
                    }
                }
                PathNode current = open[best];
                if (current == targetNode)
                {
                    while (current != null)
                    {
                        path.Add(current);
                        current = current.parent;
                    }
                    path.Reverse();
                    return new Path(true, path);
                }
                open[best] = open[open.Count - 1];
                open.RemoveAt(open.Count - 1);
                closed.Add(current);

                for (int i = 0; i < current.links.Count; i++)
                {
                    PathNode next = current.links[i].node;
                    if (!next.b_walkable || closed.Contains(next))
                    {
                        continue;
                    }
                    // No corner cutting: a diagonal step is allowed only when both straight cells
                    // beside it are walkable.
                    if (next.m_nodeX != current.m_nodeX && next.m_nodeZ != current.m_nodeZ)
                    {
                        if (!m_grid.GetNode(current.m_nodeX, next.m_nodeZ).b_walkable || !m_grid.GetNode(next.m_nodeX, current.m_nodeZ).b_walkable)
                        {
                            continue;
                        }
                    }
                    float g = current.g + current.links[i].cost;
                    if (!seen.Contains(next))
                    {
                        seen.Add(next);
                        open.Add(next);
                        next.h = getH(next, targetNode);
                    }
                    else if (g >= next.g)
                    {
                        continue;
                    }
                    next.g = g;
                    next.f = g + next.h;
                    next.parent = current;
                }
            }
            return new Path(false, path);
        }

        /// <summary>
        /// Octile distance, the cost of the shortest way on an empty grid: 1.414 per diagonal step
        /// and 1 per straight one. Example: from (0, 0) to (3, 1) gives 1.414 + 2 = 3.414.
        /// </summary>
        private float getH(PathNode a, PathNode b)
        {
            int dx = a.m_nodeX > b.m_nodeX ? a.m_nodeX - b.m_nodeX : b.m_nodeX - a.m_nodeX;
            int dz = a.m_nodeZ > b.m_nodeZ ? a.m_nodeZ - b.m_nodeZ : b.m_nodeZ - a.m_nodeZ;
            if (dx < dz)
            {
                return 1.414f * dx + (dz - dx);
            }
            return 1.414f * dz + (dx - dz);
        }
    }
}
