// Stand-in for the game engine's serializer as Instantiate uses it (UnityEngine): copies a whole
// object tree, its components' serialized fields, and points references inside the tree at the
// copies. Written from what the game's scripts need; not the engine's code.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.Events;

namespace UnityEngine
{
    internal static class Cloner
    {
        internal static IEnumerable<FieldInfo> SerializedFields(Type t)
        {
            for (; t != null && t != typeof(object); t = t.BaseType)
                foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if ((f.IsPublic || f.IsDefined(typeof(SerializeField))) && !f.IsNotSerialized && !f.IsInitOnly
                        && !typeof(Delegate).IsAssignableFrom(f.FieldType))
                        yield return f;
        }

        static bool IsSerializableClass(Type t) =>
            t.IsClass && !t.IsAbstract && t.IsSerializable && !typeof(Object).IsAssignableFrom(t) && t.Namespace?.StartsWith("System") != true
            && t.GetConstructor(Type.EmptyTypes) != null;

        /// <summary>As the engine's serializer does, null strings, arrays, lists and serializable class values start empty.</summary>
        internal static void FillEmpty(object obj, int depth = 0)
        {
            // Filling stops after six nested levels (depth 0 to 5), which is shallower than the
            // engine serializer's depth limit of ten.
            if (depth > 5) return;
            foreach (var f in SerializedFields(obj.GetType()))
            {
                if (f.GetValue(obj) != null) continue;
                var t = f.FieldType;
                object v = t == typeof(string) ? "" :
                    t.IsArray ? Array.CreateInstance(t.GetElementType(), 0) :
                    t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>) ? Activator.CreateInstance(t) :
                    IsSerializableClass(t) ? Activator.CreateInstance(t) : null;
                if (v == null) continue;
                if (IsSerializableClass(t)) FillEmpty(v, depth + 1);
                f.SetValue(obj, v);
            }
        }

        internal static T Clone<T>(T original, Transform parent, (Vector3 pos, Quaternion rot)? place) where T : Object
        {
            var rootOriginal = original as GameObject ?? (original as Component).gameObject;
            var map = new Dictionary<object, object>();
            var root = CloneTree(rootOriginal, map);
            foreach (var pair in map.Where(p => p.Key is Component).ToList())
                foreach (var f in SerializedFields(pair.Key.GetType()))
                    f.SetValue(pair.Value, Copy(f.GetValue(pair.Key), map));
            root.name = rootOriginal.name + "(Clone)";
            if (parent != null) root.transform.SetParent(parent, false);
            if (place != null) { root.transform.position = place.Value.pos; root.transform.rotation = place.Value.rot; }
            if (root.activeInHierarchy) Engine.Activate(root);
            return (T)map[original];
        }

        static GameObject CloneTree(GameObject go, Dictionary<object, object> map)
        {
            var copy = new GameObject(go.name, go.transform);
            copy.SetActiveQuiet(go.activeSelf);
            map[go] = copy;
            map[go.transform] = copy.transform;
            foreach (var c in go.components.Where(c => !(c is Transform) && c.Alive))
                map[c] = copy.AddCopy(c.GetType());
            foreach (var child in go.transform.children)
                CloneTree(child.gameObject, map).transform.SetParent(copy.transform, false);
            return copy;
        }

        internal static object Copy(object v, Dictionary<object, object> map)
        {
            switch (v)
            {
                case null: return null;
                case Object o: return map.TryGetValue(o, out var mapped) ? mapped : o;
                case string _: return v;
                case UnityEventBase e: return e.Copy(x => Copy(x, map));
                case Array a:
                    var arr = Array.CreateInstance(a.GetType().GetElementType(), a.Length);
                    for (int i = 0; i < a.Length; i++) arr.SetValue(Copy(a.GetValue(i), map), i);
                    return arr;
                case IList list when v.GetType().IsGenericType:
                    var newList = (IList)Activator.CreateInstance(v.GetType());
                    foreach (var item in list) newList.Add(Copy(item, map));
                    return newList;
            }
            if (!IsSerializableClass(v.GetType())) return v;
            var obj = Activator.CreateInstance(v.GetType());
            foreach (var f in SerializedFields(v.GetType())) f.SetValue(obj, Copy(f.GetValue(v), map));
            return obj;
        }
    }
}
