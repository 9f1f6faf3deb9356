/*
 * The levels of each laboratory improvement. Level 0 is what a new player has; a level past the
 * last one answers null. Value means, by type: CreatingCapsuleTime the seconds between capsules;
 * AutoCollectCoins the kitty bank in tens of minutes (shown as Value * 10); StartCatLevel the
 * level of a new cat; UseMagnetTime the seconds between UFO magnets less one (shown as Value + 1);
 * ChanceToGetHigherCatLevel the percent chance that a merge gives a cat one level higher.
 * The remote table (PlayerPrefs key managedImprovementsDBValues) holds two lines of description,
 * then one line per improvement: its type name, then the price of each level from level 0.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

[Serializable]
public class ImprovementLevelInfo
{
    public float Value;
    public double Price;
    public TypeMoney TypeMoney;
}

[CreateAssetMenu(menuName = "GameConfigs/Base/ImprovementsDB")]
public class ImprovementsDB : ScriptableObject
{
    [Serializable]
    public class ImprovementItem
    {
        public TypeImprovement Type;
        public List<ImprovementLevelInfo> Levels;
    }

    private static ImprovementsDB current;

    private static ImprovementsDB Current
    {
        get
        {
            return current ?? Init();
        }
    }

    public List<ImprovementItem> All;

    private static ImprovementsDB Init()
    {
        current = Resources.LoadAll<ImprovementsDB>(string.Empty)[0];

        if (PlayerPrefs.HasKey("managedImprovementsDBValues"))
            UpdateWithSideData();

        return current;
    }

    public static void CallUpdateValues()
    {
        if (current != null)
            UpdateWithSideData();
        else
            Init();
    }

    private static void UpdateWithSideData()
    {
        string allItemsValues = PlayerPrefs.GetString("managedImprovementsDBValues");
        string[] itemsSplited = allItemsValues.Split(new[] {'\n'});

        //skiping 2 lines of description
        for (int i = 2; i < itemsSplited.Length; i++)
        {
            string[] noteSplitted = itemsSplited[i].Trim().Split(new[] {','});
            string dictKey = noteSplitted[0];

            string[] noteValues = noteSplitted.Skip(1).Where(x => !string.IsNullOrEmpty(x)).ToArray();

            var currentItem = Current.All.First(x => x.Type.ToString() == dictKey);
            for (int level = 0; level < noteValues.Length && level < currentItem.Levels.Count; level++)
            {
                currentItem.Levels[level].Price = Convert.ToDouble(noteValues[level], System.Globalization.CultureInfo.InvariantCulture);
            }
        }
    }

    public static ImprovementLevelInfo GetImprovementLevelInfo(TypeImprovement type, int level)
    {
        List<ImprovementLevelInfo> levels = Current.All.Find(x => x.Type == type).Levels;
        return level < levels.Count ? levels[level] : null;
    }

    public static bool IsEnoughMoneyForBuySomething()
    {
        foreach (ImprovementItem item in Current.All)
        {
            if (!PlayerData.PlayerProgressData.IsUpgradeShopElemOpened(item.Type))
                continue;

            ImprovementLevelInfo nextLevel = GetImprovementLevelInfo(item.Type, PlayerData.PlayerProgressData.GetImprovementData(item.Type).Level + 1);
            if (nextLevel != null && PlayerData.PlayerResourcesData.IsEnoughtMoneyForRemove(nextLevel.Price, nextLevel.TypeMoney))
                return true;
        }
        return false;
    }
}
