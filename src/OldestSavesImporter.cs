/*
 * Migrates the oldest save format, kept as loose PlayerPrefs keys, into the new SaveData and
 * DoubtfulSaveData objects. HasOldestSaves detects that format by the low half of the coin count.
 * ConvertOldestSavesToNewFormat then fills the legacy holder, improvement levels, volumes,
 * statistics and resources, in that order. All reads happen before the final
 * SaveController.DeleteAll call, and the caller must persist the converted objects afterwards, as
 * PlayerData does by calling Save.
 */
using UnityEngine;

public static class OldestSavesImporter
{
    public static bool HasOldestSaves()
    {
        return PlayerPrefs.HasKey("coins_lowBits");
    }

    public static void ConvertOldestSavesToNewFormat(SaveData save, DoubtfulSaveData doubtfulSave)
    {
        ImportOldestDoubtfulSavesData(doubtfulSave);

        ImportOldestProgressData(save.ProgressData);

        #region setting volumes

        // Volumes start at zero and are raised to the maximum only when the old enabled flag is
        // nonzero; a missing flag counts as off, so each old on/off switch becomes either muted or
        // full volume.
        save.SoundVolume = 0f;
        save.MusicVolume = 0f;

        if (PlayerPrefs.GetInt("soundEnabled", 0) != 0)
        {
            save.SoundVolume = Constants.SoundVolumeMax;
        }
        if (PlayerPrefs.GetInt("musicEnabled", 0) != 0)
        {
            save.MusicVolume = Constants.MusicVolumeMax;
        }

        #endregion setting volumes

        ImportOldestSatisticData(save.StatisticData);

        ImportOldestResourcesData(save.ResourcesData);

        SaveController.DeleteAll();
    }

    private static void ImportOldestSatisticData(PlayerStatisticData statisticData)
    {
        statisticData.IsIntoComicsShown = PlayerPrefs.GetInt("isComicsShown", 0) == 1;
        // A missing key defaults to 1, so a player with no recorded launch still counts as playing
        // for the first time.
        statisticData.IsFirstPlay = PlayerPrefs.GetInt("IsFirstLaunch", 1) == 1;
        statisticData.Session = PlayerPrefs.GetInt("sessionsCount", 0);
    }

    private static void ImportOldestResourcesData(PlayerResourcesData resourcesData)
    {
        int lowCoinBits = PlayerPrefs.GetInt("coins_lowBits", 0);
        int highCoinBits = PlayerPrefs.GetInt("coins_highBits", 0);
        // Rebuilds a 64-bit coin count from two 32-bit halves; the low half is cast through uint
        // so that a negative stored int is not sign-extended into the high bits. Example: high 1
        // and low -1 give 0x1FFFFFFFF, which is 8589934591. The result is stored in a double.
        resourcesData.Money = (((ulong)highCoinBits) << 32) | ((uint)lowCoinBits);
        resourcesData.Diamonds = (ulong)PlayerPrefs.GetInt("crystalls", 0);
    }

    private static void ImportOldestProgressData(PlayerProgressData progressData)
    {
        // Maps three old upgrade level keys onto improvement ids 0, 1 and 2.
        ImportOldestImprovementData(progressData, 0, "upd1lvl");
        ImportOldestImprovementData(progressData, 1, "upd3lvl");
        ImportOldestImprovementData(progressData, 2, "upd4lvl");
    }

    private static void ImportOldestImprovementData(PlayerProgressData progressData, int targetId, string key)
    {
        // GetImprovementData supplies the entry for the id, and AddLevel is called once per stored
        // level, so a stored 3 adds three levels; a missing or negative key adds none.
        PlayerProgressDataWrapper wrapper = new PlayerProgressDataWrapper(progressData);
        ImprovementData targetData = wrapper.GetImprovementData((TypeImprovement)targetId);
        int targetLevel = PlayerPrefs.GetInt(key, 0);
        for (int i = 0; i < targetLevel; i++)
        {
            targetData.AddLevel();
        }
    }

    private static void ImportOldestDoubtfulSavesData(DoubtfulSaveData doubtfulSave)
    {
        doubtfulSave.MoneyPerSecond = PlayerPrefs.GetInt("cps", 0);
        doubtfulSave.NumberOfOpenedTransition = PlayerPrefs.GetInt("isTransitionOpen", 0);
        // A missing key gives -1, not 0, which the offer level fallback below relies on.
        doubtfulSave.MaxLevelCatUpgrade = PlayerPrefs.GetInt("MaxLevelCatUpgrade", -1);

        doubtfulSave.MaxLevelCat = PlayerPrefs.GetInt("maxLevelCat", 0);
        doubtfulSave.LevelOfUniverse = PlayerPrefs.GetInt("UniverseLevel", 0);
        doubtfulSave.CatsOpened = PlayerPrefs.GetInt("catsOpened", 0);
        doubtfulSave.AllowedAdsCatId = PlayerPrefs.GetInt("allowedAdsCatId", 0);
        doubtfulSave.AllowedAdsCatCount = PlayerPrefs.GetInt("allowedAdsCatCount", 0);

        int lowBits = PlayerPrefs.GetInt("timeMultifishSet_lowBits", 0);
        int highBits = PlayerPrefs.GetInt("timeMultifishSet_highBits", 0);
        // Each timestamp is rebuilt from its low and high halves the same way as the coins, with
        // the low half cast to uint first.
        doubtfulSave.TimeMultifishSet = (((ulong)highBits) << 32) | ((ulong)(uint)lowBits);

        lowBits = PlayerPrefs.GetInt("lastTimestamp_lowBits", 0);
        highBits = PlayerPrefs.GetInt("lastTimestamp_highBits", 0);
        doubtfulSave.LastTimeStamp = (((ulong)highBits) << 32) | ((ulong)(uint)lowBits);

        lowBits = PlayerPrefs.GetInt("lastCrateGeneratedTimestamp_lowBits", 0);
        highBits = PlayerPrefs.GetInt("lastCrateGeneratedTimestamp_highBits", 0);
        doubtfulSave.LastCrateGeneratedTimeStamp = (((ulong)highBits) << 32) | ((ulong)(uint)lowBits);

        lowBits = PlayerPrefs.GetInt("lastAllowedAdsCatsGenerated_lowBits", 0);
        highBits = PlayerPrefs.GetInt("lastAllowedAdsCatsGenerated_highBits", 0);
        doubtfulSave.LastAllowedAdsCatsGenerated = (((ulong)highBits) << 32) | ((ulong)(uint)lowBits);

        lowBits = PlayerPrefs.GetInt("timeOfferSet_lowBits", 0);
        highBits = PlayerPrefs.GetInt("timeOfferSet_highBits", 0);
        doubtfulSave.TimeOffer = (((ulong)highBits) << 32) | ((ulong)(uint)lowBits);
        // Without a stored offer time, it is set to three days (259200 seconds) after now, counted
        // in seconds from UpgradeShopPopup.BaseDateTime.
        if (!PlayerPrefs.HasKey("timeOfferSet_lowBits"))
        {
            doubtfulSave.TimeOffer = (ulong)((System.DateTime.Now - UpgradeShopPopup.BaseDateTime).TotalSeconds + 259200);
        }
        lowBits = PlayerPrefs.GetInt("timeMagneto_lowBits", 0);
        highBits = PlayerPrefs.GetInt("timeMagneto_highBits", 0);
        doubtfulSave.TimeMagneto = (((ulong)highBits) << 32) | ((ulong)(uint)lowBits);
        // The magnet timer falls back the same way, two hours (7200 seconds) ahead.
        if (!PlayerPrefs.HasKey("timeMagneto_lowBits"))
        {
            doubtfulSave.TimeMagneto = (ulong)((System.DateTime.Now - UpgradeShopPopup.BaseDateTime).TotalSeconds + 7200);
        }

        #region Cats and Crates
        // Reads 100 slots per table, and each index also reads 100 hat flags, so this loop makes
        // 10,400 PlayerPrefs reads.
        for (int i = 0; i < 100; i++)
        {
            doubtfulSave.CatAtGameArray[i] = PlayerPrefs.GetInt("cat" + i + "atGame");
            doubtfulSave.CrateAtGameArray[i] = PlayerPrefs.GetInt("crate" + i + "atGame");
            doubtfulSave.CatPurchasedArray[i] = PlayerPrefs.GetInt("cat" + i + "purchased");

            doubtfulSave.OrganicHatForCatArray[i] = PlayerPrefs.GetInt("OrganicHat for" + i, 0);

            for (int j = 0; j < 100; j++)
            {
                doubtfulSave.HatsBought[i, j] = PlayerPrefs.GetInt("hatsBought" + i + "for" + j, 0) == 1 ? true : false;
            }
        }
        #endregion Cats and Crates

        #region Tutorial shown state
        // Only the first five of the six tutorial flags are read; TutorStepArray[5] keeps its
        // default of false.
        for (int i = 0; i < 5; i++)
        {
            doubtfulSave.TutorStepArray[i] = PlayerPrefs.GetInt("TutorState" + i, 0) == 1 ? true : false;
        }
        doubtfulSave.HatShopTutor = PlayerPrefs.GetInt("HatShopTutor", 0) == 1 ? true : false;
        #endregion Tutorial shown state

        #region OfferData
        doubtfulSave.OfferActive = PlayerPrefs.GetInt("offerActive", 0) == 1 ? true : false;
        doubtfulSave.OfferBuy = PlayerPrefs.GetInt("offerBuy", 0) == 1 ? true : false;
        // If offerLevelCat is missing, the level comes from MaxLevelCatUpgrade: 4 or less,
        // including the -1 default, gives 0, and above 4 gives 5; otherwise the stored value is
        // used.
        doubtfulSave.OfferLevelCat = !PlayerPrefs.HasKey("offerLevelCat") ? doubtfulSave.MaxLevelCatUpgrade <= 4 ? 0 : 5 : PlayerPrefs.GetInt("offerLevelCat");
        #endregion
    }
}
