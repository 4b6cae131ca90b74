/*
 * Defines a serializable pair of grid coordinates and a path result that pairs a reachability flag
 * with its list of path nodes.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
namespace LORDABEX
{
    [Serializable]
    public class Node
    {
        /// <summary>
        /// This coordinate is equivalent for the node in grid map
        /// </summary>
        public int m_NodeX_InGrid;
        /// <summary>
        /// Z index of the cell in the grid, paired with m_NodeX_InGrid.
        /// </summary>
        public int m_NodeZ_InGrid;
        public Node() { }
        /// <summary>
        /// new Node() picks the parameterless constructor, and both fields still end up 0.
        /// </summary>
        public Node(int nodeX_InGrid = 0, int nodeZ_InGrid = 0)
        {
            m_NodeX_InGrid = nodeX_InGrid;
            m_NodeZ_InGrid = nodeZ_InGrid;
        }

    }

    public struct Path
    {
        public bool is_reach;
        public List<PathNode> m_path;
        public Path(bool reach, List<PathNode> path)
        {
            is_reach = reach;
            m_path = path;
        }
    }
}
