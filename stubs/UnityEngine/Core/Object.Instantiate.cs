// Stand-in for UnityEngine.Object.Instantiate: clones a GameObject with its components and children (a prefab),
// copying the fields the engine would serialize and pointing references inside the clone at the clone's own objects.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

#pragma warning disable SYSLIB0050 // IsNotSerialized / IsSerializable mirror the engine's serialization rules

namespace UnityEngine
{
    public partial class Object
    {
        public static Object Instantiate(Object original)
        {
            return CloneObject(original, null, false, false, Vector3.zero, Quaternion.identity);
        }

        public static Object Instantiate(Object original, Transform parent)
        {
            return CloneObject(original, parent, false, false, Vector3.zero, Quaternion.identity);
        }

        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
        {
            return CloneObject(original, null, true, true, position, rotation);
        }

        public static T Instantiate<T>(T original) where T : Object { return (T)Instantiate((Object)original); }
        public static T Instantiate<T>(T original, Transform parent) where T : Object { return (T)Instantiate((Object)original, parent); }
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
        {
            return (T)Instantiate((Object)original, position, rotation);
        }

        private static Object CloneObject(Object original, Transform parent, bool worldStays, bool setPose, Vector3 position, Quaternion rotation)
        {
            if (!IsAlive(original)) throw new ArgumentException("The Object you want to instantiate is null.");
            GameObject sourceGo = original as GameObject ?? (original as Component)?.gameObject;
            if (sourceGo == null) return CloneLoose(original);

            Dictionary<object, object> map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            GameObject clone = null;
            Lifecycle.Build(() =>
            {
                List<KeyValuePair<Component, Component>> pairs = new List<KeyValuePair<Component, Component>>();
                clone = CloneTree(sourceGo, map, pairs);
                clone.name = sourceGo.name + "(Clone)";
                foreach (KeyValuePair<Component, Component> pair in pairs) CopySerializedFields(pair.Key, pair.Value, map);

                Transform srcT = sourceGo.transform;
                Transform t = clone.transform;
                if (parent != null)
                {
                    t.m_Parent = parent;
                    parent.m_Children.Add(t);
                    Lifecycle.SetSceneRecursive(clone, parent.gameObject.m_Scene);
                }
                if (setPose)
                {
                    t.position = position;
                    t.rotation = rotation;
                }
                else if (parent != null && worldStays)
                {
                    t.position = srcT.position;
                    t.rotation = srcT.rotation;
                }
            });
            return original is GameObject ? clone : (Object)map[original];
        }

        private static GameObject CloneTree(GameObject src, Dictionary<object, object> map, List<KeyValuePair<Component, Component>> pairs)
        {
            GameObject dst = new GameObject(src.name);
            if (src.m_Transform.GetType() != typeof(Transform)) Lifecycle.AddComponent(dst, src.m_Transform.GetType());
            dst.m_ActiveSelf = src.m_ActiveSelf;
            dst.tag = src.tag;
            dst.layer = src.layer;
            dst.hideFlags = src.hideFlags;
            map[src] = dst;
            map[src.m_Transform] = dst.m_Transform;
            pairs.Add(new KeyValuePair<Component, Component>(src.m_Transform, dst.m_Transform));
            foreach (Component c in src.m_Components)
            {
                if (c.m_Destroyed || c is Transform) continue;
                Component copy = (Component)Activator.CreateInstance(c.GetType(), true);
                Lifecycle.AttachComponent(dst, copy);
                map[c] = copy;
                pairs.Add(new KeyValuePair<Component, Component>(c, copy));
            }
            foreach (Transform child in src.m_Transform.m_Children)
            {
                if (child.gameObject.m_Destroyed) continue;
                GameObject childCopy = CloneTree(child.gameObject, map, pairs);
                childCopy.m_Transform.m_Parent = dst.m_Transform;
                dst.m_Transform.m_Children.Add(childCopy.m_Transform);
            }
            return dst;
        }

        private static Object CloneLoose(Object original)
        {
            Dictionary<object, object> map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            Object copy = (Object)Activator.CreateInstance(original.GetType(), true);
            map[original] = copy;
            CopySerializedFields(original, copy, map);
            copy.name = original.name + "(Clone)";
            if (copy is ScriptableObject)
            {
                Lifecycle.CallMessage(copy, "Awake");
                Lifecycle.CallMessage(copy, "OnEnable");
            }
            return copy;
        }

        // ------------------------------------------------------------ field copying

        private static readonly object s_Skip = new object();
        private static readonly Dictionary<Type, FieldInfo[]> s_FieldCache = new Dictionary<Type, FieldInfo[]>();

        // Fields copied: those the engine serializes (public or [SerializeField], not readonly/static/[NonSerialized]),
        // and for the stand-ins' own classes every field not marked [NonSerialized].
        private static FieldInfo[] CopyableFields(Type type)
        {
            FieldInfo[] cached;
            lock (s_FieldCache)
            {
                if (s_FieldCache.TryGetValue(type, out cached)) return cached;
            }
            List<FieldInfo> fields = new List<FieldInfo>();
            Assembly stubs = typeof(Object).Assembly;
            for (Type t = type; t != null && t != typeof(object); t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (f.IsInitOnly || f.IsLiteral || f.IsNotSerialized) continue;
                    if (typeof(Delegate).IsAssignableFrom(f.FieldType)) continue;
                    bool serialized = f.IsPublic
                        || f.IsDefined(typeof(SerializeField), true)
                        || f.IsDefined(typeof(SerializeReference), true)
                        || t.Assembly == stubs;
                    if (serialized) fields.Add(f);
                }
            }
            cached = fields.ToArray();
            lock (s_FieldCache) s_FieldCache[type] = cached;
            return cached;
        }

        private static void CopySerializedFields(object src, object dst, Dictionary<object, object> map)
        {
            foreach (FieldInfo f in CopyableFields(src.GetType()))
            {
                object v = CopyValue(f.GetValue(src), map);
                if (!ReferenceEquals(v, s_Skip)) f.SetValue(dst, v);
            }
        }

        private static object CopyValue(object value, Dictionary<object, object> map)
        {
            // A null field stays null in the clone, whereas Unity's serializer gives a null field
            // of a serializable class type a new instance.
            if (value == null) return null;
            Type type = value.GetType();
            if (value is Object uo)
            {
                object mapped;
                return map.TryGetValue(uo, out mapped) ? mapped : uo;
            }
            if (type.IsPrimitive || type.IsEnum || value is string || value is decimal) return value;
            if (value is Delegate) return s_Skip;
            // Any struct is copied whole, private fields included, while Unity copies only
            // built-in or [Serializable] structs and only their serialized fields.
            if (type.IsValueType) return value;
            object existing;
            // Through the map, a plain object reached from two fields stays one shared object in
            // the clone, and a cycle ends here; Unity's serializer, outside [SerializeReference],
            // makes a separate copy for each reference.
            if (map.TryGetValue(value, out existing)) return existing;
            if (value is Array array)
            {
                Array copy = Array.CreateInstance(type.GetElementType(), array.Length);
                map[value] = copy;
                for (int i = 0; i < array.Length; i++)
                {
                    object e = CopyValue(array.GetValue(i), map);
                    if (!ReferenceEquals(e, s_Skip)) copy.SetValue(e, i);
                }
                return copy;
            }
            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
            {
                IList list = (IList)Activator.CreateInstance(type);
                map[value] = list;
                foreach (object item in (IList)value)
                {
                    object e = CopyValue(item, map);
                    list.Add(ReferenceEquals(e, s_Skip) ? null : e);
                }
                return list;
            }
            bool stubType = type.Assembly == typeof(Object).Assembly;
            bool systemType = type.Namespace != null && type.Namespace.StartsWith("System", StringComparison.Ordinal);
            if (systemType || (!stubType && !type.IsSerializable)) return s_Skip;
            object clone = type.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null
                ? Activator.CreateInstance(type, true)
                : RuntimeHelpers.GetUninitializedObject(type);
            map[value] = clone;
            CopySerializedFields(value, clone, map);
            return clone;
        }
    }
}
