// Stand-in for the Unity engine: UnityEngine.Object (fake null, Instantiate as a deep clone, Destroy).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    [Flags]
    public enum HideFlags { None = 0, HideInHierarchy = 1, HideInInspector = 2, DontSaveInEditor = 4, NotEditable = 8, DontSaveInBuild = 16, DontUnloadUnusedAsset = 32, DontSave = 52, HideAndDontSave = 61 }

    public class Object
    {
        private static int s_NextId;
        private readonly int m_InstanceId = ++s_NextId;
        internal bool m_Destroyed;

        public virtual string name { get; set; } = "";

        public HideFlags hideFlags { get; set; }

        internal static bool Alive(Object o) => !ReferenceEquals(o, null) && !o.m_Destroyed;

        public static implicit operator bool(Object o) => Alive(o);

        public static bool operator ==(Object a, Object b)
        {
            bool aNull = ReferenceEquals(a, null), bNull = ReferenceEquals(b, null);
            if (aNull && bNull) return true;
            if (bNull) return !Alive(a);
            if (aNull) return !Alive(b);
            return ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b) => !(a == b);

        public override bool Equals(object other)
        {
            if (other == null) return !Alive(this);
            return other is Object o && this == o;
        }

        public override int GetHashCode() => m_InstanceId;

        public override string ToString() => m_Destroyed ? "null" : name + " (" + GetType().FullName + ")";

        /// <summary>A deep clone (see Cloner); for a component, the clone of its object's matching component.</summary>
        public static Object Instantiate(Object original) => Cloner.Instantiate(original, null, false);
        public static Object Instantiate(Object original, Transform parent) => Cloner.Instantiate(original, parent, false);
        public static Object Instantiate(Object original, Transform parent, bool worldPositionStays) => Cloner.Instantiate(original, parent, worldPositionStays);
        public static T Instantiate<T>(T original) where T : Object => (T)Cloner.Instantiate(original, null, false);
        public static T Instantiate<T>(T original, Transform parent) where T : Object => (T)Cloner.Instantiate(original, parent, false);
        public static T Instantiate<T>(T original, Transform parent, bool worldPositionStays) where T : Object => (T)Cloner.Instantiate(original, parent, worldPositionStays);

        /// <summary>Destroys the object at the end of the frame (or t seconds later).</summary>
        public static void Destroy(Object obj, float t = 0f)
        {
            if (Alive(obj)) EngineHost.ScheduleDestroy(obj, t);
        }

        /// <summary>
        /// Does nothing in this stub, whereas Unity moves the target's root object into a separate
        /// scene that survives scene loads.
        /// </summary>
        public static void DontDestroyOnLoad(Object target)
        {
        }
    }

    /// <summary>Deep copy of a GameObject hierarchy with Unity's serialization rules.</summary>
    internal static class Cloner
    {
        /// <summary>
        /// Serialized fields are copied, references inside the clone remapped, lists, arrays and
        /// [Serializable] values copied, UnityEvents with their persistent calls only; Awake/OnEnable run once it is all in place.
        /// </summary>
        internal static Object Instantiate(Object original, Transform parent, bool worldPositionStays)
        {
            if (!Object.Alive(original)) throw new ArgumentException("The Object you want to instantiate is null.");
            GameObject srcGo = original as GameObject ?? (original as Component)?.gameObject;
            if (srcGo == null)
            {
                // An object that is neither a GameObject nor a component gets a shallow memberwise
                // copy here, so its lists and arrays stay shared with the original and its private
                // id and hash code are carried over; Unity instead builds the copy from the
                // serialized data and gives it a new instance id.
                var copy = (Object)CopyPlain(original);
                copy.name = original.name + "(Clone)";
                return copy;
            }
            var map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
            GameObject clone = CloneTree(srcGo, null, map);
            foreach (var pair in map)
            {
                if (pair.Key is Component src && !(src is Transform)) CopyFields(src, (Component)pair.Value, map);
            }
            clone.name = srcGo.name + "(Clone)";
            Transform st = srcGo.transform, ct = clone.transform;
            if (parent == null || worldPositionStays)
            {
                ct.localPosition = st.position;
                ct.localRotation = st.rotation;
                ct.localScale = st.lossyScale;
            }
            bool inScene = parent == null || EngineHost.InScene(parent.gameObject);
            foreach (var go in ct.Walk()) go.m_InScene = inScene;
            if (parent != null)
            {
                ct.SetParentRaw(parent, worldPositionStays);
            }
            else if (inScene)
            {
                EngineHost.s_Roots.Add(clone);
            }
            if (clone.activeInHierarchy) EngineHost.Propagate(clone, true);
            return original is Component oc ? map[oc] : clone;
        }

        private static GameObject CloneTree(GameObject src, Transform parent, Dictionary<Object, Object> map)
        {
            var go = new GameObject(src.name, false);
            go.m_Active = src.m_Active;
            go.layer = src.layer;
            go.tag = src.tag;
            go.hideFlags = src.hideFlags;
            map[src] = go;
            Transform st = src.transform;
            Transform t = go.transform;
            if (st is RectTransform srt)
            {
                var rt = go.ReplaceTransform();
                rt.m_AnchorMin = srt.m_AnchorMin;
                rt.m_AnchorMax = srt.m_AnchorMax;
                rt.m_Pivot = srt.m_Pivot;
                rt.m_SizeDelta = srt.m_SizeDelta;
                t = rt;
            }
            t.m_LocalPosition = st.m_LocalPosition;
            t.m_LocalRotation = st.m_LocalRotation;
            t.m_LocalScale = st.m_LocalScale;
            map[st] = t;
            if (parent != null)
            {
                t.m_Parent = parent;
                parent.m_Children.Add(t);
            }
            for (int i = 1; i < src.m_Components.Count; i++)
            {
                var sc = src.m_Components[i];
                var c = (Component)Activator.CreateInstance(sc.GetType(), true);
                c.m_GameObject = go;
                go.m_Components.Add(c);
                map[sc] = c;
            }
            foreach (var child in st.m_Children) CloneTree(child.gameObject, t, map);
            return go;
        }

        /// <summary>Unity's rule for a serialized field: public or [SerializeField]; not static, const, readonly or [NonSerialized].</summary>
        internal static bool IsSerialized(FieldInfo f)
        {
            if (f.IsStatic || f.IsLiteral || f.IsInitOnly || f.IsDefined(typeof(NonSerializedAttribute), false)) return false;
            return f.IsPublic || f.IsDefined(typeof(SerializeField), true);
        }

        private static readonly Dictionary<Type, List<FieldInfo>> s_Fields = new Dictionary<Type, List<FieldInfo>>();

        /// <summary>Serialized fields of a type and its base types (down to, not including, Component or Object).</summary>
        internal static List<FieldInfo> SerializedFields(Type type)
        {
            lock (s_Fields)
            {
                if (s_Fields.TryGetValue(type, out var list)) return list;
                list = new List<FieldInfo>();
                for (Type t = type; t != null && t != typeof(Component) && t != typeof(Object) && t != typeof(object); t = t.BaseType)
                {
                    foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    {
                        if (IsSerialized(f)) list.Add(f);
                    }
                }
                s_Fields[type] = list;
                return list;
            }
        }

        private static void CopyFields(object src, object dst, Dictionary<Object, Object> map)
        {
            foreach (var f in SerializedFields(src.GetType()))
            {
                if (TryCopy(f.FieldType, f.GetValue(src), map, 0, out object v)) f.SetValue(dst, v);
            }
        }

        /// <summary>A value as Unity's serializer would carry it into a clone; false when the type is not serialized.</summary>
        private static bool TryCopy(Type type, object value, Dictionary<Object, Object> map, int depth, out object result)
        {
            result = null;
            if (typeof(Object).IsAssignableFrom(type))
            {
                var o = value as Object;
                result = o != null && map.TryGetValue(o, out var m) ? m : (Object.Alive(o) ? o : null);
                return true;
            }
            if (typeof(Events.UnityEventBase).IsAssignableFrom(type))
            {
                if (type.IsAbstract) return false;
                result = Activator.CreateInstance(value?.GetType() ?? type, true);
                if (value != null) CopyFields(value, result, map);
                return true;
            }
            if (type.IsPrimitive || type.IsEnum || type == typeof(string) || type == typeof(decimal))
            {
                result = value;
                return true;
            }
            if (type.IsArray && type.GetArrayRank() == 1)
            {
                Type et = type.GetElementType();
                if (!Serializable(et)) return false;
                var src = value as Array;
                var arr = Array.CreateInstance(et, src?.Length ?? 0);
                for (int i = 0; i < arr.Length; i++)
                {
                    TryCopy(et, src.GetValue(i), map, depth + 1, out object e);
                    arr.SetValue(e, i);
                }
                result = arr;
                return true;
            }
            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
            {
                Type et = type.GetGenericArguments()[0];
                if (!Serializable(et)) return false;
                var list = (IList)Activator.CreateInstance(type);
                if (value is IList src)
                {
                    foreach (var item in src)
                    {
                        TryCopy(et, item, map, depth + 1, out object e);
                        list.Add(e);
                    }
                }
                result = list;
                return true;
            }
            if (!Serializable(type)) return false;
            if (type.IsValueType && type.Namespace == "UnityEngine")
            {
                result = value;
                return true;
            }
            if (depth > 10) return false;
            object copy = value == null ? New(type) : New(value.GetType());
            if (copy == null) return false;
            if (value != null)
            {
                foreach (var f in SerializedFields(value.GetType()))
                {
                    if (TryCopy(f.FieldType, f.GetValue(value), map, depth + 1, out object v)) f.SetValue(copy, v);
                }
            }
            result = copy;
            return true;
        }

        /// <summary>A type Unity serializes: primitives, strings, enums, object references, List/arrays, [Serializable] types of the game or the engine (not other .NET types such as DateTime or dictionaries).</summary>
        internal static bool Serializable(Type t)
        {
            if (t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t)) return true;
            if (t.IsAbstract || t.IsInterface || typeof(Delegate).IsAssignableFrom(t)) return false;
            // Nested lists and arrays of arrays also pass as serializable here and get copied,
            // while Unity's serializer does not carry them.
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return true;
            if (t.IsArray) return true;
            bool system = (t.Namespace ?? "").StartsWith("System");
            return !system && t.IsDefined(typeof(SerializableAttribute), false) && !typeof(IDictionary).IsAssignableFrom(t);
        }

        private static object New(Type t)
        {
            try
            {
                return Activator.CreateInstance(t, true);
            }
            catch (MissingMethodException)
            {
                return RuntimeHelpers.GetUninitializedObject(t);
            }
        }

        private static readonly MethodInfo s_MemberwiseClone = typeof(object).GetMethod("MemberwiseClone", BindingFlags.Instance | BindingFlags.NonPublic);

        private static object CopyPlain(object o) => s_MemberwiseClone.Invoke(o, null);
    }
}
