// Stand-in for UnityEngine's Component, Behaviour and MonoBehaviour (with coroutines), and for
// Transform/RectTransform: local position and scale under a parent, world points through the parents.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Component : Object
    {
        internal GameObject owner;
        public GameObject gameObject => owner;
        public Transform transform => owner.transform;
        public string tag { get => owner.tag; set => owner.tag = value; }
        public override string name { get => owner.name; set => owner.name = value; }
        public T GetComponent<T>() => owner.GetComponent<T>();
        public T[] GetComponents<T>() => owner.GetComponents<T>();
    }

    public class Behaviour : Component
    {
        [SerializeField] bool isEnabled = true;

        public bool enabled
        {
            get => isEnabled;
            set
            {
                if (isEnabled == value) return;
                isEnabled = value;
                if (this is MonoBehaviour b) EngineHost.Refresh(b);
            }
        }
    }

    public class MonoBehaviour : Behaviour
    {
        // awoken: Awake ran; enabledSent: OnEnable ran and OnDisable has not (the behaviour is live);
        // deferred: made while a scene is being built, woken when the build is over.
        internal bool awoken, started, enabledSent, deferred;

        public Coroutine StartCoroutine(IEnumerator routine) => EngineHost.StartCoroutine(this, routine);

        public void StopCoroutine(Coroutine routine)
        {
            if (routine != null) routine.done = true;
        }

        public void StopCoroutine(IEnumerator routine) => EngineHost.StopCoroutines(this, routine);

        public void StopAllCoroutines() => EngineHost.StopCoroutines(this);
    }

    public sealed class Coroutine
    {
        internal MonoBehaviour owner;
        internal IEnumerator routine;
        internal bool done;
        internal int resumeFrame;
        internal double resumeTime;
    }

    public sealed class WaitForSeconds
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public class Transform : Component
    {
        [SerializeField] Vector3 localPos, localScl = new Vector3(1, 1, 1), localEuler;
        internal Transform parentTransform;
        internal readonly List<Transform> children = new List<Transform>();

        public Transform parent { get => parentTransform; set => SetParent(value); }
        public Vector3 localPosition { get => localPos; set => localPos = value; }
        public Vector3 localScale { get => localScl; set => localScl = value; }
        public Vector3 localEulerAngles { get => localEuler; set => localEuler = value; }
        public int childCount => children.Count;

        public Vector3 position
        {
            get => parentTransform == null ? localPos : parentTransform.TransformPoint(localPos);
            set => localPos = parentTransform == null ? value : parentTransform.InverseTransformPoint(value);
        }

        internal Vector3 lossyScale => parentTransform == null ? localScl : Scale(parentTransform.lossyScale, localScl, false);

        internal Transform Root => parentTransform == null ? this : parentTransform.Root;

        /// <summary>
        /// Only position offset and per-axis scale are applied here, and localEulerAngles is
        /// ignored, so in this stub a rotated parent moves and scales points but never turns them,
        /// unlike Unity, whose TransformPoint and InverseTransformPoint also apply rotation.
        /// </summary>
        public Vector3 TransformPoint(Vector3 p)
        {
            var q = new Vector3(localPos.x + localScl.x * p.x, localPos.y + localScl.y * p.y, localPos.z + localScl.z * p.z);
            return parentTransform == null ? q : parentTransform.TransformPoint(q);
        }

        public Vector3 InverseTransformPoint(Vector3 p)
        {
            var q = parentTransform == null ? p : parentTransform.InverseTransformPoint(p);
            return Scale(new Vector3(q.x - localPos.x, q.y - localPos.y, q.z - localPos.z), localScl, true);
        }

        // Component-wise product, or quotient where a zero divisor gives 0.
        static Vector3 Scale(Vector3 a, Vector3 b, bool divide)
        {
            float Op(float x, float y) => !divide ? x * y : y == 0 ? 0 : x / y;
            return new Vector3(Op(a.x, b.x), Op(a.y, b.y), Op(a.z, b.z));
        }

        /// <summary>
        /// An index past the last child adds blank children up to that index and returns one, where
        /// Unity throws for an out-of-range child index.
        /// </summary>
        public Transform GetChild(int index)
        {
            // Blank children stand in for what the scene would have held.
            while (children.Count <= index) new GameObject("child" + children.Count).transform.Reparent(this, false);
            return children[index];
        }

        /// <summary>Keeps the world position and scale, as Unity's SetParent does.</summary>
        public void SetParent(Transform parent) => Reparent(parent, true);

        internal void Reparent(Transform newParent, bool keepWorld)
        {
            Vector3 worldPos = position, worldScale = lossyScale;
            parentTransform?.children.RemoveAll(c => ReferenceEquals(c, this));
            parentTransform = newParent;
            newParent?.children.Add(this);
            if (keepWorld)
            {
                localScl = newParent == null ? worldScale : Scale(worldScale, newParent.lossyScale, true);
                position = worldPos;
            }
            EngineHost.RefreshTree(gameObject);
        }

        public void SetSiblingIndex(int index)
        {
            if (parentTransform == null) return;
            var list = parentTransform.children;
            list.RemoveAll(c => ReferenceEquals(c, this));
            list.Insert(System.Math.Clamp(index, 0, list.Count), this);
        }
    }

    public class RectTransform : Transform
    {
        public Vector2 sizeDelta;
    }
}
