/*
 * Turns pointer input on a cat into click and drag events, and moves the object while dragging,
 * clamped to CatsLifeZone. Init must run before any drag because it caches the transform. A drag
 * sets wasDrag so that the click which follows it is swallowed.
 */
using System;
using UnityEngine;
using UnityEngine.EventSystems;

public class CatTapDragLogic : MonoBehaviour, IPointerClickHandler, IBeginDragHandler, IDragHandler, IEndDragHandler
{
    #region Public events

    public event Action ClickEvent;
    public event Action StartDragEvent;
    public event Action DragEvent;
    public event Action EndDragEvent;

    #endregion

    #region Private fields

    private Transform myTransform;
    private Vector3 offsetDrag;
    private bool wasDrag;
    private bool isGraggable = true;

    #endregion

    #region Mono methods

    public void Init()
    {
        myTransform = transform;
    }

    public void SetDraggable(bool isDraggable)
    {
        isGraggable = isDraggable;
    }

    #endregion

    #region Unity methods

    public void OnPointerClick(PointerEventData eventData)
    {
        if (wasDrag)
        {
            wasDrag = false;
            return;
        }

        if (ClickEvent != null)
            ClickEvent();
    }

    public void OnBeginDrag(PointerEventData eventData)
    {
        if (!isGraggable) { return; }

        // Stores the gap between the object and the pointer's world point, so the object keeps
        // that offset instead of jumping under the pointer.
        offsetDrag = myTransform.localPosition -
                     Camera.main.ScreenToWorldPoint(
                         new Vector3(eventData.position.x, eventData.position.y, 0));
        if (StartDragEvent != null)
            StartDragEvent();
        wasDrag = true;
    }

    public void OnDrag(PointerEventData eventData)
    {
        if (!isGraggable) { return; }
        if (!wasDrag)
            return;

        Vector2 drag =
            CatsLifeZone
                .GetCorrectVector2(Camera.main.ScreenToWorldPoint(
                    new Vector3(eventData.position.x, eventData.position.y, 0)) + offsetDrag);
        myTransform.localPosition = new Vector3(drag.x, drag.y, myTransform.localPosition.z);
        if (DragEvent != null)
            DragEvent();
    }

    /// <summary>
    /// Ending a drag leaves wasDrag set; the next OnPointerClick clears it instead of raising
    /// ClickEvent.
    /// </summary>
    public void OnEndDrag(PointerEventData eventData)
    {
        if (!isGraggable) { return; }

        if (EndDragEvent != null)
            EndDragEvent();
    }

    #endregion
}
