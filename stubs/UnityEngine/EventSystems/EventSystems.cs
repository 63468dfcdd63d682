// Stand-in for the Unity engine's event system (UnityEngine.EventSystems): handler interfaces,
// pointer data, raycasts against UI rects and the walk up the hierarchy to a handler.
using System.Collections.Generic;
using UnityEngine.UI;

namespace UnityEngine.EventSystems
{
    public interface IEventSystemHandler
    {
    }

    public interface IBeginDragHandler : IEventSystemHandler
    {
        void OnBeginDrag(PointerEventData eventData);
    }

    public interface IDragHandler : IEventSystemHandler
    {
        void OnDrag(PointerEventData eventData);
    }

    public interface IEndDragHandler : IEventSystemHandler
    {
        void OnEndDrag(PointerEventData eventData);
    }

    public interface IDropHandler : IEventSystemHandler
    {
        void OnDrop(PointerEventData eventData);
    }

    public class BaseEventData
    {
        public BaseEventData(EventSystem eventSystem)
        {
        }
    }

    public class PointerEventData : BaseEventData
    {
        public Vector2 position { get; set; }

        public PointerEventData(EventSystem eventSystem) : base(eventSystem)
        {
        }
    }

    public struct RaycastResult
    {
        public GameObject gameObject { get; set; }
    }

    public class EventSystem : MonoBehaviour
    {
        public static EventSystem current { get; set; }

        void OnEnable()
        {
            current = this;
        }

        /// <summary>
        /// Clears the list, then adds the active objects with an enabled Image or Text whose rect
        /// holds the point, topmost (drawn last) first, leaving out any under a CanvasGroup whose
        /// blocksRaycasts is off.
        /// </summary>
        public void RaycastAll(PointerEventData eventData, List<RaycastResult> raycastResults)
        {
            raycastResults.Clear();
            foreach (GameObject root in Engine.roots)
                Collect(root, eventData.position, raycastResults);
            raycastResults.Reverse();
        }

        static void Collect(GameObject go, Vector2 point, List<RaycastResult> results)
        {
            if (!go.activeSelf)
                return;
            CanvasGroup group = go.GetComponent<CanvasGroup>();
            if (group && !group.blocksRaycasts)
                return;
            Graphic graphic = go.GetComponent<Graphic>();
            if (graphic && graphic.enabled && ((RectTransform)go.transform).Holds(point))
                results.Add(new RaycastResult { gameObject = go });
            foreach (Transform child in go.transform.children.ToArray())
                Collect(child.gameObject, point, results);
        }
    }

    public static class ExecuteEvents
    {
        public delegate void EventFunction<T1>(T1 handler, BaseEventData eventData);

        /// <summary>
        /// Walks up from root to the first object with an active, enabled handler of T, calls
        /// each such handler there and returns that object, or null when none is found.
        /// </summary>
        public static GameObject ExecuteHierarchy<T>(GameObject root, BaseEventData eventData, EventFunction<T> callbackFunction) where T : IEventSystemHandler
        {
            for (Transform t = root ? root.transform : null; t != null; t = t.parent)
            {
                GameObject go = t.gameObject;
                if (!go.activeInHierarchy)
                    continue;
                bool handled = false;
                foreach (Component c in go.components.ToArray())
                {
                    if (c is T handler && !c.destroyed && (!(c is Behaviour b) || b.enabled))
                    {
                        callbackFunction(handler, eventData);
                        handled = true;
                    }
                }
                if (handled)
                    return go;
            }
            return null;
        }
    }
}
