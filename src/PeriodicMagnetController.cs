/*
 * Runs a timed merge of two same-level cats, driven by a hole animation.
 * SetMergingPairFromActiveCats picks the lowest eligible level that has two or more cats, replaces
 * two random cats of it with bubble copies, and returns whether it did. StartMagnetProcess must
 * follow a true result, because it reads those two bubbles. A tween sequence timed to the hole's
 * in, main and out animations pulls the bubbles together and spawns a cat one level higher near
 * their midpoint. It then moves the hole away, and MagnetWorkCompleted removes the bubbles, raises
 * the finish event and resets the flags. Life-zone updates keep the hole and magnet parent at the
 * zone centre.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DG.Tweening;
using Spine.Unity;
using UnityEngine;
using Random = System.Random;

public class PeriodicMagnetController : MonoBehaviour
{
    [SerializeField] private Transform catsTransform;
    [SerializeField] private GameObject bubbleCatPrefab;
    [SerializeField] private Transform magnetParent;
    [SerializeField] private SkeletonAnimation skeletonAnimationHole;
    [SerializeField] private  SoundName magnetSound;
    
    /// <summary>
    /// The hole starts at x = -5 and leaves towards x = +5.
    /// </summary>
    private float screenBordersShift = 5f;
    
    /// <summary>
    /// These are defaults only; StartMagnetProcess overwrites all three from the skeleton data
    /// before they are used.
    /// </summary>
    private float inAnimLength = 0.666f;
    private float mainAnimLength = 1.5f;
    private float outAnimLength = 0.666f;

    private BubbleCat first;
    private BubbleCat second;

    private bool magnetActivated;
    /// <summary>
    /// BornNewCat sets this, so MagnetWorkCompleted does not create the cat a second time.
    /// </summary>
    private bool isNewCatBorn;

    public event Action FinishUsingPeriodicMagnetEvent;

    private Sequence magnetProcess;

    private Transform catsParent;

    private int newCatId;
    private Vector3 newCatPos;

    public bool GetMagnetActivatingState()
    {
        return magnetActivated;
    }
    
    
    public bool SetMergingPairFromActiveCats(List<Cat> cats)
    {
        // Remove-then-add leaves one subscription from this object, however often this method is
        // called.
        CatsLifeZone.LifeZoneCalculatedEvent -= LifeZoneCalculatedHandler;
        CatsLifeZone.LifeZoneCalculatedEvent += LifeZoneCalculatedHandler;

        Random rnd = new Random();
        // Groups cats by level id and keeps only ids with two or more cats. For example, ids
        // 3,3,5,5,5,24,24,7 give keys 3, 5 and 24.
        Dictionary<int, List<Cat>> catsFiltered = cats.GroupBy(x => x.GetId).Where(g => g.Count() >= 2)
            .ToDictionary(t => t.Key, t => t.ToList());
        

        //Cats above level 22 are not merged by the magnet
        foreach (int k in catsFiltered.Keys.ToList())
        {
            // In the example, 24 is dropped, leaving 3 and 5.
            if (k > 22) catsFiltered.Remove(k);
        }

        //No merge when the resulting cat would belong to a region that is not unlocked yet
        if (catsFiltered.Count > 0)
        {
            int minCatId = catsFiltered.Keys.Min();

            // Only the lowest key is tested. If that level is the last of its region (id + 1
            // divisible by CatsInEachRegion) and ActualRegion + 1 is at least the opened-region
            // count, the call fails without trying higher levels.
            if ((minCatId + 1) % Constants.CatsInEachRegion == 0 && PlayerData.ActualRegion + 1 >= PlayerData.PlayerProgressData.GetCountOpenedRegions)
                return false;



            // Sorting on random keys shuffles the group, then the first two are taken. Every
            // remaining group has at least two cats, so two are always available.
            Cat[] mergingPair = catsFiltered[minCatId].OrderBy(x => rnd.Next()).Take(2).ToArray();

            first = Instantiate(bubbleCatPrefab).GetComponent<BubbleCat>();
            first.Init(mergingPair[0].GetPosition, mergingPair[0].GetId);
            first.Refresh();

            first.transform.SetParent(catsTransform);
            // Each original is removed only after its bubble copy has taken its position and id.
            mergingPair[0].KillMagnetedCat();

            second = Instantiate(bubbleCatPrefab).GetComponent<BubbleCat>();
            second.Init(mergingPair[1].GetPosition, mergingPair[1].GetId);
            second.Refresh();

            second.transform.SetParent(catsTransform);
            mergingPair[1].KillMagnetedCat();

            return true;
        }

        return false;
    }

    private void LifeZoneCalculatedHandler()
    {
        Vector3 pos = CatsLifeZone.GetCenterOfZone;

        skeletonAnimationHole.transform.localPosition = pos;
        magnetParent.localPosition = pos;
    }

    private void OnDestroy()
    {
        CatsLifeZone.LifeZoneCalculatedEvent -= LifeZoneCalculatedHandler;
    }

    private void ResetCats()
    {
        // Both bubbles must exist, so this only works after a successful pairing.
        Destroy(first.gameObject);
        Destroy(second.gameObject);
    }

    public void MagnetWorkCompleted()
    {
        // The guard makes repeated calls do nothing until the next StartMagnetProcess.
        if (!magnetActivated)
        {
            return;
        }
        
        skeletonAnimationHole.AnimationState.ClearTracks();
        skeletonAnimationHole.gameObject.SetActive(false);
        
        // If this runs before the main phase has created the cat, the cat is created here with
        // willShow false.
        if (!isNewCatBorn)
        {
            BornNewCat(false);
        }
        
        ResetCats();
        
        if (FinishUsingPeriodicMagnetEvent != null)
        {
            FinishUsingPeriodicMagnetEvent();
        }

        magnetActivated = false;
        isNewCatBorn = false;
    }

    public void StartMagnetProcess()
    {
        magnetActivated = true;
        
        float timeScale = skeletonAnimationHole.timeScale;
        
        // Real playback length is duration divided by timeScale; a duration of 1.0 at timeScale 2
        // gives 0.5.
        inAnimLength = (skeletonAnimationHole.skeletonDataAsset.GetSkeletonData(true).FindAnimation("in").duration) / timeScale;
        mainAnimLength = (skeletonAnimationHole.skeletonDataAsset.GetSkeletonData(true).FindAnimation("main").duration) / timeScale;
        outAnimLength = (skeletonAnimationHole.skeletonDataAsset.GetSkeletonData(true).FindAnimation("out").duration) / timeScale;

        magnetProcess = DOTween.Sequence();
        
        SoundController.Play2D(magnetSound);
        
        //set the new level
        newCatId = first.GetId() + 1;

        //getting the middle position by two pair cats
        newCatPos = (first.GetPos() + second.GetPos()) / 2;

        // For example, bubbles at (0,0,0) and (2,1,0) give a midpoint of (1,0.5,0), so the hole
        // starts at (-5,1.5,0).
        skeletonAnimationHole.gameObject.transform.position = new Vector3(screenBordersShift * -1,
            newCatPos.y + 1f, newCatPos.z);
        
        skeletonAnimationHole.gameObject.SetActive(true);
        
        skeletonAnimationHole.AnimationState.SetAnimation(0, "in", false);
        // A delay of 0 queues each animation right after the previous one on track 0, matching the
        // three intervals below.
        skeletonAnimationHole.AnimationState.AddAnimation(0, "main", false, 0);
        skeletonAnimationHole.AnimationState.AddAnimation(0, "out", false, 0);

        // This is registered before any steps are appended, but it still fires only when the whole
        // sequence finishes.
        magnetProcess.OnComplete(MagnetWorkCompleted);
        
        // Each Join below starts together with the interval it follows and lasts the same time, so
        // each phase spans exactly its animation length.
        magnetProcess.AppendInterval(inAnimLength);
        
        // In phase: the bubbles slide to 0.5 left and right of the midpoint and 0.5 below it,
        // while the hole moves to 1 above it.
        magnetProcess.Join(first.transform.DOLocalMove(new Vector3(newCatPos.x - 0.5f, newCatPos.y - 0.5f, newCatPos.z),
            inAnimLength));
        
        magnetProcess.Join(second.transform.DOLocalMove(
            new Vector3(newCatPos.x + 0.5f, newCatPos.y - 0.5f, newCatPos.z), inAnimLength));
        
        magnetProcess.Join(skeletonAnimationHole.transform.DOLocalMove(new Vector3(newCatPos.x, newCatPos.y + 1f, newCatPos.z),
            inAnimLength));
        
        magnetProcess.AppendInterval(mainAnimLength);
        
        // Main phase: both bubbles converge on the midpoint and shrink to zero.
        magnetProcess.Join(
            first.transform.DOLocalMove(new Vector3(newCatPos.x, newCatPos.y, newCatPos.z), mainAnimLength));
        
        magnetProcess.Join(
            second.transform.DOLocalMove(new Vector3(newCatPos.x , newCatPos.y, newCatPos.z),
                mainAnimLength));
        
        magnetProcess.Join(first.transform.DOScale(0, mainAnimLength));
        
        magnetProcess.Join(second.transform.DOScale(0, mainAnimLength));
        
        magnetProcess.Join(
            skeletonAnimationHole.transform.DOLocalMove(new Vector3(newCatPos.x, newCatPos.y + 0.5f, newCatPos.z),
                    mainAnimLength)
                .OnComplete(() =>
                {
                    // This runs when the hole's main-phase move ends, so the cat appears as the
                    // bubbles vanish. The flag it sets then stops MagnetWorkCompleted from
                    // creating another.
                    BornNewCat(true);

                    MergeCloudObjectScript mergeCloud = MergeCloudObjectsPool.GetMergeCloud();
                    
                    mergeCloud.Show(newCatPos, Vector3.one * 0.3f);
                })
        );
        
        magnetProcess.AppendInterval(outAnimLength);
        
        // Out phase: the hole moves to x = +5, 1 above the midpoint.
        magnetProcess.Join(skeletonAnimationHole.transform.DOLocalMove(
            new Vector3(screenBordersShift, newCatPos.y + 1f, newCatPos.z), outAnimLength));
    }

    private void BornNewCat(bool willShow)
    {
        // The new cat is placed one unit below the merge point; a midpoint of (1,0.5,0) gives
        // (1,-0.5,0).
        GameController.Instance.CreateCat(newCatId, new Vector3(newCatPos.x, newCatPos.y - 1f, newCatPos.z), false, willShow);

        isNewCatBorn = true;
    }
}
