/*
 * Holds one grid cell for pathfinding: its integer X and Z coordinates, whether it can be walked,
 * the f, g and h scores, a parent node and its list of links.
 */
using System.Collections.Generic;
using UnityEngine;

namespace LORDABEX
{
    public class PathNode
    {
        public int m_nodeX;
        public int m_nodeZ;
        public bool b_walkable;
        public float f;
        public float g;
        public float h;
        public PathNode parent;
        public List<PathLink> links;
        // contructor start and make this position node
        public PathNode(int nodeX, int nodeZ, bool walkable)
        {
            // Only coordinates and walkability are set, so links stays null and f, g and h stay
            // zero.
            this.m_nodeX = nodeX;
            this.m_nodeZ = nodeZ;
            this.b_walkable = walkable;
        }
    }
}
