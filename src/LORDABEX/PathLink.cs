/*
 * Pairs a neighbouring PathNode with the cost of moving to it.
 */
using UnityEngine;

namespace LORDABEX
{
    public class PathLink
    {
        public PathNode node;
        public float cost;

        public PathLink(PathNode node, float cost)
        {
            this.node = node;
            this.cost = cost;
        }
    }
}
