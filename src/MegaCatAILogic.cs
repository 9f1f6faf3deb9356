/*
 * Walk-only behaviour that moves the cat vertically along the zone's center column toward one of
 * the safe zone's y limits, starting a new leg as soon as each one ends.
 */
using UnityEngine;
using DG.Tweening;

public class MegaCatAILogic : BaseAILogic
{
    private bool isItFirstUpdate = true;
    
    public MegaCatAILogic(Transform catTransform) : base(catTransform)
    {
        
    }

    public override void TryChangeState()
    {
        base.TryChangeState();
        State = StateAI.Walk;
        StartWalkProcess();
    }

    public override float GetTimeNextUpdate()
    {
        // The first call returns 0 so the first tick starts at once; later calls use the base 2 to
        // 3 s.
        if (!isItFirstUpdate)
            return base.GetTimeNextUpdate();
        
        isItFirstUpdate = false;
        return 0;
    }

    protected override void StartWalkProcess()
    {
        base.StartWalkProcess();

        CatTransform.localPosition = CatTransform.localPosition.SetX(CatsLifeZone.GetCenterOfZone.x);
        var yFinalPosition = CatTransform.localPosition.y > 0 ? CatsLifeZone.GetMinYPositionOfSafeLifeZone : CatsLifeZone.GetMaxYPositionOfSafeLifeZone;
        float percentOfActualY = Mathf.Abs(CatTransform.localPosition.y)/
                                (Mathf.Abs(CatsLifeZone.GetMinYPositionOfSafeLifeZone) +
                                 Mathf.Abs(CatsLifeZone.GetMaxYPositionOfSafeLifeZone));
        // The duration is 5 s times |y| divided by the safe zone's |min| plus |max|. For example,
        // y 2 with limits -2 and 2 gives 2.5 s.
        float downTime = 20*0.25f*percentOfActualY;
        ProcessOfStateTween = DOTween.Sequence()
            .Append(CatTransform.DOLocalMoveY(yFinalPosition, downTime).SetEase(Ease.Linear))
            .OnComplete(EndWalkProcess);
    }

    protected override void EndWalkProcess()
    {
        base.EndWalkProcess();
        
        TryChangeState();
    }
}
