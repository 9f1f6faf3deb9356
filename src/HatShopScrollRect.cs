/*
 * Drives a horizontally scrolling carousel of sprite elements that wraps around endlessly. Init
 * orders the elements so the first sprite sits in a fixed center slot. Prev and Next slide the
 * container one step with a tween, then rotate the element list and snap the container back, so
 * the center slot holds the newly selected element. HardSetActiveItem applies the same rotation
 * instantly. After the rotation, the selected sprite's index in the original array and the sprite
 * itself are reported through ElementChangedEvent.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DG.Tweening;
using UnityEngine;

public class HatShopScrollRect : MonoBehaviour
{
    [SerializeField]
    private float time = 0.3f;
    [SerializeField]
    private GameObject       elementPrefab;
    [SerializeField]
    private float            step;
    private RectTransform                   scrollRect;
    private List<HatShopScrollElement>      hatShopScrollElements;
    public event Action<int, Sprite>        ElementChangedEvent;
    /// <summary>
    /// Index of the selected sprite in the array passed to Init, kept in 0..count-1 by wrapping. It
    /// starts at 0 because Init places sprite 0 in the center slot.
    /// </summary>
    private int                             logicalCurrentIndex;
    /// <summary>
    /// List position shown at the center. It is set once in Init and not changed afterwards,
    /// because moves rotate the list under it instead.
    /// </summary>
    private int                             realCurrentIndex;
    private bool                            isScaleChanging;
    /// <summary>
    /// Resting x of the container. Every move tweens away from it and snaps back to it after
    /// rotating the list.
    /// </summary>
    private float                           currentXZero;
    /// <summary>
    /// The running move. Each Prev or Next completes it first, so its rotation is applied before
    /// the next move starts.
    /// </summary>
    private Sequence                        moveSequence;
    public void Init(Sprite[] sprites, bool isScaleChanging)
    {
        this.isScaleChanging = isScaleChanging;
        scrollRect = GetComponent<RectTransform>();
        // Even counts start half a step left of 0 and odd counts start at 0. The chosen x is
        // restored after every move.
        scrollRect.anchoredPosition = scrollRect.anchoredPosition.SetX(sprites.Length % 2 != 0 ? 0f : -step / 2f);
        this.currentXZero = scrollRect.anchoredPosition.x;
        // Rotates the sprites so sprite 0 lands at realCurrentIndex. For 5 sprites the half is 2
        // and the skip is 3, giving the order 3,4,0,1,2 with sprite 0 at index 2. For 4 sprites
        // the skip is 2, giving 2,3,0,1 with sprite 0 again at index 2.
        int startSkipValue = Mathf.FloorToInt(sprites.Length / 2f);
        this.realCurrentIndex = startSkipValue;
        int firstSkipValue = sprites.Length % 2 != 0 ? startSkipValue + 1 : startSkipValue;
        var firstList  = sprites.Skip(firstSkipValue);
        var secondList = sprites.Take(firstSkipValue);
        var finalList  = firstList.Concat(secondList);
        hatShopScrollElements = new List<HatShopScrollElement>();
        foreach (Sprite sprite in finalList)
        {
            var elementComponent = Instantiate(elementPrefab, scrollRect.transform).GetComponent<HatShopScrollElement>();
            elementComponent.Init();
            elementComponent.Scale = 1f;
            elementComponent.Sprite = sprite;
            hatShopScrollElements.Add(elementComponent);
        }
        if (this.isScaleChanging)
        {
            // Only the center element is enlarged. 1.5 and 1 are the same scales the moves blend
            // between.
            hatShopScrollElements[realCurrentIndex].Scale = 1.5f;
        }
    }
    public void Prev()
    {
        // Completing the previous sequence, rather than only stopping it, runs its OnComplete. A
        // quick second click therefore still rotates the list and resets the position before this
        // move starts from currentXZero.
        moveSequence.Kill(true);
        logicalCurrentIndex--;
        if (logicalCurrentIndex < 0)
        {
            // Wraps -1 to count-1, e.g. 0 becomes 4 with five elements.
            logicalCurrentIndex = hatShopScrollElements.Count + logicalCurrentIndex;
        }

        moveSequence = DOTween.Sequence();
        // Sliding right by one step brings the left neighbour toward the center. The list is only
        // rotated once the slide completes.
        moveSequence.Append(scrollRect.DOAnchorPosX(currentXZero + step, time));
        if (isScaleChanging)
        {
            moveSequence.Join(DOVirtual.Float(1.5f, 1f, time, (value) => {
                hatShopScrollElements[realCurrentIndex].Scale = value;
                // Shrinks the center from 1.5 to 1 while the left neighbour (the previous list
                // position, wrapped) grows by the same amount from 1 to 1.5.
                hatShopScrollElements[(realCurrentIndex + hatShopScrollElements.Count - 1) % hatShopScrollElements.Count].Scale = 1.5f - (value - 1f);
            }));
        }

        moveSequence.OnComplete(() =>
        {
            // Moving the last element to the front shifts every element one position right, so the
            // former left neighbour now occupies realCurrentIndex before the event reads its
            // sprite.
            var element = hatShopScrollElements[hatShopScrollElements.Count - 1];
            hatShopScrollElements.RemoveAt(hatShopScrollElements.Count - 1);
            hatShopScrollElements.Insert(0, element);
            element.SetAsFirstInOrder();
            scrollRect.anchoredPosition = scrollRect.anchoredPosition.SetX(currentXZero);
            if (ElementChangedEvent != null)
                ElementChangedEvent(logicalCurrentIndex, hatShopScrollElements[realCurrentIndex].Sprite);
        });
    }
    public void Next()
    {
        moveSequence.Kill(true);
        // Pre-increments, then wraps, e.g. 4 becomes 0 with five elements.
        logicalCurrentIndex = ++logicalCurrentIndex % hatShopScrollElements.Count;
        moveSequence = DOTween.Sequence();
        // Mirrors Prev: slides left one step and grows the right neighbour while the center
        // shrinks. On completion the first element moves to the end, so that neighbour takes
        // realCurrentIndex.
        moveSequence.Append(scrollRect.DOAnchorPosX(currentXZero - step, time));
        if (isScaleChanging)
        {
            moveSequence.Join(DOVirtual.Float(1.5f, 1f, time, (value) => {
                hatShopScrollElements[realCurrentIndex].Scale = value;
                hatShopScrollElements[(realCurrentIndex + 1) % hatShopScrollElements.Count].Scale = 1.5f - (value - 1f);
            }));
        }
        moveSequence.OnComplete(() =>
        {
            var element = hatShopScrollElements[0];
            hatShopScrollElements.RemoveAt(0);
            hatShopScrollElements.Add(element);
            element.SetAsLastInOrder();
            scrollRect.anchoredPosition = scrollRect.anchoredPosition.SetX(currentXZero);
            if (ElementChangedEvent != null)
                ElementChangedEvent(logicalCurrentIndex, hatShopScrollElements[realCurrentIndex].Sprite);
        });
    }
    public void HardSetActiveItem(int id)
    {
        // Number of forward rotations from the current item to id, modulo the count. With five
        // elements, current 3 and id 1 gives (1 - 3 + 5) % 5 = 3 steps (3, 4, 0, 1).
        int steps = (id % hatShopScrollElements.Count - logicalCurrentIndex + hatShopScrollElements.Count) % hatShopScrollElements.Count;
        logicalCurrentIndex = id % hatShopScrollElements.Count;

        if (isScaleChanging)
        {
            // The old center is reset before rotating, because afterwards a different element
            // occupies realCurrentIndex.
            hatShopScrollElements[realCurrentIndex].Scale = 1f;
        }

        // Same rotation as a completed Next, repeated without tweening or moving the container.
        for (int i = 0; i < steps; i++)
        {
            var element = hatShopScrollElements[0];
            hatShopScrollElements.RemoveAt(0);
            hatShopScrollElements.Add(element);
            element.SetAsLastInOrder();
        }

        if (isScaleChanging)
        {
            hatShopScrollElements[realCurrentIndex].Scale = 1.5f;
        }
        
        if (ElementChangedEvent != null)
            ElementChangedEvent(logicalCurrentIndex, hatShopScrollElements[realCurrentIndex].Sprite);
    }
}
