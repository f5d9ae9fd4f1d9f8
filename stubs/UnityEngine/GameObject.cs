// Stand-in for the Unity engine: GameObject (activation, components, Find, SendMessage).
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public enum SendMessageOptions
    {
        RequireReceiver = 0,
        DontRequireReceiver = 1
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> m_Components = new List<Component>();
        internal bool m_Active = true;
        internal bool m_InScene;

        public int layer;
        public string tag = "Untagged";

        public GameObject() : this("New Game Object")
        {
        }

        /// <summary>A new active root object in the scene.</summary>
        public GameObject(string name) : this(name, true)
        {
        }

        internal GameObject(string name, bool inScene)
        {
            this.name = name;
            m_Components.Add(new Transform { m_GameObject = this });
            m_InScene = inScene;
            if (inScene) EngineHost.s_Roots.Add(this);
        }

        public Transform transform => (Transform)m_Components[0];
        public GameObject gameObject => this;
        public bool activeSelf => m_Active;

        public bool activeInHierarchy
        {
            get
            {
                if (m_Destroyed || !m_Active) return false;
                Transform p = transform.m_Parent;
                return p == null ? m_InScene : p.gameObject.activeInHierarchy;
            }
        }

        public void SetActive(bool value)
        {
            // A destroyed object ignores the call here, where Unity throws a
            // MissingReferenceException on it.
            if (m_Active == value || m_Destroyed) return;
            bool was = activeInHierarchy;
            m_Active = value;
            if (was != activeInHierarchy) EngineHost.Propagate(this, !was);
        }

        /// <summary>
        /// A tag that is not defined simply gives false in this stub, unlike Unity, which reports
        /// an error for it.
        /// </summary>
        public bool CompareTag(string t) => tag == t;

        internal RectTransform ReplaceTransform()
        {
            if (m_Components[0] is RectTransform r) return r;
            Transform old = transform;
            var rt = new RectTransform { m_GameObject = this, m_LocalPosition = old.m_LocalPosition, m_LocalRotation = old.m_LocalRotation, m_LocalScale = old.m_LocalScale, m_Parent = old.m_Parent };
            rt.m_Children.AddRange(old.m_Children);
            foreach (var c in rt.m_Children) c.m_Parent = rt;
            if (old.m_Parent != null) old.m_Parent.m_Children[old.m_Parent.m_Children.IndexOf(old)] = rt;
            m_Components[0] = rt;
            old.m_Destroyed = true;
            return rt;
        }

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

        /// <summary>Adds the component (a RectTransform replaces the Transform); Awake and OnEnable run now when the object is active.</summary>
        public Component AddComponent(Type componentType)
        {
            if (componentType == typeof(RectTransform)) return ReplaceTransform();
            if (componentType == typeof(Transform)) return transform;
            foreach (RequireComponent req in componentType.GetCustomAttributes(typeof(RequireComponent), true))
            {
                foreach (var t in req.m_Types)
                {
                    if (GetComponent(t) == null) AddComponent(t);
                }
            }
            var c = (Component)Activator.CreateInstance(componentType, true);
            c.m_GameObject = this;
            m_Components.Add(c);
            if (c is MonoBehaviour mb && activeInHierarchy) EngineHost.Activate(mb);
            return c;
        }

        public T GetComponent<T>() => (T)(object)GetComponent(typeof(T));

        public Component GetComponent(Type type)
        {
            foreach (var c in m_Components)
            {
                if (!c.m_Destroyed && type.IsInstanceOfType(c)) return c;
            }
            return null;
        }

        public Component GetComponent(string type)
        {
            foreach (var c in m_Components)
            {
                if (!c.m_Destroyed && c.GetType().Name == type) return c;
            }
            return null;
        }

        public bool TryGetComponent<T>(out T component)
        {
            component = GetComponent<T>();
            return component != null;
        }

        public T[] GetComponents<T>() => Collect<T>(new[] { this }, true).ToArray();

        public T GetComponentInChildren<T>(bool includeInactive = false)
        {
            var list = Collect<T>(transform.Walk(), includeInactive);
            return list.Count > 0 ? list[0] : default;
        }

        /// <summary>This object's and its descendants' components of that type (active objects only unless includeInactive).</summary>
        public T[] GetComponentsInChildren<T>(bool includeInactive = false) => Collect<T>(transform.Walk(), includeInactive).ToArray();

        private static List<T> Collect<T>(IEnumerable<GameObject> objects, bool includeInactive)
        {
            var list = new List<T>();
            foreach (var go in objects)
            {
                if (!includeInactive && !go.activeInHierarchy) continue;
                foreach (var c in go.m_Components)
                {
                    if (!c.m_Destroyed && c is T t) list.Add(t);
                }
            }
            return list;
        }

        public T GetComponentInParent<T>(bool includeInactive = false)
        {
            for (Transform t = transform; t != null; t = t.m_Parent)
            {
                if (!includeInactive && !t.gameObject.activeInHierarchy) continue;
                var c = t.gameObject.GetComponent<T>();
                if (c != null) return c;
            }
            return default;
        }

        /// <summary>Calls the method of that name (any access level) on every MonoBehaviour of this object.</summary>
        public void SendMessage(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver)
        {
            bool found = false;
            // The object's activeInHierarchy is not checked, so this stub still calls receivers on
            // an inactive object, unlike Unity, which sends no messages to inactive objects.
            foreach (var c in m_Components.ToArray())
            {
                if (!(c is MonoBehaviour) || c.m_Destroyed) continue;
                int argc = value == null ? 0 : 1;
                MethodInfo m = EngineHost.FindMethod(c.GetType(), methodName, argc) ?? EngineHost.FindMethod(c.GetType(), methodName, 1 - argc);
                if (m == null) continue;
                found = true;
                EngineHost.Call(c, m, m.GetParameters().Length == 0 ? null : new[] { value });
            }
            if (!found && options == SendMessageOptions.RequireReceiver) Debug.LogError("SendMessage " + methodName + " has no receiver!");
        }

        /// <summary>An active object by name, or by path ("Parent/Child") when the name holds a '/'.</summary>
        public static GameObject Find(string name) => EngineHost.Find(name);
    }
}
