// Stand-in for DOTween (DG.Tweening): DOMove moves a transform in a straight line to the end value
// over the duration, one step per engine frame (after Update). A later DOMove on the same
// transform replaces the earlier one.
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
    public static class ShortcutExtensions
    {
        class Move
        {
            public Transform target;
            public Vector3 start, end;
            public double startTime;
            public float duration;
        }

        static List<Move> moves = new List<Move>();

        public static void DOMove(this Transform target, Vector3 endValue, float duration)
        {
            moves.RemoveAll(m => ReferenceEquals(m.target, target));
            moves.Add(new Move { target = target, start = target.position, end = endValue, startTime = EngineHost.now, duration = duration });
        }

        internal static void Step()
        {
            foreach (var m in moves.ToArray())
            {
                double elapsed = EngineHost.now - m.startTime;
                bool over = m.target == null || elapsed + 1e-5 >= m.duration;
                if (m.target != null) m.target.position = over ? m.end : Vector3.Lerp(m.start, m.end, (float)(elapsed / m.duration));
                if (over) moves.Remove(m);
            }
        }
    }
}
