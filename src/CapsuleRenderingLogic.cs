/*
 * Handles how the capsule looks. FixedUpdate re-sorts the mesh by height whenever it has moved
 * more than 0.1 units vertically. Hide fades the Spine skeleton to transparent and then raises
 * CapsuleHidEvent, and Show restores it to opaque white. Init must run first to cache the
 * transform and the skeleton found on the mesh renderer.
 */
using UnityEngine;
using System;
using DG.Tweening;
using Spine.Unity;

public class CapsuleRenderingLogic : MonoBehaviour
{
    [SerializeField] private MeshRenderer capsuleMeshRenderer;

    private SkeletonAnimation skeletonAnimation;

    public event Action CapsuleHidEvent;

    private float lastYPosition;
    private Transform myTransform;

    public void Init()
    {
        myTransform = transform;
        skeletonAnimation = capsuleMeshRenderer.GetComponent<SkeletonAnimation>();
    }
    
    private void FixedUpdate()
    {
        // lastYPosition starts at 0, so an object resting within 0.1 of y 0 keeps its initial
        // sorting order until it moves further.
        if (Mathf.Abs(lastYPosition - myTransform.localPosition.y) > 0.1f)
        {
            lastYPosition = myTransform.localPosition.y;

            ChangedPosition();
        }
    }

    private void ChangedPosition()
    {
        // Lower objects draw in front: y 1.5 gives 20004 - 1500 = 18504, and y -0.5 gives 20504.
        // The z value follows as round(y * 100), for example 150 for y 1.5.
        capsuleMeshRenderer.sortingOrder = 20004 - Mathf.RoundToInt(lastYPosition * 1000);
        myTransform.localPosition = myTransform.localPosition.SetZ(Mathf.RoundToInt(myTransform.localPosition.y * 100));
    }

    public void Hide(float timeHidding)
    {
        Color capsuleColor = Color.white;
        // The colour starts from white, so any earlier tint is replaced while alpha runs linearly
        // from 1 to 0.
        DOVirtual.Float(1, 0, timeHidding, (value) =>
            {
                capsuleColor = capsuleColor.SetAlpha(value);
                skeletonAnimation.Skeleton.SetColor(capsuleColor);
            })
            .SetEase(Ease.Linear)
            .OnComplete(()=>
            {
                if (CapsuleHidEvent != null)
                {
                    CapsuleHidEvent();
                }
            });
    }
    
    public void Show()
    {
        Color capsuleColor = Color.white;
        
        skeletonAnimation.Skeleton.SetColor(capsuleColor);
    }
}
