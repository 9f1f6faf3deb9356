/*
 * Base for the cat behaviour strategies that CatAI drives. A subclass sets State and starts a
 * DOTween sequence in TryChangeState. Each End hook calls StopStateAILogic, which puts State back
 * to None so the owner's next tick can pick a new state.
 */
using UnityEngine;
using DG.Tweening;

public class BaseAILogic
{
    #region Protected fields

    protected StateAI State;
    protected Sequence ProcessOfStateTween;
    protected readonly Transform CatTransform;

    #endregion

    #region Mono methods

    protected BaseAILogic(Transform catTransform)
    {
        CatTransform = catTransform;
    }
    
    #endregion

    #region Properties

    public StateAI GetStateAI
    {
        get { return State; }
    }

    #endregion

    #region Virtual methods

    public virtual float GetTimeNextUpdate()
    {
        return Random.Range(2f, 3f);
    }

    public virtual void TryChangeState()
    {
        
    }

    /// <summary>
    /// Kill(false) skips the sequence's completion callbacks, so stopping a state never re-enters
    /// the End hooks.
    /// </summary>
    public virtual void StopStateAILogic()
    {
        if (ProcessOfStateTween != null)
            ProcessOfStateTween.Kill(false);
        ProcessOfStateTween = null;
        State = StateAI.None;
    }

    protected virtual void StartIdleProcess()
    {
        
    }

    protected virtual void EndIdleProcess()
    {
        StopStateAILogic();
    }

    protected virtual void StartWalkProcess()
    {
        
    }

    protected virtual void EndWalkProcess()
    {
        StopStateAILogic();
    }

    #endregion
}
