// The stand-in's counterpart of the Unity editor's scene and prefab files: what a scene or prefab
// holds beyond its objects. Fill gives a serialized field left unset what Unity's serializer and the
// editor would: a blank child carrying the component, a reference to an ancestor carrying it, a
// blank Sprite, Texture2D or AudioClip, empty strings, lists and arrays, and new serializable objects.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class SceneKit
    {
        /// <summary>Makes a prefab: an asset that is not in any scene and gets no messages; the build
        /// callback adds its components, children and values, then its unset fields are filled.</summary>
        public static GameObject Prefab(string name, Action<GameObject> build)
        {
            bool was = SceneRegistry.BuildingAsset;
            SceneRegistry.BuildingAsset = true;
            try
            {
                using (Engine.Suspend())
                {
                    var go = new GameObject(name);
                    go.isAsset = true;
                    build(go);
                    Fill(go);
                    return go;
                }
            }
            finally
            {
                SceneRegistry.BuildingAsset = was;
            }
        }

        /// <summary>A new child object carrying the given components, placed at its parent's centre.</summary>
        public static GameObject Child(GameObject parent, string name, params Type[] components)
        {
            var go = new GameObject(name);
            go.transform.SetParent(parent.transform, false);
            foreach (Type t in components) go.AddComponent(t);
            return go;
        }

        /// <summary>Sets a field (any visibility, declared anywhere in the type's hierarchy), as a
        /// scene file holds the values of serialized fields.</summary>
        public static T Set<T>(this T target, string field, object value)
        {
            FieldInfo f = FindField(target.GetType(), field) ?? throw new MissingFieldException(target.GetType().Name, field);
            f.SetValue(target, value);
            return target;
        }

        /// <summary>Reads a field (any visibility), as the editor shows what a scene object holds.</summary>
        public static object Get(this object target, string field)
        {
            FieldInfo f = FindField(target.GetType(), field) ?? throw new MissingFieldException(target.GetType().Name, field);
            return f.GetValue(target);
        }

        static FieldInfo FindField(Type type, string name)
        {
            for (Type t = type; t != null; t = t.BaseType)
            {
                FieldInfo f = t.GetField(name, BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly);
                if (f != null) return f;
            }
            return null;
        }

        /// <summary>Fills the unset serialized fields of every component in the tree.</summary>
        public static void Fill(GameObject root)
        {
            foreach (Component c in root.components.ToArray())
                if (!(c is Transform) && !Fields.IsEngineType(c.GetType())) FillObject(c, root, 0);
            foreach (Transform child in root.transform) Fill(child.gameObject);
        }

        static void FillObject(object target, GameObject owner, int depth)
        {
            if (depth > 7) return;
            foreach (FieldInfo f in Fields.All(target.GetType()))
            {
                if (!Fields.IsSerialized(f) || Fields.IsEngineType(f.DeclaringType)) continue;
                object value = f.GetValue(target);
                object filled = FillValue(f.FieldType, value, f.Name, owner, depth);
                if (!ReferenceEquals(filled, value)) f.SetValue(target, filled);
            }
        }

        static object FillValue(Type type, object value, string name, GameObject owner, int depth)
        {
            if (type.IsArray)
            {
                Type element = type.GetElementType();
                var array = (Array)value ?? Array.CreateInstance(element, 0);
                for (int i = 0; i < array.Length; i++)
                {
                    object item = array.GetValue(i);
                    object filled = FillValue(element, item, name + "_" + i, owner, depth);
                    if (!ReferenceEquals(item, filled)) array.SetValue(filled, i);
                }
                return array;
            }
            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
            {
                Type element = type.GetGenericArguments()[0];
                var list = (IList)value ?? (IList)Activator.CreateInstance(type);
                for (int i = 0; i < list.Count; i++)
                {
                    object item = list[i];
                    object filled = FillValue(element, item, name + "_" + i, owner, depth);
                    if (!ReferenceEquals(item, filled)) list[i] = filled;
                }
                return list;
            }
            if (type == typeof(string)) return value ?? string.Empty;
            if (typeof(Object).IsAssignableFrom(type))
            {
                if (!ReferenceEquals(value, null)) return value;
                return Blank(type, name, owner);
            }
            if (value == null && type.IsClass && type.IsSerializable && !type.IsAbstract && type.GetConstructor(Type.EmptyTypes) != null
                && !typeof(Delegate).IsAssignableFrom(type))
            {
                value = Activator.CreateInstance(type);
            }
            if (value != null && !type.IsValueType && type.IsSerializable && !Fields.IsEngineType(type) && type != typeof(object))
                FillObject(value, owner, depth + 1);
            return value;
        }

        static Object Blank(Type type, string name, GameObject owner)
        {
            if (type == typeof(GameObject))
            {
                return Child(owner, name);
            }
            if (typeof(Component).IsAssignableFrom(type))
            {
                if (type.IsAbstract) return null;
                if (!typeof(Transform).IsAssignableFrom(type))
                {
                    for (Transform t = owner.transform.parent; t != null; t = t.parent)
                    {
                        Component found = t.gameObject.GetComponent(type);
                        if (found != null) return found;
                    }
                }
                GameObject child = Child(owner, name);
                Component c = typeof(Transform).IsAssignableFrom(type) ? child.transform : child.AddComponent(type);
                Fill(child);
                return c;
            }
            if (type == typeof(Sprite) || type == typeof(Texture2D) || type == typeof(AudioClip))
            {
                return Placeholder(type, name);
            }
            return null;
        }

        /// <summary>A blank asset of the given type and name (missing art and sound).</summary>
        public static Object Placeholder(Type type, string name)
        {
            var o = (Object)Activator.CreateInstance(type, true);
            o.name = name;
            return o;
        }
    }
}
