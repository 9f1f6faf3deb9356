/*
 * Serializable progress section of the save: improvement levels, opened cats grouped by region,
 * universe levels, purchase counts, passed tutorials and opened shop elements. The constructor
 * creates every list except CountOfBoughtCatsForMoney, which it leaves null.
 */
using System;
using System.Collections.Generic;

[Serializable]
public class PlayerProgressData
{
    public List<ImprovementData> improvements;
    public List<RegionInfo> OpenedCatsInRegion;
    public List<int> LevelsOfUniverses;
    public List<CountBoughtCats> CountOfBoughtCatsForMoney;
    public List<TypeTutorialScenario> PassedTutorialScenarios;
    public List<TypeImprovement> OpenedUpgradeShopElements;

    [Obsolete("It's not using more. Use CountOfBoughtCatsForMoney list")]
    public List<int> CountOfBoughtCats;
    [Obsolete("It's not using more. Use OpenedCatsInRegion list")]
    public List<int> NumberOfOpenedCatsInRegion;

    public int IndexCapsule { get; set; }
    public int ActiveUniverse { get; set; }

    public PlayerProgressData()
    {
        improvements = new List<ImprovementData>();
        // Capacity only; the list starts empty.
        OpenedCatsInRegion = new List<RegionInfo>(Constants.MaxNumberOfRegion);
        LevelsOfUniverses = new List<int>();
        PassedTutorialScenarios = new List<TypeTutorialScenario>();
        OpenedUpgradeShopElements = new List<TypeImprovement>();

        #region Obsolete
        CountOfBoughtCats = new List<int>();
        // The obsolete per-region count list starts with a single entry of 1.
        NumberOfOpenedCatsInRegion = new List<int>(Constants.MaxNumberOfRegion) { 1 };
        #endregion
    }
}

[Serializable]
public class CountBoughtCats
{
    public int ForCoins;
    public int ForDiamonds;
}

[Serializable]
public class OpenedCatInfo
{
    public bool IsShowedInWiki;
    public bool IsBoughtInStore;
    public bool IsSeenInStore;
}

[Serializable]
public class RegionInfo
{
    /// <summary>
    /// One entry per opened cat in the region, filled in order by the legacy conversion.
    /// </summary>
    public List<OpenedCatInfo> OpenedCats = new List<OpenedCatInfo>();
}
