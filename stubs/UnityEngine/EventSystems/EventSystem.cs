// Stand-in for Unity's UnityEngine.EventSystems: UIBehaviour, the EventSystem with RaycastAll over the
// enabled raycasters, the event data and raycast results; only the members the game calls.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.EventSystems
{
    public abstract class UIBehaviour : MonoBehaviour
    {
        protected virtual void OnEnable() { }

        protected virtual void OnDisable() { }

        public virtual bool IsActive() => isActiveAndEnabled;
    }

    public class EventSystem : UIBehaviour
    {
        static readonly List<EventSystem> systems = new List<EventSystem>();

        public static EventSystem current => systems.Count > 0 ? systems[0] : null;

        protected override void OnEnable()
        {
            systems.Add(this);
        }

        protected override void OnDisable()
        {
            systems.Remove(this);
        }

        // Every enabled raycaster adds its hits; those of raycasters sorted in front come first.
        public void RaycastAll(PointerEventData eventData, List<RaycastResult> raycastResults)
        {
            raycastResults.Clear();
            // Hits keep each raycaster's own order and are not sorted afterwards. Unity sorts the
            // merged list with a comparer over sorting layer, order, depth and distance.
            foreach (BaseRaycaster raycaster in BaseRaycaster.all.Where(r => r.IsActive()).OrderByDescending(r => r.sortOrderPriority).ToList())
                raycaster.Raycast(eventData, raycastResults);
        }
    }

    public class BaseEventData
    {
        public BaseEventData(EventSystem eventSystem)
        {
        }
    }

    public class PointerEventData : BaseEventData
    {
        public PointerEventData(EventSystem eventSystem) : base(eventSystem) { }

        public Vector2 position { get; set; }

        public Vector2 delta { get; set; }
    }

    public struct RaycastResult
    {
        public GameObject gameObject { get; set; }
    }

    public abstract class BaseRaycaster : UIBehaviour
    {
        internal static readonly List<BaseRaycaster> all = new List<BaseRaycaster>();

        public abstract void Raycast(PointerEventData eventData, List<RaycastResult> resultAppendList);

        public virtual int sortOrderPriority => int.MinValue;

        protected override void OnEnable()
        {
            all.Add(this);
        }

        protected override void OnDisable()
        {
            all.Remove(this);
        }
    }
}
