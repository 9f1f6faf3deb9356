/*
 * Turns its object into a full-screen, invisible UI layer that catches raycasts, on a canvas with
 * a high sorting order. It adds two child markers 150 units left and right of center. It raises
 * SwipedToLeftEvent for leftward swipes reported by the base SwipeScript. Init must run before any
 * swipe or marker lookup, since it creates every component and subscribes to SwipedEvent.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class TutorialSwipeScript : SwipeScript {
    private const TypeSwipe LeftSwipe = TypeSwipe.Left | TypeSwipe.UpLeft | TypeSwipe.DownLeft;
    private RectTransform rectTransform;
    private Canvas canvas;
    private GraphicRaycaster graphicRaycaster;
    private Image img;
    private RectTransform right;
    private RectTransform left;

    public event Action SwipedToLeftEvent;

    public void Init(RectTransform example) {
        rectTransform = gameObject.AddComponent<RectTransform>();
        rectTransform.anchorMin = Vector2.zero;
        rectTransform.anchorMax = Vector2.one;
        rectTransform.anchoredPosition = Vector2.zero;
        rectTransform.sizeDelta = Vector2.zero;
        right = new GameObject("right").AddComponent<RectTransform>();
        right.SetParent(rectTransform);
        right.localScale = Vector3.one;
        right.anchoredPosition = Vector2.zero.SetX(150f);
        left = new GameObject("left").AddComponent<RectTransform>();
        left.SetParent(rectTransform);
        left.localScale = Vector3.one;
        left.anchoredPosition = Vector2.zero.SetX(-150f);
        canvas = gameObject.AddComponent<Canvas>();
        canvas.overrideSorting = true;
        canvas.sortingLayerName = "Clouds";
        canvas.sortingOrder = 100;
        graphicRaycaster = gameObject.AddComponent<GraphicRaycaster>();
        img = gameObject.AddComponent<Image>();
        // Alpha 0 hides the image while it still receives pointer events.
        img.color = Color.white.SetAlpha(0f);
        SwipedEvent += Swiped;
    }

    private void Swiped(TypeSwipe swipeValue) {
        // Passes only when every bit of swipeValue falls within the combined Left, UpLeft and
        // DownLeft flags, so a single UpLeft swipe qualifies.
        if ((LeftSwipe & swipeValue) == swipeValue && SwipedToLeftEvent != null) {
            SwipedToLeftEvent();
        }
    }

    public Transform GetRightTransform() {
        return right;
    }

    public Transform GetLeftTransform() {
        return left;
    }

    private void OnDestroy() {
        Destroy(left.gameObject);
        Destroy(right.gameObject);
        Destroy(gameObject);
    }
}
