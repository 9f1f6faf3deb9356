// Stand-in for Unity's UnityEngine.UI.GraphicRaycaster: finds the raycast-target graphics of its canvas
// under a screen point (rect transforms in screen pixels), front-most first; only the members the game
// calls.
using System.Collections.Generic;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    [RequireComponent(typeof(Canvas))]
    public class GraphicRaycaster : BaseRaycaster
    {
        public enum BlockingObjects
        {
            None = 0,
            TwoD = 1,
        }

        [SerializeField] BlockingObjects m_BlockingObjects = BlockingObjects.None;

        public BlockingObjects blockingObjects
        {
            get => m_BlockingObjects;
            set => m_BlockingObjects = value;
        }

        public override int sortOrderPriority => GetComponent<Canvas>() != null ? GetComponent<Canvas>().sortingOrder : base.sortOrderPriority;

        public override void Raycast(PointerEventData eventData, List<RaycastResult> resultAppendList)
        {
            Canvas canvas = GetComponent<Canvas>();
            if (canvas == null) return;
            var corners = new Vector3[4];
            var hits = new List<Graphic>();
            Vector2 p = eventData.position;
            foreach (Graphic g in canvas.GetComponentsInChildren<Graphic>())
            {
                if (!g.raycastTarget || !g.IsActive() || g.canvas != canvas || !ReachesGraphic(g)) continue;
                g.rectTransform.GetWorldCorners(corners);
                float minX = Mathf.Min(corners[0].x, corners[2].x), maxX = Mathf.Max(corners[0].x, corners[2].x);
                float minY = Mathf.Min(corners[0].y, corners[2].y), maxY = Mathf.Max(corners[0].y, corners[2].y);
                if (p.x >= minX && p.x <= maxX && p.y >= minY && p.y <= maxY) hits.Add(g);
            }
            // Graphics later in the hierarchy are drawn over the earlier ones.
            for (int i = hits.Count - 1; i >= 0; i--)
                resultAppendList.Add(new RaycastResult { gameObject = hits[i].gameObject });
        }

        // A CanvasGroup that does not block raycasts hides the graphics under it, up to a canvas of its own sorting.
        static bool ReachesGraphic(Graphic g)
        {
            for (Transform t = g.transform; t != null; t = t.parent)
            {
                foreach (CanvasGroup group in t.GetComponents<CanvasGroup>())
                    if (group.enabled && !group.blocksRaycasts) return false;
                Canvas c = t.GetComponent<Canvas>();
                if (c != null && c.overrideSorting) break;
            }
            return true;
        }
    }
}
