/*
 * Runs one cat's behaviour loop on DOTween delayed calls instead of per-frame updates. StartAI
 * schedules Update after the strategy's delay, and Update reschedules itself before anything else,
 * so the loop keeps ticking while paused. An unpaused tick alternates the coin squash animation
 * and CatGivesCoinEvent. It then asks the strategy chosen from TypeAI for a new state, but only
 * once the current state has finished. Pause stops the coin animation and the running state at
 * once, while Resume lifts the pause only after one second.
 */
using System;
using UnityEngine;
using DG.Tweening;

public class CatAI : IDisposable
{
    #region Events
    

    public event Action CatGivesCoinEvent;

    #endregion

    #region Private fields

    private readonly Transform catTransform;
    private Tween updateTween;
    private Tween waitForResumeTween;
    private Sequence processOfGivingCoin;
    private bool isCoinGiven;
    private readonly Vector3 baseScale;
    private bool isPause;
    private BaseAILogic aiLogic;

    #endregion

    #region Mono methods

    public CatAI(Transform catTransform, TypeAI typeAI)
    {
        aiLogic = GetAILogic(catTransform, typeAI);
        this.catTransform = catTransform;
        baseScale = this.catTransform.localScale;
    }

    #endregion

    #region Mono methods

    private BaseAILogic GetAILogic(Transform catTransform, TypeAI typeAI)
    {
        switch (typeAI)
        {
            case TypeAI.Normal:
            return new NormalCatAILogic(catTransform);
            case TypeAI.MegaCat:
            return new MegaCatAILogic(catTransform);
        }
        return null;
    }

    private void Update()
    {
        StartAI();   

        if (isPause)
            return;    
        
        // This flag alternates on each unpaused tick. When it is false, the coin animation plays
        // and returns true. When it is true, the && short-circuits to false, so a coin comes every
        // second tick.
        isCoinGiven = !isCoinGiven && StartGiveCoinAnimate();
        
        if (aiLogic == null || aiLogic.GetStateAI != StateAI.None)
            return;
        
        aiLogic.TryChangeState();
        updateTween.Restart(true, -1);
    }

    #endregion
    
    #region Public methods

    public void Pause()
    {
        StopWaitResume();
        isPause = true;
        EndGiveCoinAnimate();
        aiLogic.StopStateAILogic();
    }

    public void Resume()
    {
        StopWaitResume();
        // A one-second delayed call clears the pause flag, and Pause or a later Resume cancels
        // that call through StopWaitResume.
        waitForResumeTween = DOVirtual.DelayedCall(1, () => isPause = false);
    }

    private void StopWaitResume()
    {
        if (waitForResumeTween != null)
            waitForResumeTween.Kill();   
        waitForResumeTween = null;
    }
    

    #endregion
    
    #region Private methods
    
    public void StartAI()
    {
        if (updateTween != null)
            updateTween.Kill();
        var timeNext = aiLogic.GetTimeNextUpdate();
        updateTween = DOVirtual.DelayedCall(timeNext, Update);
    }
    
    private void StopAI()
    {
        if (updateTween != null)
            updateTween.Kill();
        EndGiveCoinAnimate();
        aiLogic.StopStateAILogic();
        isPause = false;
    }

    public bool StartGiveCoinAnimate()
    {
        EndGiveCoinAnimate();
        processOfGivingCoin = DOTween.Sequence();
        // Squashes Y to 90% of the scale captured at construction over 0.2 s, then bounces back
        // over 0.4 s. EndGiveCoinAnimate first restores that scale so overlapping calls don't
        // compound.
        processOfGivingCoin.
            Append(catTransform.DOScaleY(baseScale.y*0.9f, 0.2f)).
            Append(catTransform.DOScaleY(baseScale.y, 0.4f).SetEase(Ease.OutBounce));
        if(CatGivesCoinEvent != null)
            CatGivesCoinEvent();
        return isCoinGiven = true;
    }

    private void EndGiveCoinAnimate()
    {
        if (processOfGivingCoin != null)
            processOfGivingCoin.Kill(false);
        processOfGivingCoin = null;
        catTransform.localScale = baseScale;
    }
    

    #endregion

    #region IDisposable

    public void Dispose()
    {
        StopAI();
        CatGivesCoinEvent = null;
    }

    #endregion
}
