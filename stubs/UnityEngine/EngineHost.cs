// Stand-in for the Unity engine: the engine's own loop and scene, driven by the player and the tests.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine.EventSystems;

namespace UnityEngine
{
    /// <summary>
    /// The host side of the engine: the scene's roots, the frame loop (Tick), posted actions, key
    /// presses, finding and clicking objects, and quitting.
    /// </summary>
    public static class EngineHost
    {
        internal static readonly List<GameObject> s_Roots = new List<GameObject>();
        internal static readonly List<Coroutine> s_Coroutines = new List<Coroutine>();
        private static List<Action> s_Posts = new List<Action>();
        private static readonly List<KeyValuePair<Object, double>> s_DestroyQueue = new List<KeyValuePair<Object, double>>();
        private static readonly HashSet<string> s_Reported = new HashSet<string>();

        /// <summary>Hook for other stand-ins to clear their own static state on Reset.</summary>
        public static event Action OnReset;

        /// <summary>Exceptions thrown by scripts (lifecycle calls, coroutines, posted actions) since the last Reset.</summary>
        public static readonly List<Exception> Exceptions = new List<Exception>();

        /// <summary>The scene's root objects, hidden ones too.</summary>
        public static IEnumerable<GameObject> Roots => s_Roots.ToArray();

        /// <summary>Empties the scene at once (no callbacks) and resets the engine's static state.</summary>
        public static void Reset()
        {
            foreach (var root in s_Roots.ToArray())
            {
                foreach (var go in root.transform.Walk()) MarkDestroyed(go);
            }
            s_Roots.Clear();
            s_Coroutines.Clear();
            s_Posts.Clear();
            s_DestroyQueue.Clear();
            s_Reported.Clear();
            Exceptions.Clear();
            Input.Reset();
            Time.Reset();
            Application.targetFrameRate = -1;
            Debug.unityLogger.logEnabled = true;
            Resources.ClearCache();
            PlayerPrefs.ClearCache();
            EventSystem.current = null;
            OnReset?.Invoke();
        }

        /// <summary>One frame: posted actions, Start, Update, coroutines, LateUpdate, end of frame, destroys.</summary>
        public static void Tick()
        {
            Time.Advance();
            Input.BeginFrame();
            var posts = s_Posts;
            s_Posts = new List<Action>();
            foreach (var a in posts)
            {
                try
                {
                    a();
                }
                catch (Exception e)
                {
                    Report(e);
                }
            }
            RunStarts();
            var behaviours = ActiveBehaviours();
            foreach (var mb in behaviours)
            {
                if (mb.m_Started && mb.isActiveAndEnabled) CallByName(mb, "Update");
            }
            RunCoroutines();
            foreach (var mb in behaviours)
            {
                if (mb.m_Started && mb.isActiveAndEnabled) CallByName(mb, "LateUpdate");
            }
            for (int i = 0; i < s_DestroyQueue.Count; i++)
            {
                var item = s_DestroyQueue[i];
                if (item.Value > Time.s_Time + 1e-6) continue;
                s_DestroyQueue.RemoveAt(i--);
                DestroyNow(item.Key);
            }
        }

        /// <summary>Start for the active, enabled behaviours that have not started yet.</summary>
        private static void RunStarts()
        {
            foreach (var mb in ActiveBehaviours())
            {
                if (!mb.m_Started && mb.isActiveAndEnabled)
                {
                    mb.m_Started = true;
                    CallByName(mb, "Start");
                }
            }
        }

        /// <summary>Ticks until that much game time has passed, at least one frame.</summary>
        public static void Wait(float seconds)
        {
            double end = Time.s_Time + seconds - 1e-6;
            do
            {
                Tick();
            }
            while (Time.s_Time < end);
        }

        /// <summary>Runs the action at the start of the next frame.</summary>
        public static void Post(Action a)
        {
            s_Posts.Add(a);
        }

        /// <summary>These keys are down (GetKey and GetKeyDown) during the next frame only.</summary>
        public static void PressKeys(params KeyCode[] keys)
        {
            Input.Press(keys);
        }

        /// <summary>
        /// An active, not hidden object by name or path suffix ("Parent/Child"); a segment may end
        /// with #n (1-based) to pick the n-th of the same-named matches in hierarchy order.
        /// </summary>
        public static GameObject Find(string spec)
        {
            if (string.IsNullOrEmpty(spec)) return null;
            var parts = spec.Trim('/').Split('/');
            List<GameObject> candidates = null;
            foreach (var raw in parts)
            {
                string part = raw;
                int nth = 0;
                int hash = raw.LastIndexOf('#');
                if (hash > 0 && int.TryParse(raw.Substring(hash + 1), out int n) && n > 0)
                {
                    part = raw.Substring(0, hash);
                    nth = n;
                }
                var next = new List<GameObject>();
                IEnumerable<GameObject> pool = candidates == null ? SceneObjects(false, true) : Children(candidates);
                foreach (var go in pool)
                {
                    if (go.name == part) next.Add(go);
                }
                if (nth > 0) next = nth <= next.Count ? new List<GameObject> { next[nth - 1] } : new List<GameObject>();
                if (next.Count == 0) return null;
                candidates = next;
            }
            return candidates[0];
        }

        private static IEnumerable<GameObject> Children(List<GameObject> parents)
        {
            foreach (var p in parents)
            {
                foreach (var c in p.transform.m_Children)
                {
                    if (c.gameObject.activeInHierarchy && (c.gameObject.hideFlags & HideFlags.HideInHierarchy) == 0) yield return c.gameObject;
                }
            }
        }

        /// <summary>
        /// A pointer click at the object: goes to the topmost raycast target there, then up its parents
        /// to the first IPointerClickHandler. Returns the object that handled it, or null. As Unity's
        /// EventSystem does its work in Update, the behaviours not started yet start first.
        /// </summary>
        public static GameObject Click(GameObject target)
        {
            RunStarts();
            if (target == null || !target.activeInHierarchy) return null;
            var data = new PointerEventData(EventSystem.current) { m_Target = target };
            var hits = new List<RaycastResult>();
            Raycaster.RaycastAt(target, hits);
            GameObject hit = hits.Count > 0 ? hits[0].gameObject : target;
            GameObject handler = ExecuteEvents.GetEventHandler<IPointerClickHandler>(hit);
            if (handler == null) return null;
            ExecuteEvents.Execute(handler, data, ExecuteEvents.pointerClickHandler);
            return handler;
        }

        /// <summary>OnApplicationPause(true), OnApplicationFocus(false), OnApplicationQuit on every active MonoBehaviour.</summary>
        public static void Quit()
        {
            var behaviours = ActiveBehaviours();
            foreach (var mb in behaviours) CallByName(mb, "OnApplicationPause", true);
            foreach (var mb in behaviours) CallByName(mb, "OnApplicationFocus", false);
            foreach (var mb in behaviours) CallByName(mb, "OnApplicationQuit");
        }

        // ---- the scene, for the other engine types ----

        internal static bool InScene(GameObject go)
        {
            Transform t = go.transform;
            while (t.m_Parent != null) t = t.m_Parent;
            return t.gameObject.m_InScene && !t.gameObject.m_Destroyed;
        }

        /// <summary>Scene objects in hierarchy order.</summary>
        internal static List<GameObject> SceneObjects(bool includeInactive, bool skipHidden)
        {
            var list = new List<GameObject>();
            foreach (var root in s_Roots.ToArray()) Walk(root, includeInactive, skipHidden, list);
            return list;
        }

        private static void Walk(GameObject go, bool includeInactive, bool skipHidden, List<GameObject> list)
        {
            if (go.m_Destroyed || (!includeInactive && !go.m_Active) || (skipHidden && (go.hideFlags & HideFlags.HideInHierarchy) != 0)) return;
            list.Add(go);
            foreach (var c in go.transform.m_Children.ToArray()) Walk(c.gameObject, includeInactive, skipHidden, list);
        }

        private static List<MonoBehaviour> ActiveBehaviours()
        {
            var list = new List<MonoBehaviour>();
            foreach (var go in SceneObjects(false, false))
            {
                foreach (var c in go.m_Components)
                {
                    if (c is MonoBehaviour mb) list.Add(mb);
                }
            }
            return list;
        }

        private static void RunCoroutines()
        {
            foreach (var co in s_Coroutines.ToArray())
            {
                if (!co.m_Done && co.Ready()) co.Step();
            }
            s_Coroutines.RemoveAll(c => c.m_Done);
        }

        /// <summary>The object's subtree became active (Awake, OnEnable) or inactive (OnDisable, coroutines stop).</summary>
        internal static void Propagate(GameObject root, bool active)
        {
            var objects = new List<GameObject> { root };
            foreach (var c in root.transform.m_Children.ToArray()) Walk(c.gameObject, false, false, objects);
            foreach (var go in objects)
            {
                foreach (var c in go.m_Components.ToArray())
                {
                    if (!(c is MonoBehaviour mb) || go.activeInHierarchy != active) continue;
                    if (active) Activate(mb);
                    else Deactivate(mb, true);
                }
            }
        }

        internal static void Activate(MonoBehaviour mb)
        {
            if (!mb.m_Awoken)
            {
                mb.m_Awoken = true;
                CallByName(mb, "Awake");
            }
            if (mb.m_Enabled && !mb.m_OnEnableCalled && !mb.m_Destroyed && mb.gameObject.activeInHierarchy)
            {
                mb.m_OnEnableCalled = true;
                CallByName(mb, "OnEnable");
            }
        }

        internal static void Deactivate(MonoBehaviour mb, bool stopCoroutines)
        {
            if (stopCoroutines) mb.StopAllCoroutines();
            if (mb.m_OnEnableCalled)
            {
                mb.m_OnEnableCalled = false;
                CallByName(mb, "OnDisable");
            }
        }

        internal static void ScheduleDestroy(Object obj, float t)
        {
            foreach (var item in s_DestroyQueue)
            {
                if (ReferenceEquals(item.Key, obj)) return;
            }
            s_DestroyQueue.Add(new KeyValuePair<Object, double>(obj, Time.s_Time + Math.Max(0, t)));
        }

        /// <summary>Destroys now: OnDisable then OnDestroy (for ones that woke), children too, removed from the parent.</summary>
        internal static void DestroyNow(Object obj)
        {
            if (!Object.Alive(obj)) return;
            if (obj is GameObject go)
            {
                var all = go.transform.Walk();
                foreach (var g in all)
                {
                    foreach (var c in g.m_Components.ToArray())
                    {
                        if (c is MonoBehaviour mb) Deactivate(mb, true);
                    }
                }
                foreach (var g in all)
                {
                    foreach (var c in g.m_Components.ToArray())
                    {
                        if (c is MonoBehaviour mb && mb.m_Awoken && !mb.m_Destroyed) CallByName(mb, "OnDestroy");
                    }
                }
                Transform t = go.transform;
                if (t.m_Parent != null) t.m_Parent.m_Children.Remove(t);
                else s_Roots.Remove(go);
                foreach (var g in all) MarkDestroyed(g);
            }
            else if (obj is Component comp)
            {
                if (comp is Transform)
                {
                    Debug.LogError("Destroying the transform component is not permitted. Destroy the GameObject instead.");
                    return;
                }
                if (comp is MonoBehaviour mb)
                {
                    Deactivate(mb, true);
                    if (mb.m_Awoken) CallByName(mb, "OnDestroy");
                }
                comp.gameObject?.m_Components.Remove(comp);
                comp.m_Destroyed = true;
            }
            else
            {
                obj.m_Destroyed = true;
            }
        }

        private static void MarkDestroyed(GameObject go)
        {
            foreach (var c in go.m_Components)
            {
                if (c is MonoBehaviour mb) mb.StopAllCoroutines();
                c.m_Destroyed = true;
            }
            go.m_Destroyed = true;
        }

        // ---- calling scripts' methods by name ----

        private static readonly Dictionary<(Type, string, int), MethodInfo> s_Methods = new Dictionary<(Type, string, int), MethodInfo>();

        /// <summary>The most-derived instance method of that name (any access level) with argc parameters.</summary>
        internal static MethodInfo FindMethod(Type type, string name, int argc)
        {
            lock (s_Methods)
            {
                if (!s_Methods.TryGetValue((type, name, argc), out var found)) s_Methods[(type, name, argc)] = found = Lookup(type, name, argc);
                return found;
            }
        }

        private static MethodInfo Lookup(Type type, string name, int argc)
        {
            for (Type t = type; t != null && t != typeof(MonoBehaviour) && t != typeof(object); t = t.BaseType)
            {
                foreach (var m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (m.Name == name && !m.IsGenericMethodDefinition && m.GetParameters().Length == argc) return m;
                }
            }
            return null;
        }

        internal static void CallByName(MonoBehaviour mb, string name, object arg = null)
        {
            if (mb.m_Destroyed) return;
            var m = FindMethod(mb.GetType(), name, arg == null ? 0 : 1);
            if (m == null) return;
            Call(mb, m, m.GetParameters().Length == 0 ? null : new[] { arg });
        }

        /// <summary>Calls a script's method; a returned IEnumerator (as from IEnumerator Start) runs as a coroutine.</summary>
        internal static void Call(object target, MethodInfo m, object[] args)
        {
            try
            {
                if (m.Invoke(target, args) is IEnumerator routine && target is MonoBehaviour mb) mb.StartCoroutine(routine);
            }
            catch (Exception e)
            {
                Report(e is TargetInvocationException && e.InnerException != null ? e.InnerException : e);
            }
        }

        /// <summary>An exception from a script: kept, and written to standard error once for each distinct one (even when logging is off).</summary>
        internal static void Report(Exception e)
        {
            Exceptions.Add(e);
            if (s_Reported.Add(e.GetType().FullName + e.Message + e.StackTrace))
            {
                Console.Error.WriteLine(e.ToString());
            }
        }
    }
}
