// Stand-in for the Unity engine: Object (null-on-destroy, Instantiate, Destroy, Find), ScriptableObject, attributes.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        string _name = "";
        internal bool destroyed;

        public virtual string name { get { return _name; } set { _name = value; } }

        public override string ToString() { return name + " (" + GetType().FullName + ")"; }
        public override bool Equals(object other) { return this == other as Object && (other is Object || other == null); }
        public override int GetHashCode() { return base.GetHashCode(); }

        static bool IsNull(Object o) { return ReferenceEquals(o, null) || o.destroyed; }
        public static bool operator ==(Object a, Object b)
        {
            bool an = IsNull(a), bn = IsNull(b);
            if (an || bn) return an && bn;
            return ReferenceEquals(a, b);
        }
        public static bool operator !=(Object a, Object b) { return !(a == b); }
        public static implicit operator bool(Object o) { return !IsNull(o); }

        internal Object CloneShallow() { var o = (Object)MemberwiseClone(); o.destroyed = false; return o; }

        // ---- Instantiate: deep-clones a GameObject hierarchy; fields pointing into the original are re-pointed.
        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
        {
            if (IsNull(original)) throw new ArgumentException("The Object you want to instantiate is null.");
            GameObject root = original as GameObject;
            if (root == null && original is Component) root = ((Component)original).gameObject;
            if (root == null)
            {
                // A non-GameObject original is copied with MemberwiseClone, so reference-type
                // fields such as lists stay shared with the original, whereas Unity's Instantiate
                // copies serialized fields.
                var copy = original.CloneShallow();
                copy.name = original.name + "(Clone)";
                return copy;
            }
            var map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
            var gos = new List<GameObject>();
            root.CollectSubtree(gos);
            var clones = new List<GameObject>();
            foreach (var go in gos)
            {
                var ng = (GameObject)go.CloneShallow();
                ng.components = new List<Component>();
                ng.isAsset = false; ng.dontDestroy = false;
                map[go] = ng;
                clones.Add(ng);
                foreach (var c in go.components)
                {
                    var nc = (Component)c.CloneShallow();
                    nc.gameObject = ng; nc.awoken = false;
                    if (nc is Behaviour) { ((Behaviour)nc).live = false; }
                    if (nc is MonoBehaviour) ((MonoBehaviour)nc).started = false;
                    ng.components.Add(nc);
                    map[c] = nc;
                }
                ng.transform = (Transform)map[go.transform];
            }
            foreach (var go in gos)
            {
                var t = go.transform; var nt = (Transform)map[t];
                nt.children = t.children.Select(ch => (Transform)map[ch]).ToList();
                nt.parentT = go == root ? null : (Transform)map[t.parentT];
            }
            var rootClone = (GameObject)map[root];
            rootClone.transform.localPosition = position;
            rootClone.transform.rotation = rotation;
            rootClone.name = root.name + "(Clone)";
            foreach (var kv in map)
                if (kv.Value is Component) Repoint(kv.Value, map);
            foreach (var ng in clones) Engine.Register(ng);
            foreach (var ng in clones)
                foreach (var c in ng.components.ToArray()) Engine.Wake(c);
            return map[original];
        }

        static readonly Dictionary<Type, FieldInfo[]> fieldCache = new Dictionary<Type, FieldInfo[]>();
        static FieldInfo[] UserFields(Type t)
        {
            FieldInfo[] r;
            if (fieldCache.TryGetValue(t, out r)) return r;
            var list = new List<FieldInfo>();
            for (var x = t; x != null && x != typeof(MonoBehaviour) && x != typeof(Behaviour) && x != typeof(Component) && x != typeof(Transform) && x != typeof(Object); x = x.BaseType)
                list.AddRange(x.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly));
            return fieldCache[t] = list.ToArray();
        }

        static object Map(object v, Dictionary<Object, Object> map)
        {
            Object o = v as Object, m;
            if (o != null) return map.TryGetValue(o, out m) ? m : v;
            if (v is Array)
            {
                var a = (Array)((Array)v).Clone();
                if (typeof(Object).IsAssignableFrom(a.GetType().GetElementType()))
                    for (int i = 0; i < a.Length; i++) a.SetValue(Map(a.GetValue(i), map), i);
                return a;
            }
            if (v is IList && v.GetType().IsGenericType && v.GetType().GetGenericTypeDefinition() == typeof(List<>))
            {
                var src = (IList)v;
                var l = (IList)Activator.CreateInstance(v.GetType());
                foreach (var e in src) l.Add(Map(e, map));
                return l;
            }
            return v;
        }

        static void Repoint(Object clone, Dictionary<Object, Object> map)
        {
            foreach (var f in UserFields(clone.GetType()))
            {
                if (f.IsInitOnly || f.FieldType.IsPrimitive || f.FieldType == typeof(string)) continue;
                var v = f.GetValue(clone);
                if (v == null) continue;
                var nv = Map(v, map);
                if (!ReferenceEquals(nv, v)) f.SetValue(clone, nv);
            }
        }

        // ---- Destroy
        public static void Destroy(Object obj) { Destroy(obj, 0f); }
        public static void Destroy(Object obj, float t) { if (!IsNull(obj)) Engine.ScheduleDestroy(obj, t); }
        public static void DestroyImmediate(Object obj) { if (!IsNull(obj)) Engine.DestroyNow(obj); }
        public static void DontDestroyOnLoad(Object target)
        {
            var go = target as GameObject ?? (target is Component ? ((Component)target).gameObject : null);
            if (go == null) return;
            while (go.transform.parentT != null) go = go.transform.parentT.gameObject;
            // The flag goes on the topmost ancestor of whatever object is passed, whereas Unity
            // applies DontDestroyOnLoad only to root GameObjects and only warns for a child.
            go.dontDestroy = true;
        }

        // ---- Find (active objects of the scene only)
        public static Object FindObjectOfType(Type type)
        {
            var all = FindObjectsOfType(type);
            return all.Length > 0 ? all[0] : null;
        }
        public static Object[] FindObjectsOfType(Type type)
        {
            var found = new List<Object>();
            foreach (var go in Engine.SceneObjects())
            {
                if (!go.activeInHierarchy) continue;
                if (type.IsInstanceOfType(go)) found.Add(go);
                foreach (var c in go.components) if (!c.destroyed && type.IsInstanceOfType(c)) found.Add(c);
            }
            var arr = Array.CreateInstance(type, found.Count);
            for (int i = 0; i < found.Count; i++) arr.SetValue(found[i], i);
            return (Object[])arr;
        }
        public static T[] FindObjectsOfType<T>() where T : Object { return (T[])FindObjectsOfType(typeof(T)); }
        public static T FindObjectOfType<T>() where T : Object { return (T)FindObjectOfType(typeof(T)); }
    }

    public class ScriptableObject : Object { }

    [AttributeUsage(AttributeTargets.Field)] public sealed class HideInInspector : Attribute { }
}
