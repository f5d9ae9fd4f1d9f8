// Stand-in for the Unity engine: UnityEngine.EventSystems (EventSystem, pointer data, raycasts by draw order, ExecuteEvents, the click handler).
using System;
using System.Collections.Generic;
using UnityEngine.UI;

namespace UnityEngine.EventSystems
{
    public abstract class UIBehaviour : MonoBehaviour
    {
        protected virtual void OnEnable()
        {
        }

        protected virtual void Start()
        {
        }

        protected virtual void OnDisable()
        {
        }

        public virtual bool IsActive() => isActiveAndEnabled;
    }

    public class EventSystem : UIBehaviour
    {
        public static EventSystem current { get; set; }

        protected override void OnEnable()
        {
            current = this;
        }

        protected override void OnDisable()
        {
            if (current == this) current = null;
        }

        /// <summary>The raycast targets at the object the host clicked, top first (none for other events).</summary>
        public void RaycastAll(PointerEventData eventData, List<RaycastResult> raycastResults)
        {
            raycastResults.Clear();
            if (eventData.m_Target != null) Raycaster.RaycastAt(eventData.m_Target, raycastResults);
        }
    }

    /// <summary>
    /// Draw order: each object belongs to its nearest canvas (itself included) with overrideSorting, or
    /// to the root canvas; canvases go by sortingOrder, and within one, later in the hierarchy is above.
    /// </summary>
    internal static class Raycaster
    {
        /// <summary>The full-screen graphics drawn above the object (not its ancestors), top first, then the object's own raycast graphic.</summary>
        internal static void RaycastAt(GameObject target, List<RaycastResult> results)
        {
            var hits = new List<KeyValuePair<Graphic, long>>();
            long targetKey = 0;
            int index = 0;
            foreach (var root in EngineHost.s_Roots.ToArray()) Visit(root, 0, ref index, target, ref targetKey, hits);
            hits.RemoveAll(h => h.Key.gameObject != target && !(h.Key.stretch && h.Value > targetKey && !target.transform.IsChildOf(h.Key.transform) && OnScreen(h.Key.transform)));
            hits.Sort((a, b) => (a.Key.gameObject == target ? long.MaxValue : -a.Value).CompareTo(b.Key.gameObject == target ? long.MaxValue : -b.Value));
            foreach (var h in hits)
            {
                results.Add(new RaycastResult { gameObject = h.Key.gameObject });
            }
        }

        /// <summary>A full-screen graphic slid a whole screen away (as a panel tweened aside) covers nothing.</summary>
        private static bool OnScreen(Transform t)
        {
            Transform root = t;
            while (root.parent != null) root = root.parent;
            Vector3 offset = t.position - root.position;
            return Mathf.Abs(offset.x) < Screen.width && Mathf.Abs(offset.y) < Screen.height;
        }

        /// <summary>Depth first; the key is the canvas's sortingOrder, then the hierarchy index.</summary>
        private static void Visit(GameObject go, int order, ref int index, GameObject target, ref long targetKey, List<KeyValuePair<Graphic, long>> hits)
        {
            if (!go.activeInHierarchy) return;
            var canvas = go.GetComponent<Canvas>();
            if (canvas != null && canvas.enabled && (canvas.overrideSorting || canvas.isRootCanvas)) order = canvas.sortingOrder;
            long key = ((long)order << 32) + index++;
            if (go == target) targetKey = key;
            var g = go.GetComponent<Graphic>();
            if (g != null && g.isActiveAndEnabled) hits.Add(new KeyValuePair<Graphic, long>(g, key));
            foreach (var c in go.transform.m_Children.ToArray()) Visit(c.gameObject, order, ref index, target, ref targetKey, hits);
        }
    }

    public class BaseEventData
    {
        private readonly EventSystem m_EventSystem;

        public BaseEventData(EventSystem eventSystem)
        {
            m_EventSystem = eventSystem;
        }

        public EventSystem eventSystem => m_EventSystem;
    }

    public class PointerEventData : BaseEventData
    {
        public enum InputButton { Left = 0, Right = 1, Middle = 2 }

        /// <summary>Stand-in: the object the host clicked, for RaycastAll.</summary>
        internal GameObject m_Target;

        public PointerEventData(EventSystem eventSystem) : base(eventSystem)
        {
        }

        public InputButton button { get; set; } = InputButton.Left;
    }

    public struct RaycastResult
    {
        public GameObject gameObject;
    }

    public interface IEventSystemHandler
    {
    }

    public interface IPointerClickHandler : IEventSystemHandler { void OnPointerClick(PointerEventData eventData); }

    public static class ExecuteEvents
    {
        public delegate void EventFunction<T1>(T1 handler, BaseEventData eventData);

        public static T ValidateEventData<T>(BaseEventData data) where T : class
        {
            return data as T ?? throw new ArgumentException(string.Format("Invalid type: {0} passed to event expecting {1}", data.GetType(), typeof(T)));
        }

        public static EventFunction<IPointerClickHandler> pointerClickHandler { get; } = (h, d) => h.OnPointerClick(ValidateEventData<PointerEventData>(d));

        private static List<T> Handlers<T>(GameObject go)
        {
            var list = new List<T>();
            if (go == null || !go.activeInHierarchy) return list;
            foreach (var c in go.m_Components.ToArray())
            {
                if (c is T h && !c.m_Destroyed && (!(c is Behaviour b) || b.isActiveAndEnabled)) list.Add(h);
            }
            return list;
        }

        /// <summary>Calls the function on every active handler of that kind on the object; true when there was one.</summary>
        public static bool Execute<T>(GameObject target, BaseEventData eventData, EventFunction<T> functor) where T : IEventSystemHandler
        {
            var handlers = Handlers<T>(target);
            foreach (var h in handlers)
            {
                try
                {
                    functor(h, eventData);
                }
                catch (Exception e)
                {
                    EngineHost.Report(e);
                }
            }
            return handlers.Count > 0;
        }

        public static bool CanHandleEvent<T>(GameObject go) where T : IEventSystemHandler => Handlers<T>(go).Count > 0;

        public static GameObject GetEventHandler<T>(GameObject root) where T : IEventSystemHandler
        {
            for (Transform t = root != null ? root.transform : null; t != null; t = t.parent)
            {
                if (CanHandleEvent<T>(t.gameObject)) return t.gameObject;
            }
            return null;
        }
    }
}
