// Stand-in for UnityEngine.Object, GameObject and ScriptableObject: named objects that compare
// equal to null once destroyed, game objects with a tag, an active flag, a transform and components.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Object
    {
        static int lastId;
        internal readonly int instanceId = ++lastId;
        internal bool destroyed;
        string objectName = "";

        public virtual string name { get => objectName; set => objectName = value; }

        static bool IsNull(Object o) => (object)o == null || o.destroyed;

        public static bool operator ==(Object a, Object b)
        {
            if (IsNull(a) || IsNull(b)) return IsNull(a) && IsNull(b);
            return ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b) => !(a == b);
        public static implicit operator bool(Object o) => !IsNull(o);
        public override bool Equals(object other) => (other == null || other is Object) && this == (Object)other;
        public override int GetHashCode() => instanceId;

        /// <summary>
        /// This stub passes position and parent but drops rotation in both overloads, unlike Unity,
        /// which applies the given rotation to the clone.
        /// </summary>
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
            => EngineHost.Clone(original, position, null);

        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation, Transform parent) where T : Object
            => EngineHost.Clone(original, position, parent);

        public static void Destroy(Object obj) => EngineHost.DestroyAfter(obj, 0);
        public static void Destroy(Object obj, float t) => EngineHost.DestroyAfter(obj, t);

        public static void DontDestroyOnLoad(Object target)
        {
            var go = target as GameObject ?? (target as Component)?.gameObject;
            if (go != null) go.transform.Root.gameObject.keepOnLoad = true;
        }

        public static Object FindObjectOfType(Type type) => FindObjectsOfType(type).FirstOrDefault();

        public static Object[] FindObjectsOfType(Type type)
        {
            return EngineHost.LiveObjects().Where(go => go.activeInHierarchy)
                .SelectMany(go => go.components).Where(c => type.IsInstanceOfType(c)).ToArray<Object>();
        }
    }

    public sealed class GameObject : Object
    {
        // Display-only components that GetComponent makes blank when the scene would have held one.
        static HashSet<Type> placeholders = new HashSet<Type> {
            typeof(UI.Text), typeof(UI.Image), typeof(UI.Button), typeof(Canvas), typeof(RectTransform), typeof(UI.ScrollRect),
            typeof(SpriteRenderer), typeof(MeshRenderer), typeof(Animator), typeof(Spine.Unity.SkeletonAnimation) };

        internal readonly List<Component> components = new List<Component>();
        internal bool activeSelf = true, prefabRoot, keepOnLoad;
        public string tag = "Untagged";

        public GameObject() : this("New Game Object") { }

        public GameObject(string name)
        {
            this.name = name;
            // Every object here starts with a RectTransform, where Unity gives an object made this
            // way a plain Transform.
            var t = new RectTransform { owner = this };
            components.Add(t);
            EngineHost.objects.Add(this);
        }

        public Transform transform => (Transform)components[0];

        public bool activeInHierarchy
        {
            get { var p = transform.parentTransform; return activeSelf && (p == null || p.gameObject.activeInHierarchy); }
        }

        public void SetActive(bool value)
        {
            if (activeSelf == value) return;
            activeSelf = value;
            EngineHost.RefreshTree(this);
        }

        public T GetComponent<T>()
        {
            foreach (var c in components) if (c is T found) return found;
            // For the listed display types, a missing component is added and returned in this
            // stub; Unity's GetComponent returns null instead.
            return placeholders.Contains(typeof(T)) ? (T)(object)AddComponent(typeof(T)) : default;
        }

        public T[] GetComponents<T>()
        {
            var found = components.OfType<T>().ToArray();
            return found.Length == 0 && placeholders.Contains(typeof(T)) ? new[] { GetComponent<T>() } : found;
        }

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

        internal Component AddComponent(Type type)
        {
            var c = (Component)Activator.CreateInstance(type, true);
            c.owner = this;
            components.Add(c);
            if (c is MonoBehaviour b)
            {
                EngineHost.Register(b);
                EngineHost.Refresh(b);
            }
            return c;
        }

        public static GameObject[] FindGameObjectsWithTag(string tag)
        {
            return EngineHost.LiveObjects().Where(go => go.tag == tag && go.activeInHierarchy).ToArray();
        }
    }

    public class ScriptableObject : Object
    {
        public static T CreateInstance<T>() where T : ScriptableObject => (T)Activator.CreateInstance(typeof(T), true);
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class SerializeField : Attribute { }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class HideInInspector : Attribute { }

    [AttributeUsage(AttributeTargets.Field, AllowMultiple = true)]
    public sealed class HeaderAttribute : Attribute
    {
        public readonly string header;
        public HeaderAttribute(string header) { this.header = header; }
    }
}
