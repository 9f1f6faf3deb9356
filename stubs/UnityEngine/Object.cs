// Stand-in for Unity's UnityEngine.Object: names, destruction (== null afterwards), Instantiate with
// references inside the cloned tree pointed at the clones, DontDestroyOnLoad and the Find calls.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public class Object
    {
        static int nextId;
        readonly int instanceId = ++nextId;
        internal bool destroyed;

        string nameField = string.Empty;

        public string name
        {
            get => this is Component c && c.gameObjectField != null ? c.gameObjectField.name : nameField;
            set
            {
                if (this is Component c && c.gameObjectField != null) c.gameObjectField.name = value;
                else nameField = value;
            }
        }

        /// <summary>
        /// Unity's ToString puts the namespace-qualified type name in the parentheses, as in
        /// "Player (UnityEngine.GameObject)". This stub uses the bare type name, so the same object
        /// prints as "Player (GameObject)".
        /// </summary>
        public override string ToString() => name + " (" + GetType().Name + ")";

        static bool IsNull(Object o) => ReferenceEquals(o, null) || o.destroyed;

        public static bool operator ==(Object a, Object b)
        {
            bool an = IsNull(a), bn = IsNull(b);
            if (an || bn) return an && bn;
            return ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b) => !(a == b);

        public static implicit operator bool(Object o) => !IsNull(o);

        public override bool Equals(object other) => other is Object o ? this == o : other == null && destroyed;

        public override int GetHashCode() => instanceId;

        public static void Destroy(Object obj)
        {
            if (!IsNull(obj)) Engine.DestroyAtEndOfFrame(obj);
        }

        public static void DestroyImmediate(Object obj)
        {
            if (!IsNull(obj)) Engine.DestroyNow(obj);
        }

        public static void DontDestroyOnLoad(Object target)
        {
            GameObject go = target as GameObject ?? (target as Component)?.gameObject;
            // Unity's DontDestroyOnLoad acts only on root objects and on components of root
            // objects, and for anything below a root it warns and does nothing. This stub instead
            // moves the target's root, with its whole tree, into the DontDestroyOnLoad scene,
            // however deep the target sits.
            if (go != null) go.transform.root.gameObject.scene = SceneRegistry.DontDestroyOnLoad;
        }

        public static T FindObjectOfType<T>() where T : Object => FindObjectsOfType<T>().FirstOrDefault();

        public static T[] FindObjectsOfType<T>() where T : Object => FindObjectsOfType(typeof(T)).Cast<T>().ToArray();

        public static Object[] FindObjectsOfType(Type type)
        {
            var found = new List<Object>();
            foreach (GameObject go in Engine.LiveObjects())
            {
                if (!go.activeInHierarchy) continue;
                if (type.IsInstanceOfType(go)) found.Add(go);
                foreach (Component c in go.components)
                    if (type.IsInstanceOfType(c) && (!(c is Behaviour b) || b.enabled)) found.Add(c);
            }
            return found.ToArray();
        }

        public static T Instantiate<T>(T original) where T : Object => (T)Cloner.Clone(original, null, false);

        public static T Instantiate<T>(T original, Transform parent) where T : Object => Instantiate(original, parent, false);

        public static T Instantiate<T>(T original, Transform parent, bool worldPositionStays) where T : Object
            => (T)Cloner.Clone(original, parent, worldPositionStays);
    }

    /// <summary>Copies a GameObject tree as Unity's Instantiate does: serialized state only, references
    /// into the tree pointed at the copies.</summary>
    static class Cloner
    {
        public static Object Clone(Object original, Transform parent, bool worldStays)
        {
            if (original == null) throw new ArgumentException("The Object you want to instantiate is null.");
            if (original is ScriptableObject so)
            {
                var copy = (ScriptableObject)Activator.CreateInstance(so.GetType(), true);
                CopyFields(so, copy, new Dictionary<object, object>());
                copy.name = so.name + "(Clone)";
                return copy;
            }
            GameObject source = original as GameObject ?? ((Component)original).gameObject;
            var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            GameObject clone;
            using (Engine.Suspend())
            {
                clone = CloneTree(source, map);
                clone.name = source.name + "(Clone)";
                if (parent != null) clone.transform.SetParent(parent, worldStays);
                else clone.transform.SetParent(null, false);
                if (parent == null || worldStays)
                {
                    clone.transform.position = source.transform.position;
                }
                foreach (var pair in map.ToList())
                    if (pair.Key is Component sc && !(sc is Transform)) CopyFields(sc, (Component)pair.Value, map);
            }
            Engine.Activate(clone);
            return original is GameObject ? (Object)clone : (Object)map[original];
        }

        static GameObject CloneTree(GameObject source, Dictionary<object, object> map)
        {
            var go = new GameObject(source.name, false);
            go.activeSelfField = source.activeSelfField;
            go.tag = source.tag;
            go.layer = source.layer;
            map[source] = go;
            source.transform.CopyTo(go.transform);
            map[source.transform] = go.transform;
            foreach (Component c in source.components)
            {
                if (c is Transform) continue;
                var copy = go.AttachNew(c.GetType());
                map[c] = copy;
            }
            for (int i = 0; i < source.transform.childCount; i++)
            {
                GameObject child = CloneTree(source.transform.GetChild(i).gameObject, map);
                child.transform.AttachTo(go.transform);
            }
            return go;
        }

        internal static void CopyFields(object from, object to, Dictionary<object, object> map)
        {
            bool stub = Fields.IsEngineType(from.GetType());
            foreach (FieldInfo f in Fields.All(from.GetType()))
            {
                if (!stub && !Fields.IsSerialized(f)) continue;
                if (typeof(Delegate).IsAssignableFrom(f.FieldType)) continue;
                f.SetValue(to, CopyValue(f.GetValue(from), map, stub && !Fields.IsSerialized(f)));
            }
        }

        static object CopyValue(object value, Dictionary<object, object> map, bool shallow)
        {
            if (value == null) return null;
            Type t = value.GetType();
            if (t.IsPrimitive || t.IsEnum || value is string || value is decimal) return value;
            if (value is Object o) return map.TryGetValue(o, out var m) ? m : o;
            if (value is Delegate) return null;
            // Reusing an earlier copy keeps fields that share one plain object, or form a cycle,
            // sharing a single copy in the clone. Unity's serializer stores plain classes inline,
            // so after its Instantiate such fields hold separate objects.
            if (map.TryGetValue(value, out var done)) return done;
            if (value is Array array)
            {
                var copy = Array.CreateInstance(t.GetElementType(), array.Length);
                map[value] = copy;
                for (int i = 0; i < array.Length; i++) copy.SetValue(CopyValue(array.GetValue(i), map, shallow), i);
                return copy;
            }
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
            {
                var copy = (IList)Activator.CreateInstance(t);
                map[value] = copy;
                foreach (object item in (IList)value) copy.Add(CopyValue(item, map, shallow));
                return copy;
            }
            if (t.IsValueType) return value;
            if (shallow && !(t.Namespace ?? "").StartsWith("UnityEngine.Events")) return value;
            if (t.IsSerializable || (t.Namespace ?? "").StartsWith("UnityEngine.Events"))
            {
                object copy = System.Runtime.CompilerServices.RuntimeHelpers.GetUninitializedObject(t);
                map[value] = copy;
                foreach (FieldInfo f in Fields.All(t))
                    f.SetValue(copy, CopyValue(f.GetValue(value), map, false));
                return copy;
            }
            // A public or SerializeField field of a non-serializable class type counts as
            // serialized here, because IsSerialized ignores the field's type, and the clone gets
            // the very same reference. Unity does not serialize such a field at all.
            return value;
        }
    }

    /// <summary>Unity's serialization rules for fields.</summary>
    static class Fields
    {
        static readonly Dictionary<Type, FieldInfo[]> cache = new Dictionary<Type, FieldInfo[]>();

        public static FieldInfo[] All(Type type)
        {
            lock (cache)
            {
                if (cache.TryGetValue(type, out var found)) return found;
                var list = new List<FieldInfo>();
                for (Type t = type; t != null && t != typeof(object) && t != typeof(Object)
                    && t != typeof(Component) && t != typeof(Behaviour) && t != typeof(MonoBehaviour)
                    && t != typeof(ScriptableObject); t = t.BaseType)
                {
                    list.AddRange(t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                        .Where(f => !f.IsLiteral && (!f.IsInitOnly || IsEngineType(t))));
                }
                return cache[type] = list.ToArray();
            }
        }

        public static bool IsSerialized(FieldInfo f)
        {
            if (f.IsStatic || f.IsLiteral || f.IsInitOnly || f.IsNotSerialized) return false;
            if (typeof(Delegate).IsAssignableFrom(f.FieldType)) return false;
            return f.IsPublic || f.IsDefined(typeof(SerializeField), true);
        }

        public static bool IsEngineType(Type t)
        {
            string ns = t.Namespace ?? string.Empty;
            return ns == "UnityEngine" || ns.StartsWith("UnityEngine.") || ns.StartsWith("DG.") || ns == "Spine"
                || ns.StartsWith("Spine.") || ns.StartsWith("GoogleMobileAds") || ns.StartsWith("UnityStandardAssets");
        }
    }
}
