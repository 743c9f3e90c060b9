// Stand-in for Unity's serializer as Instantiate and the inspector use it: which fields are serialized,
// how a clone copies them (deep for [Serializable] classes, lists and arrays; references into the
// cloned hierarchy pointed at the clones), and the defaults Unity gives to null serialized fields.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    internal static class Cloner
    {
        static readonly Dictionary<Type, FieldInfo[]> fieldCache = new Dictionary<Type, FieldInfo[]>();

        /// <summary>Public or [SerializeField] instance fields of a serializable type, base classes included.</summary>
        internal static FieldInfo[] SerializedFields(Type t)
        {
            if (fieldCache.TryGetValue(t, out var cached)) return cached;
            var list = new List<FieldInfo>();
            for (var b = t; b != null && b != typeof(object); b = b.BaseType)
                foreach (var f in b.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if ((f.IsPublic || f.IsDefined(typeof(SerializeField))) && !f.IsInitOnly && !f.IsNotSerialized && IsSerializable(f.FieldType))
                        list.Add(f);
            return fieldCache[t] = list.ToArray();
        }

        static bool IsSerializable(Type t, bool inList = false)
        {
            if (t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t)) return true;
            if (t.IsArray) return !inList && IsSerializable(t.GetElementType(), true);
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return !inList && IsSerializable(t.GetGenericArguments()[0], true);
            if (t.IsValueType) return t.Namespace == "UnityEngine" || t.IsDefined(typeof(SerializableAttribute));
            return IsSerializableClass(t);
        }
        static bool IsSerializableClass(Type t) =>
            t.IsClass && !t.IsAbstract && !t.IsGenericTypeDefinition && t.IsDefined(typeof(SerializableAttribute), false) && !typeof(Object).IsAssignableFrom(t)
            && !typeof(Delegate).IsAssignableFrom(t) && !(t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>));

        static object NewInstance(Type t) =>
            t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null
                ? Activator.CreateInstance(t, true) : RuntimeHelpers.GetUninitializedObject(t);

        /// <summary>Unity never leaves a serialized string, list, array or [Serializable] class null.</summary>
        internal static void FillDefaults(object obj, int depth = 0)
        {
            if (obj == null || depth > 7) return;
            foreach (var f in SerializedFields(obj.GetType()))
            {
                var v = f.GetValue(obj);
                var t = f.FieldType;
                if (v == null)
                {
                    if (t == typeof(string)) v = "";
                    else if (t.IsArray) v = Array.CreateInstance(t.GetElementType(), 0);
                    else if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) v = Activator.CreateInstance(t);
                    else if (IsSerializableClass(t) && depth < 7) v = NewInstance(t);
                    else continue;
                    f.SetValue(obj, v);
                }
                if (IsSerializableClass(t)) FillDefaults(v, depth + 1);
                else if (v is IList l && !(v is Array && t.GetElementType().IsValueType))
                    foreach (var e in l) if (e != null && IsSerializableClass(e.GetType())) FillDefaults(e, depth + 1);
            }
        }

        internal static void CopyFields(object from, object to, Dictionary<Object, Object> map, int depth)
        {
            foreach (var f in SerializedFields(from.GetType()))
                f.SetValue(to, CopyValue(f.GetValue(from), map, depth));
        }

        static object CopyValue(object v, Dictionary<Object, Object> map, int depth)
        {
            switch (v)
            {
                case null: return null;
                case Object o: return map != null && map.TryGetValue(o, out var mapped) ? mapped : o;
                case string _: return v;
                case Array a:
                    var arr = Array.CreateInstance(a.GetType().GetElementType(), a.Length);
                    for (int i = 0; i < a.Length; i++) arr.SetValue(CopyValue(a.GetValue(i), map, depth + 1), i);
                    return arr;
                case IList l when v.GetType().IsGenericType && v.GetType().GetGenericTypeDefinition() == typeof(List<>):
                    var list = (IList)Activator.CreateInstance(v.GetType());
                    foreach (var e in l) list.Add(CopyValue(e, map, depth + 1));
                    return list;
            }
            var t = v.GetType();
            if (t.IsValueType || depth > 10 || !IsSerializableClass(t)) return v;
            var copy = NewInstance(t);
            CopyFields(v, copy, map, depth + 1);
            return copy;
        }

        internal static Object Clone(Object original, Action<Transform> place)
        {
            if (original is ScriptableObject so)
            {
                var c = (ScriptableObject)Activator.CreateInstance(so.GetType());
                CopyFields(so, c, null, 0);
                FillDefaults(c);
                c.name = so.name + "(Clone)";
                return c;
            }
            // Anything other than a ScriptableObject, GameObject or Component throws
            // NotSupportedException in this stub, while Unity's Instantiate also copies other
            // objects such as a Material or Mesh.
            var srcGo = original as GameObject ?? (original as Component)?.gameObject
                ?? throw new NotSupportedException("Instantiate of " + original.GetType().Name);
            var map = new Dictionary<Object, Object>();
            var rootClone = CloneTree(srcGo.transform, null, map);
            rootClone.name = srcGo.name + "(Clone)";
            foreach (var pair in map.ToList())
                if (pair.Key is Component src) CopyFields(src, pair.Value, map, 0);
            foreach (var pair in map)
                if (pair.Value is Component c) FillDefaults(c);
            bool loading = EngineLoop.loadingScene;
            EngineLoop.loadingScene = true; // no lifecycle until the whole copy is placed
            EngineLoop.AddRoot(rootClone);
            (place ?? (t => { t.position = srcGo.transform.position; t.rotation = srcGo.transform.rotation; }))(rootClone.transform);
            EngineLoop.loadingScene = loading;
            foreach (var pair in map)
                if (pair.Value is MonoBehaviour mb) EngineLoop.Register(mb);
            return map[original];
        }

        static GameObject CloneTree(Transform src, Transform parent, Dictionary<Object, Object> map)
        {
            var go = new GameObject(EngineLoop.sceneId);
            go.name = src.gameObject.name;
            go.tag = src.gameObject.tag;
            go.layer = src.gameObject.layer;
            go.activeSelfFlag = src.gameObject.activeSelfFlag;
            map[src.gameObject] = go;
            foreach (var comp in src.gameObject.components)
            {
                var c = (Component)Activator.CreateInstance(comp.GetType());
                c.go = go;
                go.components.Add(c);
                map[comp] = c;
                if (c is Behaviour b) b.enabled = ((Behaviour)comp).enabled;
            }
            if (parent != null) { go.transform.SetParentRaw(parent); }
            foreach (var child in src.children.ToList()) CloneTree(child, go.transform, map);
            return go;
        }
    }
}
