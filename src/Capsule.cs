/*
 * Controls one tappable capsule. Show places it at a position and either starts a looping idle
 * right away or drops it from above, with input disabled until the landing animation ends and Show
 * runs again without animation. A tap or the start of a drag plays a sound and raises
 * CapsuleOpenedEvent. HideCapsule disables input and hands the fade to CapsuleRenderingLogic,
 * whose completion is forwarded as CapsuleHidEvent with this capsule. Init must run before Show,
 * because Show uses the cached transform.
 */
using UnityEngine;
using System;
using DG.Tweening;
using UnityEngine.EventSystems;
using Spine.Unity;

public class Capsule : MonoBehaviour, IPointerClickHandler, IBeginDragHandler, IDragHandler, IEndDragHandler
{
    public event Action<Capsule> CapsuleHidEvent;
    public event Action<Capsule> CapsuleFallenEvent;
    public event Action<Capsule> CapsuleOpenedEvent;
    
    private int indexCapsule;
    
    [SerializeField]
    private SkeletonAnimation skeletonAnimationOfCapsule;
    
    [SerializeField]
    private CapsuleRenderingLogic capsuleRenderingLogic;
    
    [SerializeField]
    private BoxCollider2D collider;

    [SerializeField]
    private SoundName openCapsuleSound;

    private Transform myTransform;
    
    private Tweener fallingTween;
    

    public void Init()
    {
        myTransform = transform;
        capsuleRenderingLogic.Init();
        // Each Init call adds another forwarding handler, so the hid event is raised once per Init
        // call.
        capsuleRenderingLogic.CapsuleHidEvent += () =>
        {
            if (CapsuleHidEvent != null)
            {
                CapsuleHidEvent(this);
            }
        };
    }
    
    public int GetIndexCapsule => indexCapsule;

    public void HideCapsule(float timeHidding)
    {
        collider.enabled = false;
        capsuleRenderingLogic.Hide(timeHidding);
    }

    public void Show(int index, Vector3 position, bool withAnim = false)
    {
        indexCapsule = index;
        myTransform.localPosition = position;
        myTransform.localScale = Vector3.one;

        capsuleRenderingLogic.Show();

        collider.enabled = true;

        if (!withAnim)
        {
            skeletonAnimationOfCapsule.state.ClearTracks();
            skeletonAnimationOfCapsule.state.SetAnimation(0, "idle" ,true);
        }
        else
        {
            collider.enabled = false;

            skeletonAnimationOfCapsule.state.ClearTracks();
            skeletonAnimationOfCapsule.state.SetAnimation(0, "idle" ,false);
            var startYPos = myTransform.localPosition.y;
            // The start height is 1.5 times the orthographic size; for example, size 5 starts it
            // at local y 7.5 before it eases back to the original y over 0.8 s.
            myTransform.localPosition = myTransform.localPosition.SetY(Camera.main.orthographicSize * 1.5f);
            fallingTween = myTransform.DOLocalMoveY(startYPos, 0.8f).SetEase(Ease.InCubic).OnComplete(EndAnimationFalling);
        }
    }

    private void EndAnimationFalling()
    {
        skeletonAnimationOfCapsule.state.SetAnimation(0, "landing" ,false);
        
        // After half a second of landing, Show runs again without animation at the current
        // position, which turns the collider back on and restarts the looping idle.
        DOVirtual.DelayedCall(0.5f, () =>
        {
            Show(indexCapsule, myTransform.localPosition);
        });
        
        fallingTween = null;
        
        if (CapsuleFallenEvent != null)
        {
            CapsuleFallenEvent(this);
        }
        
        // Listeners are dropped after firing, so each subscription hears at most one landing.
        CapsuleFallenEvent = null;
    }

    public void OnPointerClick(PointerEventData eventData)
    {
        SoundController.Play2D(openCapsuleSound);
    
        if (CapsuleOpenedEvent != null)
        {
            CapsuleOpenedEvent(this);
        }
        
        // Clearing the event means a click and a drag, or repeated clicks, raise
        // CapsuleOpenedEvent only once per subscription, while the sound still plays every time.
        CapsuleOpenedEvent = null;
    }
    
    public void OnBeginDrag(PointerEventData eventData)
    {
        SoundController.Play2D(openCapsuleSound);
    
        if (CapsuleOpenedEvent != null)
        {
            CapsuleOpenedEvent(this);
        }
        
        CapsuleOpenedEvent = null;
    }

    public void OnDrag(PointerEventData eventData){}

    public void OnEndDrag(PointerEventData eventData){}
}
