/*
 * Keeps a pool of cat objects and moves them between a hidden pool list and an active list as cats
 * are shown and killed. Each pooled cat gets callbacks into this controller: one returns it to the
 * pool, one finds a merge partner, and one handles the start of a merge. When a merge starts, the
 * handler works out the next cat id, sometimes skipping one level by a random roll, and records
 * the new cat in player data. It then waits for the cat's merge-end event to spawn that cat with
 * effects, a possible crystal drop and a merge count.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using DG.Tweening;
using Spine.Unity;
using UnityEngine;

public class CatController : MonoBehaviour
{
    public event Action CreatedNewCatEvent;
    public static event Action<int> CatsMergedEvent;
    [SerializeField] private Transform catsParent;
    [SerializeField] private GameObject catPrefab;
    [SerializeField] private int numberOfCats = 10;
    [SerializeField] private SkeletonAnimation mergeStar;
    
    /// <summary>
    /// Counts merges only while CatsMergedEvent has subscribers, and is passed to them as a running
    /// total.
    /// </summary>
    private int countMergedCats = 0;

    /// <summary>
    /// Inactive cats waiting for reuse; GetCat takes from the end and KillCat appends, so both are
    /// constant time.
    /// </summary>
    private readonly List<Cat> poolCats = new List<Cat>();
    private readonly List<Cat> activeCats = new List<Cat>();
    private readonly List<Cat> activeAutoCats = new List<Cat>();

    /// <summary>
    /// Multiplies the crystal drop chance in the merge-end handler; stays 1 unless a saved value
    /// exists.
    /// </summary>
    private float dropCrystallChanceCoefficient = 1f;

    /// <summary>
    /// Pre-creates numberOfCats pooled cats; GetCat still creates more on demand if the pool runs
    /// dry.
    /// </summary>
    public void Init()
    {
        for (var i = 0; i < numberOfCats; i++)
        {
            CreateCat();
        }

        if (PlayerPrefs.HasKey("dropChanceCrystal"))
        {
            dropCrystallChanceCoefficient = PlayerPrefs.GetFloat("dropChanceCrystal");
        }
    }

    public void ShowCat(CatItem catItem, bool withPlaySound, bool spawnDiamond = false, bool withLanding = false)
    {
        var cat = GetCat();
        cat.BecomeNewCat(catItem, withPlaySound, spawnDiamond, withLanding);

        CreatedNewCatEvent?.Invoke();
    }

    public void HideAllCat(float timeHiding)
    {
        // Passes true as the second argument, unlike the deactivate methods, which pass false with
        // a fixed 0.5 duration.
        activeCats.ForEach(x => x.HideCat(timeHiding, true));
    }

    public void DeactivateAllCats()
    {
        // Iterates over a snapshot so the loop does not depend on activeCats staying unchanged
        // while cats are hidden.
        var activeCatsArray = activeCats.ToArray();

        foreach (var cat in activeCatsArray)
        {
            cat.HideCat(0.5f, false);
        }
    }

    public void DeactivateSpecificalCats(List<Cat> cats)
    {
        for (int i = 0; i < activeCats.Count; i++)
        {
            for (int j = 0; j < cats.Count; j++)
            {
                if (activeCats[i] == cats[j])
                {
                    activeCats[i].HideCat(0.5f, false);
                    // Stops the inner search once matched, so a cat listed twice in cats is hidden
                    // once per pass.
                    break;
                }
            }
        }
    }

    public List<Cat> GetAllActiveCats()
    {
        // Returns a copy, so callers can change the list without touching activeCats.
        return  activeCats.ToList();
    }

    public void StartLightingActiveCats()
    {
        for (var i = 0; i < activeCats.Count; i++)
        {
            activeCats[i].StartLighting();
        }
    }

    public void RefreshHatsForActiveCats()
    {
        for (var i = 0; i < activeCats.Count; i++)
        {
            activeCats[i].RefreshHat();
        }
    }

    private void CreateCat()
    {
        var cat = Instantiate(catPrefab, catsParent).GetComponent<Cat>();
        cat.Init();

        cat.gameObject.SetActive(false);
        // Wires the cat back to this controller: killing returns it to the pool, pair lookup
        // searches activeCats, and merge start is handled here.
        cat.KillMeAction = KillCat;
        cat.FindPairFunc = FindPairForCat;
        cat.MergeStartEvent += MergeStartHandler;

        poolCats.Add(cat);
    }

    private Cat GetCat()
    {
        if (poolCats.Count == 0)
        {
            CreateCat();
        }

        var cat = poolCats[poolCats.Count - 1];
        poolCats.RemoveAt(poolCats.Count - 1);

        cat.gameObject.SetActive(true);
        activeCats.Add(cat);

        return cat;
    }
    
    private void KillCat(Cat cat)
    {
        cat.gameObject.SetActive(false);
        activeCats.Remove(cat);
        poolCats.Add(cat);
    }
    
    /// <summary>
    /// Returns the nearest active cat with the same id that is not already merging, or null if none
    /// is in range.
    /// </summary>
    private Cat FindPairForCat(Cat whoAsks)
    {
        float thisCatScaleFactor = CatsAndUniversesDB.GetCatInfo(PlayerData.PlayerProgressData.GetActualUniverse,
            whoAsks.GetId).ScaleFactor;

        // Compares squared distance against a constant scaled by the asking cat's scale factor, so
        // larger cats search a wider area.
        var nearestCats = activeCats
            .Where(x => x != whoAsks 
                        && x.GetId == whoAsks.GetId 
                        && !x.IsMergingCat
                        && (x.GetPosition - whoAsks.GetPosition).sqrMagnitude 
                        <= 14.492754f * thisCatScaleFactor);
        
        var arrayNearestCats = nearestCats.ToArray();

        if (!arrayNearestCats.Any()) return null;

        var minDistance = arrayNearestCats.Min(x => (x.GetPosition - whoAsks.GetPosition).sqrMagnitude);

        // Uses a 0.01 tolerance instead of exact float equality; if several cats tie, the first in
        // activeCats wins.
        var theMinNearestCat = arrayNearestCats.First(x =>
            Math.Abs((x.GetPosition - whoAsks.GetPosition).sqrMagnitude - minDistance) < 0.01f);
        
        return theMinNearestCat;
    }

    private void MergeStartHandler(Cat cat, Vector3 position)
    {
        // Starts from the next id, and may add one more if the higher-cat roll succeeds.
        var nextCatId = cat.GetId + 1;
        var isHigherCatSummoned = false;
        // The roll is attempted only for ids below 22. If the next region is open, the cat after
        // next must be opened there; otherwise its position within the region must be at most 5
        // and it must be opened in the current region.
        if (nextCatId < 22)
        {
            if (PlayerData.PlayerProgressData.IsRegionOpened(PlayerData.ActualRegion + 1))
            {
                if ( PlayerData.PlayerProgressData.IsCatOpened(nextCatId + 1, PlayerData.ActualRegion + 1) )
                {
                    isHigherCatSummoned = IsHigherCatSummoned();
                }    
            }else if  ((nextCatId + 1) % Constants.CatsInEachRegion <= 5 &&  PlayerData.PlayerProgressData.IsCatOpened(nextCatId + 1, PlayerData.ActualRegion))
            {
                isHigherCatSummoned = IsHigherCatSummoned();
            }
            
        }
        if (isHigherCatSummoned) nextCatId++;
        
        var nextCatDbItem = CatsAndUniversesDB.GetCatInfo(PlayerData.PlayerProgressData.GetActualUniverse, nextCatId);

        var isLastCatInUniverse =
            CatsAndUniversesDB.IsLastCatInUniverse(PlayerData.PlayerProgressData.GetActualUniverse, nextCatDbItem);


        var newCatItem = new CatItem
        {
            Id = nextCatId,
            IdRegion = nextCatDbItem.IdRegion,
            Position = !isLastCatInUniverse ? position : (Vector3)CatsLifeZone.GetCenterOfZone
        };

        if (isHigherCatSummoned)
        {
            MergeStarAnimStart(newCatItem.Position, cat);
        }

        if (isLastCatInUniverse)
        {
            // A player's first final cat is added as a cat; repeats only increase the region's
            // count.
            if (PlayerData.PlayerResourcesData.GetCountCatsById(nextCatId) == 0)
            {
                PlayerData.PlayerResourcesData.AddNewCat(newCatItem);
            }
            else
            {
                PlayerData.PlayerProgressData.AddNewCatInRegion(nextCatDbItem.IdRegion);
            }
        }
        else
        {
            PlayerData.PlayerResourcesData.AddNewCat(newCatItem);
        }

        // Subscribes a new handler on each merge start; the new cat is spawned only when the
        // merging cat raises MergeEndEvent.
        cat.MergeEndEvent += () =>
        {
            var mergeCloudObject = MergeCloudObjectsPool.GetMergeCloud();
            mergeCloudObject.Show(newCatItem.Position, nextCatDbItem.ScaleFactor * Vector3.one);

            var randomValue = UnityEngine.Random.Range(0f, 10f);

            // Chance grows with the id's share of the universe; for example, id 10 of 20 gives 0.5
            // × 3.5 × 1 = 1.75, compared against a random value from 0 to 10, about 17.5 percent.
            var chanceToDrop = ((float)nextCatId / CatsAndUniversesDB.GetCountCatsInUniverse(PlayerData.PlayerProgressData.GetActualUniverse)) * 3.5f * dropCrystallChanceCoefficient;
            
            ShowCat(newCatItem, true, randomValue < chanceToDrop);

            // Rockets are only sent once at least two tutorial scenarios are passed.
            if (PlayerData.PlayerProgressData.GetCountPassedTutorialScenarios() >= 2)
            {
                var rocket = SmallRocketObjectsPool.GetRocket();
                rocket.GetTransform.position = newCatItem.Position;
                rocket.StartMoveFromCatAndJumpToProgress(new Vector2(newCatItem.Position.x, newCatItem.Position.y), 1.5f);
            }


            if (CatsMergedEvent != null)
            {
                countMergedCats++;
                CatsMergedEvent(countMergedCats);
            }
        };
    }

    private void MergeStarAnimStart(MyVector3 position, Cat cat)
    {
        var sorter = mergeStar.GetComponent<Renderer>();
        sorter.sortingLayerName = cat.GetRenderingLogicObject().sortingLayerName;
        // Draws the star in the cat's sorting layer, 100 orders above it.
        sorter.sortingOrder = cat.GetRenderingLogicObject().sortingOrder + 100;

        // Kills any running tween first, so repeated merges restart the star instead of stacking
        // moves.
        mergeStar.transform.DOKill();
        mergeStar.gameObject.transform.position = new Vector3(position.x, position.y + 1, position.z);
        mergeStar.gameObject.SetActive(true);
        mergeStar.ClearState();
        mergeStar.state.SetAnimation(0, "animation", false);
        // Queues a second play of the same animation 0.9 seconds in, while the star rises one unit
        // over 2.4 seconds and then hides itself.
        mergeStar.state.AddAnimation(0, "animation", false, 0.9f);
        mergeStar.transform.DOLocalMoveY(mergeStar.transform.localPosition.y + 1, 2.4f)
            .OnComplete(() => { mergeStar.gameObject.SetActive(false); });
    }

    private bool IsHigherCatSummoned()
    {
        var chance = ImprovementsDB.GetImprovementLevelInfo(TypeImprovement.ChanceToGetHigherCatLevel,
            PlayerData.PlayerProgressData.GetImprovementData(TypeImprovement.ChanceToGetHigherCatLevel).Level);

        // Level value is a percent; zero skips the roll, and for example 25 succeeds when the
        // random value falls below 25.
        if (chance.Value == 0) return false;

        var randomValue = UnityEngine.Random.Range(0f, 100f);

        return chance.Value > randomValue;
    }
}
