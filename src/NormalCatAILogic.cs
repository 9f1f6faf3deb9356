/*
 * Random wander behaviour. Each choice is either an idle pause of 1 to 3 s or a walk to a random
 * point in the cats' zone, and each ends through the base End hook.
 */
using UnityEngine;
using DG.Tweening;
using System.Collections.Generic;
using UnityEngine.EventSystems;

public class NormalCatAILogic : BaseAILogic
{
    public NormalCatAILogic(Transform catTransform) : base(catTransform)
    {
        
    }

    public override void TryChangeState()
    {
        base.TryChangeState();
        // The int overload of Random.Range excludes the max, so this casts 1 or 2.
        State = (StateAI)Random.Range(1, 3);
        if (State == StateAI.Idle)
            StartIdleProcess();
        else
            StartWalkProcess();
    }

    protected override void StartIdleProcess()
    {
        var defaultIdleTime = Random.Range(1f, 3f);
        ProcessOfStateTween =
            DOTween.Sequence()
            .Append(DOVirtual.DelayedCall(defaultIdleTime, EndIdleProcess));
    }

    protected override void StartWalkProcess()
    {
        // Walks last 3 to 4 s, and the x and y tweens run together, so the path is a straight
        // line.
        var time = Random.Range(3f, 4f);
        var nextPointV2 = CatsLifeZone.GetRandomVector2;
        var raycastEventdata = new PointerEventData(EventSystem.current);
        raycastEventdata.position = Camera.main.WorldToScreenPoint(nextPointV2);
        var results = new List<RaycastResult>();
        EventSystem.current.RaycastAll(raycastEventdata, results);
        if (results.Count > 0)
        {
            foreach (var result in results)
            {
                if(!result.gameObject.CompareTag("avoidAtMove")) continue;
                // Each hit tagged avoidAtMove shifts the target by (+1.5, -1.5), and several hits
                // stack. The shifted point is not clamped back into the zone.
                nextPointV2.x += 1.5f;
                nextPointV2.y -= 1.5f;
            }
        }
        ProcessOfStateTween =
            DOTween.Sequence()
                .Append(CatTransform.DOLocalMoveX(nextPointV2.x, time))
                .Join(CatTransform.DOLocalMoveY(nextPointV2.y, time))
                .OnComplete(EndWalkProcess);
    }
}
