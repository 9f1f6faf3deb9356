/*
 * Wraps the saved player progress record and keeps its lists usable. The constructor fills in
 * missing lists, rebuilding them from older count fields where it can. After that, opened cats are
 * stored as a list of regions, each holding one entry per opened cat. A global cat id is split
 * into a region index and a position inside it using Constants.CatsInEachRegion, and the store,
 * wiki and seen flags are read and written on the entry at that position. Opening a cat also
 * appends a purchase counter for it, and events tell subscribers when cats open, progress is
 * cleared or a universe level rises.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class PlayerProgressDataWrapper
{
    /// <summary>
    /// The wrapped record; every member reads or mutates it directly, so changes land in the same
    /// object the caller passed in.
    /// </summary>
    private readonly PlayerProgressData playerProgressData;

    /// <summary>
    /// Raised by AddNewCatInRegion and by ClearProgress.
    /// </summary>
    public event Action OpenedNewCatEvent;

    /// <summary>
    /// Raised after every AddLevelToUniverse call.
    /// </summary>
    public event Action LevelUniverseUppedEvent;

    public PlayerProgressDataWrapper(PlayerProgressData playerProgressData)
    {
        this.playerProgressData = playerProgressData;
        // The region list is settled first, then the per-money purchase counters are derived from
        // the older CountOfBoughtCats list when they are absent.
        InitOpenedCatsRegion();
        InitCountOfBoughtCatsForMoney();
        // The tutorial and upgrade lists default to empty, so the Contains and Add calls further
        // down never meet null.
        if (playerProgressData.PassedTutorialScenarios == null)
            playerProgressData.PassedTutorialScenarios = new List<TypeTutorialScenario>();
        if (playerProgressData.OpenedUpgradeShopElements == null)
            playerProgressData.OpenedUpgradeShopElements = new List<TypeImprovement>();
    }

    /// <summary>
    /// There are three cases. If both region fields are null, this is a fresh start with one region
    /// holding one opened cat. If the region list is missing or empty but per-region counts exist,
    /// the list is rebuilt from those counts; for example, counts [3, 1] give region 0 three
    /// entries and region 1 one entry, all with default flags. Otherwise the stored list is kept.
    /// </summary>
    private void InitOpenedCatsRegion()
    {
        if (playerProgressData.OpenedCatsInRegion == null && playerProgressData.NumberOfOpenedCatsInRegion == null)
        {
            RegionInfo regionInfo = new RegionInfo();
            regionInfo.OpenedCats.Add(new OpenedCatInfo());
            // The capacity argument only preallocates; the list starts with exactly one region.
            playerProgressData.OpenedCatsInRegion = new List<RegionInfo>(Constants.MaxNumberOfRegion)
            {
              regionInfo
            };
        }
        else if (playerProgressData.OpenedCatsInRegion == null || playerProgressData.OpenedCatsInRegion.Count == 0)
        {
            // Reaching here with null counts means the region list exists but is empty, and it is
            // left that way.
            if (playerProgressData.NumberOfOpenedCatsInRegion == null)
                return;
            playerProgressData.OpenedCatsInRegion = new List<RegionInfo>(Constants.MaxNumberOfRegion);
            for (int idRegion = 0; idRegion < playerProgressData.NumberOfOpenedCatsInRegion.Count; ++idRegion)
            {
                playerProgressData.OpenedCatsInRegion.Add(new RegionInfo());
                for (int idInRegion = 0; idInRegion < playerProgressData.NumberOfOpenedCatsInRegion[idRegion]; ++idInRegion)
                    playerProgressData.OpenedCatsInRegion[idRegion].OpenedCats.Add(new OpenedCatInfo());
            }
        }
    }

    /// <summary>
    /// This runs only when the per-money list is absent. Each old count becomes the ForCoins value
    /// of a new counter, and ForDiamonds keeps its default; for example, [2, 0, 5] becomes three
    /// counters with ForCoins 2, 0 and 5.
    /// </summary>
    private void InitCountOfBoughtCatsForMoney()
    {
        if (playerProgressData.CountOfBoughtCatsForMoney != null)
            return;
        playerProgressData.CountOfBoughtCatsForMoney = new List<CountBoughtCats>();
        for (int index = 0; index < playerProgressData.CountOfBoughtCats.Count; ++index)
        {
            CountBoughtCats countBoughtCats = new CountBoughtCats();
            countBoughtCats.ForCoins = playerProgressData.CountOfBoughtCats[index];
            playerProgressData.CountOfBoughtCatsForMoney.Add(countBoughtCats);
        }
    }

    /// <summary>
    /// Post-increment: returns the current IndexCapsule and advances the stored value, so each read
    /// hands out a fresh index and reading has a side effect.
    /// </summary>
    public int GetNextIndexCapsule => playerProgressData.IndexCapsule++;

    /// <summary>
    /// Only reached from GetImprovementData on a miss; the new entry is stored in the record so
    /// later lookups find it.
    /// </summary>
    private ImprovementData CreateImprovementData(TypeImprovement typeImprovement)
    {
        var item = new ImprovementData((int)typeImprovement);
        playerProgressData.improvements.Add(item);
        return item;
    }

    /// <summary>
    /// Matches on the enum's integer value; a miss creates and saves a record instead of returning
    /// null.
    /// </summary>
    public ImprovementData GetImprovementData(TypeImprovement typeImprovement)
    {
        var improvement = playerProgressData.improvements.Find(
          x => x.Id == (int)typeImprovement);
        return improvement ?? CreateImprovementData(typeImprovement);
    }

    /// <summary>
    /// If idRegion is already opened, one cat is appended to it. Otherwise a new region is appended
    /// at the end, whatever idRegion is, so it only lines up when idRegion equals the current
    /// region count. Both paths append one purchase counter and fire OpenedNewCatEvent.
    /// </summary>
    public void AddNewCatInRegion(int idRegion)
    {
        if (GetCountOpenedRegions > idRegion)
        {
            playerProgressData.OpenedCatsInRegion[idRegion].OpenedCats.Add(new OpenedCatInfo());
        }
        else
        {
            RegionInfo regionInfo = new RegionInfo();
            regionInfo.OpenedCats.Add(new OpenedCatInfo());
            playerProgressData.OpenedCatsInRegion.Add(regionInfo);
        }
        playerProgressData.CountOfBoughtCatsForMoney.Add(new CountBoughtCats());
        OpenedNewCatEvent?.Invoke();
    }

    public int GetCountOpenedRegions => playerProgressData.OpenedCatsInRegion.Count;

    /// <summary>
    /// Regions not yet opened report zero instead of indexing past the list.
    /// </summary>
    public int GetCountOpenedCatsInRegion(int idRegion)
    {
        return GetCountOpenedRegions <= idRegion ? 0 : playerProgressData.OpenedCatsInRegion[idRegion].OpenedCats.Count;
    }

    public int GetCountOpenedCats()
    {
        int countOpenedCats = 0;
        for (int idRegion = 0; idRegion < playerProgressData.OpenedCatsInRegion.Count; ++idRegion)
            countOpenedCats += GetCountOpenedCatsInRegion(idRegion);
        return countOpenedCats;
    }

    /// <summary>
    /// idCatBeforeRegion is the last global id of the previous region. If CatsInEachRegion were 10,
    /// region 2 with 3 opened cats gives 19 + 3 = 22, so ids up to 22 count as opened.
    /// </summary>
    public bool IsCatOpened(int idCat, int idCatRegion)
    {
        int idCatBeforeRegion = idCatRegion * Constants.CatsInEachRegion - 1;
        return IsRegionOpened(idCatRegion)
              && playerProgressData.OpenedCatsInRegion[idCatRegion].OpenedCats.Count + idCatBeforeRegion >= idCat;
    }

    public bool IsRegionOpened(int idRegion) => GetCountOpenedRegions > idRegion;

    public bool IsCatBoughtInStore(int idCat)
    {
        // The region is the floor of id / CatsInEachRegion, and the position is the remainder.
        // There is no bounds check, so idCat must belong to an opened cat; the same split is
        // repeated in the wiki, seen and purchase methods below.
        int idRegion = Mathf.FloorToInt(idCat / (float)Constants.CatsInEachRegion);
        int idInRegion = idCat - idRegion * Constants.CatsInEachRegion;
        return playerProgressData.OpenedCatsInRegion[idRegion].OpenedCats[idInRegion].IsBoughtInStore;
    }

    public bool AreThereAnyNotBoughtTypeCatInStore()
    {
        // The scan covers only the first cats in opened order. Their number is the opened count
        // minus 5, clamped to at least 1 and at most the cat count of PlayerData's actual universe
        // minus one. With 12 opened cats the value starts at 7: seven entries are checked, and the
        // eighth pass sees 0 and returns false.
        int countCatsToCheck = Mathf.Clamp(GetCountOpenedCats() - 5, 1, CatsAndUniversesDB.GetCountCatsInUniverse(PlayerData.PlayerProgressData.GetActualUniverse) - 1);
        for (int idRegion = 0; idRegion < playerProgressData.OpenedCatsInRegion.Count; ++idRegion)
        {
            for (int idInRegion = 0; idInRegion < playerProgressData.OpenedCatsInRegion[idRegion].OpenedCats.Count; ++idInRegion)
            {
                if (countCatsToCheck-- < 1)
                    return false;
                if (!playerProgressData.OpenedCatsInRegion[idRegion].OpenedCats[idInRegion].IsBoughtInStore)
                    return true;
            }
        }
        return false;
    }

    public bool IsCatShowedInWiki(int idCat)
    {
        int idRegion = Mathf.FloorToInt(idCat / (float)Constants.CatsInEachRegion);
        int idInRegion = idCat - idRegion * Constants.CatsInEachRegion;
        return playerProgressData.OpenedCatsInRegion[idRegion].OpenedCats[idInRegion].IsShowedInWiki;
    }

    public void SetCatAsShowedInWiki(int idCat)
    {
        int idRegion = Mathf.FloorToInt(idCat / (float)Constants.CatsInEachRegion);
        int idInRegion = idCat - idRegion * Constants.CatsInEachRegion;
        playerProgressData.OpenedCatsInRegion[idRegion].OpenedCats[idInRegion].IsShowedInWiki = true;
    }

    /// <summary>
    /// Unlike the store check, this scans every opened cat and returns true at the first one
    /// without the wiki flag.
    /// </summary>
    public bool AreThereAnyNotShowedTypeCatInWiki()
    {
        for (int idRegion = 0; idRegion < playerProgressData.OpenedCatsInRegion.Count; ++idRegion)
        {
            for (int idInRegion = 0; idInRegion < playerProgressData.OpenedCatsInRegion[idRegion].OpenedCats.Count; ++idInRegion)
            {
                if (!playerProgressData.OpenedCatsInRegion[idRegion].OpenedCats[idInRegion].IsShowedInWiki)
                    return true;
            }
        }
        return false;
    }

    /// <summary>
    /// A universe counts as opened when its index falls inside LevelsOfUniverses.
    /// </summary>
    private bool IsUniverseOpened(int idUniverse) => idUniverse < playerProgressData.LevelsOfUniverses.Count;

    public int GetLevelUniversity(int idUniverse)
    {
        return !IsUniverseOpened(idUniverse) ? 0 : playerProgressData.LevelsOfUniverses[idUniverse];
    }

    /// <summary>
    /// An opened universe gains a level. Otherwise level 1 is appended at the end, so idUniverse
    /// must equal the current count to land on the intended index.
    /// </summary>
    public void AddLevelToUniverse(int idUniverse)
    {
        if (IsUniverseOpened(idUniverse))
        {
            playerProgressData.LevelsOfUniverses[idUniverse]++;
        }
        else
            playerProgressData.LevelsOfUniverses.Add(1);
        LevelUniverseUppedEvent?.Invoke();
    }

    public int GetActualUniverse => playerProgressData.ActiveUniverse;

    /// <summary>
    /// Resets to the fresh-start layout of one region with one cat and empties every purchase
    /// counter. Universe levels, tutorials and improvements are left untouched.
    /// </summary>
    public void ClearProgress()
    {
        playerProgressData.OpenedCatsInRegion.Clear();
        RegionInfo regionInfo = new RegionInfo();
        regionInfo.OpenedCats.Add(new OpenedCatInfo());
        playerProgressData.OpenedCatsInRegion = new List<RegionInfo>(Constants.MaxNumberOfRegion)
        {
          regionInfo
        };
        playerProgressData.CountOfBoughtCatsForMoney.Clear();
        OpenedNewCatEvent?.Invoke();
    }

    public int GetCountOfBoughtCat(int idCat, TypeMoney typeMoney)
    {
        // Pads with zeroed counters so that idCat becomes a valid index; for example, with 3
        // counters and idCat 5, three are added.
        if (playerProgressData.CountOfBoughtCatsForMoney.Count <= idCat)
            FixCountOfBoughtCatsList(idCat - playerProgressData.CountOfBoughtCatsForMoney.Count + 1);
        int boughtCat = 0;
        // Money types other than Coin and Diamond yield 0.
        switch (typeMoney)
        {
            case TypeMoney.Coin:
                boughtCat = playerProgressData.CountOfBoughtCatsForMoney[idCat].ForCoins;
                break;
            case TypeMoney.Diamond:
                boughtCat = playerProgressData.CountOfBoughtCatsForMoney[idCat].ForDiamonds;
                break;
        }
        return boughtCat;
    }

    /// <summary>
    /// Unlike GetCountOfBoughtCat, this does no padding, so the counter at idCat must already
    /// exist. It also marks the cat as bought in the store.
    /// </summary>
    public void CatWasBought(int idCat, TypeMoney typeMoney)
    {
        switch (typeMoney)
        {
            case TypeMoney.Coin:
                playerProgressData.CountOfBoughtCatsForMoney[idCat].ForCoins++;
                break;
            case TypeMoney.Diamond:
                playerProgressData.CountOfBoughtCatsForMoney[idCat].ForDiamonds++;
                break;
        }
        int idRegion = Mathf.FloorToInt(idCat / (float)Constants.CatsInEachRegion);
        int idInRegion = idCat - idRegion * Constants.CatsInEachRegion;
        playerProgressData.OpenedCatsInRegion[idRegion].OpenedCats[idInRegion].IsBoughtInStore = true;
    }

    public void CatWasSeen(int idCat)
    {
        int idRegion = Mathf.FloorToInt(idCat / (float)Constants.CatsInEachRegion);
        int idInRegion = idCat - idRegion * Constants.CatsInEachRegion;
        playerProgressData.OpenedCatsInRegion[idRegion].OpenedCats[idInRegion].IsSeenInStore = true;
    }

    public bool IsCatWasSeenAtStore(int idCat)
    {
        int idRegion = Mathf.FloorToInt(idCat / (float)Constants.CatsInEachRegion);
        int idInRegion = idCat - idRegion * Constants.CatsInEachRegion;
        if (playerProgressData.OpenedCatsInRegion[idRegion].OpenedCats[idInRegion].IsSeenInStore)
            return true;
        return false;
    }

    private void FixCountOfBoughtCatsList(int adding)
    {
        for (int index = 0; index < adding; ++index)
            playerProgressData.CountOfBoughtCatsForMoney.Add(new CountBoughtCats());
    }

    public bool IsTypeTutorialScenarioPassed(TypeTutorialScenario scenario) => playerProgressData.PassedTutorialScenarios.Contains(scenario);
    public bool IsUpgradeShopElemOpened(TypeImprovement upgradeShopElem) => playerProgressData.OpenedUpgradeShopElements.Contains(upgradeShopElem);

    /// <summary>
    /// There is no duplicate check, so passing the same scenario twice raises
    /// GetCountPassedTutorialScenarios by two.
    /// </summary>
    public void SetTypeTutorialScenarioAsPass(TypeTutorialScenario scenario) => playerProgressData.PassedTutorialScenarios.Add(scenario);

    /// <summary>
    /// Acts only the first time an element opens. It flags the upgrade shop button and queues the
    /// element in GameController's show list before recording it, and repeat calls return early.
    /// </summary>
    public void SetUpgradeShopElementOpened(TypeImprovement upgradeShopElem)
    {
        if (playerProgressData.OpenedUpgradeShopElements.Contains(upgradeShopElem))
            return;
        GameController.Instance.GetUpgradeShopButton().SetAttention(true);
        GameController.Instance.GetListImprovementsToShow().Add(upgradeShopElem);
        playerProgressData.OpenedUpgradeShopElements.Add(upgradeShopElem);
    }

    public int GetCountPassedTutorialScenarios() => playerProgressData.PassedTutorialScenarios.Count;
}
