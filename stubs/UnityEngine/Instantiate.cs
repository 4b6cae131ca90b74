// Stand-in for Unity's Instantiate: clones a whole hierarchy with its components, copying the
// fields Unity serializes (public or [SerializeField]) and pointing every reference to an object
// inside the original (in fields, arrays and lists) at its clone. Button listeners are copied too,
// their targets remapped the same way (a lambda's closure is copied with its captured values remapped).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using UnityEngine.Events;

namespace UnityEngine
{
    public static partial class EngineHost
    {
        internal static T Clone<T>(T original, Vector3 position, Transform parent) where T : Object
        {
            // Only a GameObject or a component can be cloned here; Unity's Instantiate also copies
            // other objects, such as a ScriptableObject.
            var source = original as GameObject ?? (original as Component)?.gameObject
                ?? throw new ArgumentException("Instantiate takes a GameObject or a component");
            var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            var made = new List<(Component from, Component to)>();
            var copy = CloneTree(source, map, made);
            foreach (var (from, to) in made) CopySerialized(from, to, map, 0);
            copy.name = source.name + "(Clone)";
            if (parent != null) copy.transform.Reparent(parent, false);
            copy.transform.position = position;
            var woken = made.Select(m => m.to).OfType<MonoBehaviour>().ToList();
            foreach (var b in woken) Register(b);
            foreach (var b in woken) Refresh(b);
            return (T)map[original];
        }

        static GameObject CloneTree(GameObject source, Dictionary<object, object> map, List<(Component, Component)> made)
        {
            var go = new GameObject(source.name) { tag = source.tag, activeSelf = source.activeSelf };
            map[source] = go;
            foreach (var c in source.components)
            {
                var to = c is Transform ? go.transform : (Component)Activator.CreateInstance(c.GetType(), true);
                if (!(c is Transform))
                {
                    to.owner = go;
                    go.components.Add(to);
                    if (to is MonoBehaviour b) b.deferred = true;   // woken once the whole copy is made
                }
                map[c] = to;
                made.Add((c, to));
            }
            foreach (var child in source.transform.children.ToArray())
                CloneTree(child.gameObject, map, made).transform.Reparent(go.transform, false);
            return go;
        }

        static void CopySerialized(object from, object to, Dictionary<object, object> map, int depth)
        {
            for (var t = from.GetType(); t != typeof(Object) && t != typeof(object); t = t.BaseType)
                foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (!f.IsInitOnly && !f.IsDefined(typeof(NonSerializedAttribute), false) && (f.IsPublic || f.IsDefined(typeof(SerializeField), false)) && IsSerializable(f.FieldType))
                        f.SetValue(to, CopyValue(f.GetValue(from), map, depth));
        }

        static bool IsSerializable(Type t)
        {
            // Arrays or lists whose items are themselves arrays or lists pass this check here;
            // Unity does not serialize such nested collections.
            if (t.IsArray) return t.GetArrayRank() == 1 && IsSerializable(t.GetElementType());
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return IsSerializable(t.GetGenericArguments()[0]);
            return t.IsValueType || t == typeof(string) || typeof(Object).IsAssignableFrom(t) || typeof(UnityEvent).IsAssignableFrom(t)
                || (t.IsClass && !t.IsAbstract && !typeof(Delegate).IsAssignableFrom(t) && t.IsDefined(typeof(SerializableAttribute), false));
        }

        static object CopyValue(object value, Dictionary<object, object> map, int depth)
        {
            switch (value)
            {
                // A null value stays null here; Unity's serializer has no null for a field of a
                // plain [Serializable] class, so in Unity the clone gets a new instance instead.
                case null: return null;
                case Object o: return map.TryGetValue(o, out var clone) ? clone : o;
                case string _: return value;
                case UnityEvent e:
                    var copy = (UnityEvent)Activator.CreateInstance(e.GetType(), true);
                    // Every listener is carried over and remapped here; Unity's Instantiate keeps
                    // only the persistent listeners set in the Inspector and drops those added
                    // with AddListener.
                    copy.listeners = e.listeners.Select(l => RemapListener(l, map)).ToList();
                    return copy;
                case IList list when value.GetType().IsArray || value.GetType().IsGenericType:
                    var items = list.Cast<object>().Select(x => CopyValue(x, map, depth)).ToList();
                    return NewList(value.GetType(), items);
            }
            var type = value.GetType();
            if (type.IsValueType) return value;
            if (depth >= 7) return null;   // Unity's serialization depth limit
            var obj = type.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null
                ? Activator.CreateInstance(type, true) : RuntimeHelpers.GetUninitializedObject(type);
            CopySerialized(value, obj, map, depth + 1);
            return obj;
        }

        static IList NewList(Type type, List<object> items)
        {
            var list = type.IsArray ? Array.CreateInstance(type.GetElementType(), items.Count) : (IList)Activator.CreateInstance(type);
            for (int i = 0; i < items.Count; i++)
                if (type.IsArray) list[i] = items[i];
                else list.Add(items[i]);
            return list;
        }

        static UnityAction RemapListener(UnityAction action, Dictionary<object, object> map)
        {
            var parts = action.GetInvocationList();
            if (parts.Length > 1) return (UnityAction)Delegate.Combine(parts.Select(p => (Delegate)RemapListener((UnityAction)p, map)).ToArray());
            var target = Remap(action.Target, map);
            return ReferenceEquals(target, action.Target) ? action : (UnityAction)Delegate.CreateDelegate(typeof(UnityAction), target, action.Method);
        }

        /// <summary>
        /// A value captured by a listener: an object of the original becomes its clone; a compiler-made
        /// closure is copied with its fields remapped; an array or list is copied if an item changes.
        /// </summary>
        static object Remap(object value, Dictionary<object, object> map)
        {
            if (value == null || value is string || value is Object && !map.ContainsKey(value)) return value;
            if (map.TryGetValue(value, out var done)) return done;
            var type = value.GetType();
            if (value is IList list && (type.IsArray || type.IsGenericType))
            {
                var items = list.Cast<object>().ToList();
                var remapped = items.Select(x => Remap(x, map)).ToList();
                return items.SequenceEqual(remapped, ReferenceEqualityComparer.Instance) ? value : NewList(type, remapped);
            }
            if (!type.IsDefined(typeof(CompilerGeneratedAttribute), false) || !type.Name.Contains("DisplayClass")) return value;
            var copy = RuntimeHelpers.GetUninitializedObject(type);
            map[value] = copy;
            foreach (var f in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
                f.SetValue(copy, Remap(f.GetValue(value), map));
            return copy;
        }
    }
}
