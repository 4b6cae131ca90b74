using System.Collections.Generic;
using UnityEngine;

namespace LORDABEX
{
    /// <summary>
    /// A spanX by spanZ grid of PathNode, indexed [x, z]. Links are built once by CalculateLinks;
    /// walkability can change afterwards and is read by Astar at search time.
    /// </summary>
    public class PathGrid
    {
        private int m_spanX;
        private int m_spanZ;
        private PathNode[,] m_nodes;

        public PathGrid(int spanX, int spanZ, bool walkable)
        {
            m_spanX = spanX;
            m_spanZ = spanZ;
            m_nodes = new PathNode[spanX, spanZ];
            for (int x = 0; x < spanX; x++)
            {
                for (int z = 0; z < spanZ; z++)
                {
                    m_nodes[x, z] = new PathNode(x, z, walkable);
                }
            }
        }

        /// <summary>
        /// The node at (x, z), or null when the cell is outside the grid.
        /// </summary>
        public PathNode GetNode(int x, int z)
        {
            if (x < 0 || z < 0 || x >= m_spanX || z >= m_spanZ)
            {
                return null;
            }
            return m_nodes[x, z];
        }

        /// <summary>
        /// Gives every node a link to each of its up to eight neighbours inside the grid. A straight
        /// step costs 1 and a diagonal one 1.414; costAdd is added to every step (0 keeps the plain
        /// distances, a higher value makes paths with fewer steps cheaper).
        /// </summary>
        public void CalculateLinks(int costAdd)
        {
            for (int x = 0; x < m_spanX; x++)
            {
                for (int z = 0; z < m_spanZ; z++)
                {
                    PathNode node = m_nodes[x, z];
                    node.links = new List<PathLink>();
                    for (int dx = -1; dx <= 1; dx++)
                    {
                        for (int dz = -1; dz <= 1; dz++)
                        {
                            PathNode next = GetNode(x + dx, z + dz);
                            if ((dx == 0 && dz == 0) || next == null)
                            {
                                continue;
                            }
                            float cost = (dx != 0 && dz != 0) ? 1.414f : 1f;
                            node.links.Add(new PathLink(next, cost + costAdd));
                        }
                    }
                }
            }
        }

        public void SetWalkable(int x, int z, bool walkable)
        {
            m_nodes[x, z].b_walkable = walkable;
        }

        public void SetWalkable_all(bool walkable)
        {
            for (int x = 0; x < m_spanX; x++)
            {
                for (int z = 0; z < m_spanZ; z++)
                {
                    m_nodes[x, z].b_walkable = walkable;
                }
            }
        }
    }
}
