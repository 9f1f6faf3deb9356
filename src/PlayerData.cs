/*
 * Static entry point to the player's saved state. Init builds the single instance once, loads or
 * creates the save, wraps its sections and converts legacy fields. Loading uses an existing "Data"
 * save, may read from iCloud first, and chooses between the local and cloud copies by SaveCount;
 * with no save it imports the oldest PlayerPrefs format or applies defaults. The static wrapper
 * fields expose each SaveData section to the rest of the game, and Save writes both the main save
 * and the legacy holder and optionally pushes them to the cloud. Anything that reads the wrappers
 * or volumes needs Init to have run first.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Dordevel;

public class PlayerData
{
    /// <summary>
    /// Holds both save objects; it stays null until Init runs, which is what IsInited reports.
    /// </summary>
    private static PlayerData instance;

    private DoubtfulSaveData playerDoubtfulSaveData;
    private SaveData playerSave;

    public static bool Root = false;

    public static PlayerGraphicSettingsWrapper PlayerGraphicSettings;
    public static PlayerStatisticDataWrapper PlayerStatisticData;
    public static PlayerProgressDataWrapper PlayerProgressData;
    public static PlayerResourcesDataWrapper PlayerResourcesData;
    public static PlayerTimersDataWrapper PlayerTimersDataWrapper;

    /// <summary>
    /// Read from PlayerPrefs when the class is first used; a missing key counts as ads on.
    /// </summary>
    private static bool isAdsActive = (PlayerPrefs.GetInt("IsAdsActive", 1) == 1) ? true : false;
    public static int ActualRegion = 0;

    public static bool IsAdsActive
    {
        get { return false; }
        set 
        {
            // Writes to PlayerPrefs and saves at once, but only when the value actually changes.
            if (isAdsActive != value)
            {
                isAdsActive = value;
                PlayerPrefs.SetInt("IsAdsActive", (isAdsActive) ? 1 : 0);
                PlayerPrefs.Save();
            }
        }
    }
    public static bool IsInited => instance != null;

    public static bool IsMagnetActivated = false;

    public static bool Init()
    {
        // Second and later calls do nothing and return false, so the instance and wrappers are
        // built once.
        if (instance != null) return false;

        instance = new PlayerData();
        // Order matters: the save must be loaded before its sections are wrapped, and the legacy
        // conversion calls PlayerProgressData, so it must run after InitWrappers.
        LoadAndCheckSave();
        InitWrappers();
        UpdateDataOfSaveDataModel();
        return true;
    }

    private static void InitWrappers()
    {
        // Wrappers are built over the sections of the save chosen by LoadAndCheckSave, and this is
        // the only place they are created.
        PlayerGraphicSettings = new PlayerGraphicSettingsWrapper(instance.playerSave.GraphicSettings);
        PlayerStatisticData = new PlayerStatisticDataWrapper(instance.playerSave.StatisticData);
        PlayerProgressData = new PlayerProgressDataWrapper(instance.playerSave.ProgressData);
        PlayerResourcesData = new PlayerResourcesDataWrapper(instance.playerSave.ResourcesData);
        PlayerTimersDataWrapper = new PlayerTimersDataWrapper(instance.playerSave.TimersData);

    }

    private static void LoadAndCheckSave()
    {
        #region Cloud check
        // When no local "Data" save exists and iCloud is enabled, the cloud is read first so the
        // check below can find a cloud save.
        if (!SaveController.HasSaveGame("Data") && PlayerPrefsICloud.IsCloudEnabled())
            PlayerPrefsICloud.ReadFromCloud();
        #endregion

        if (!SaveController.HasSaveGame("Data"))
        {
            // A brand new player gets a default legacy holder too; its 0 and non-null defaults
            // still pass through the conversion in UpdateDataOfSaveDataModel.
            instance.playerSave = new SaveData();
            instance.playerDoubtfulSaveData = new DoubtfulSaveData();

            if (OldestSavesImporter.HasOldestSaves())
            {
                OldestSavesImporter.ConvertOldestSavesToNewFormat(instance.playerSave, instance.playerDoubtfulSaveData);
                // The graphics settings are set to the recommended ones and the result is saved at
                // once, because the import ended by calling SaveController.DeleteAll.
                instance.playerSave.GraphicSettings.GraphicQualitySettings = GraphicSettings.GetRecomendedGraphicSettings();
                Save();
            }
            else
            {
                SetDefaultSettings(instance.playerSave);
            }
        }
        else
        {
            SaveData localSave = SaveController.LoadPrefData<SaveData>("Data");
            DoubtfulSaveData localDoubtfulSave = SaveController.LoadPrefData<DoubtfulSaveData>("DoubtfulData");

            // A stored save with SaveCount 0 is treated as new: both objects are replaced and
            // defaults are applied.
            if (localSave.SaveCount == 0)
            {
                instance.playerSave = new SaveData();
                instance.playerDoubtfulSaveData = new DoubtfulSaveData();
                SetDefaultSettings(instance.playerSave);
            }
            else 
            {
                #region ICLoud Load
                // The local copies were read before this; "Data" and "DoubtfulData" are read again
                // afterwards and used as the cloud copies.
                if (PlayerPrefsICloud.IsCloudEnabled())
                    PlayerPrefsICloud.ReadFromCloud();
                #endregion

                SaveData cloudSave = SaveController.LoadPrefData<SaveData>("Data");
                DoubtfulSaveData cloudDoubtfulSave = SaveController.LoadPrefData<DoubtfulSaveData>("DoubtfulData");

                // The legacy holder is taken from the same side as the winning save, found by a
                // reference check.
                instance.playerSave = GetActualSave(localSave, cloudSave);
                instance.playerDoubtfulSaveData = localSave == instance.playerSave ? localDoubtfulSave : cloudDoubtfulSave;

                // Upgrades the chosen save's version in place before the wrappers are built.
                instance.playerSave.UpdateSave();
            }
        }
    }

    private static void SetDefaultSettings(SaveData saves)
    {
        saves.SoundVolume = Constants.SoundVolumeMax;
        saves.MusicVolume = Constants.MusicVolumeMax;

        // New players start with 5 diamonds and no money.
        saves.ResourcesData.Diamonds = 5u;
        saves.ResourcesData.Money = 0u;
        saves.GraphicSettings.GraphicQualitySettings = GraphicSettings.GetRecomendedGraphicSettings();
    }

    private static SaveData GetActualSave(SaveData current, SaveData fromICloud)
    {
        // Ties keep the local copy. Example: local 7 and cloud 9 give the cloud copy; 9 and 9 give
        // the local one.
        if (current.SaveCount >= fromICloud.SaveCount) return current;
        return fromICloud;
    }

    private static void UpdateDataOfSaveDataModel()
    {
        #region Converting Old Crates
        // Each stored count becomes that many capsules with no position, each taking the next
        // capsule index; the array is then nulled so the conversion runs only once.
        if (instance.playerDoubtfulSaveData.CrateAtGameArray != null)
        {
            for (int i = 0; i < instance.playerDoubtfulSaveData.CrateAtGameArray.Length; i++)
                for (int j = 0; j < instance.playerDoubtfulSaveData.CrateAtGameArray[i]; j++)
                {
                    CapsuleItem newCapsule = new CapsuleItem
                    {
                        Index = PlayerProgressData.GetNextIndexCapsule,
                        Position = null
                    };

                    instance.playerSave.ResourcesData.Capsules.Add(newCapsule);
                }
            instance.playerDoubtfulSaveData.CrateAtGameArray = null;
        }
        #endregion
        #region Converting Old Cats
        if (instance.playerDoubtfulSaveData.CatAtGameArray != null)
        {
            // Index 0 is skipped and slot i becomes cat id i - 1, so a count of 2 at index 3 adds
            // two cats with id 2, each with its region looked up through
            // CatsAndUniversesDB.GetCatInfo(0, 2).
            for (int i = 1; i < instance.playerDoubtfulSaveData.CatAtGameArray.Length; i++)
            {
                for (int j = 0; j < instance.playerDoubtfulSaveData.CatAtGameArray[i]; j++)
                {
                    CatItem newCat = new CatItem
                    {
                        Id = i - 1,
                        IdRegion = CatsAndUniversesDB.GetCatInfo(0, i - 1).IdRegion,
                        Position = null
                    };

                    instance.playerSave.ResourcesData.Cats.Add(newCat);
                }
            }
            instance.playerDoubtfulSaveData.CatAtGameArray = null;
        }
        // -1 marks this conversion as done. The count is raised by one, plus MaxLevelCatUpgrade
        // when the total is 25 or less and that value is positive, which also adds cat 24 in
        // region 4. A new player's 0 becomes one region holding one opened cat.
        if (instance.playerDoubtfulSaveData.CatsOpened != -1)
        {
            instance.playerDoubtfulSaveData.CatsOpened++;
            if (instance.playerDoubtfulSaveData.CatsOpened <= 25 && instance.playerDoubtfulSaveData.MaxLevelCatUpgrade > 0)
            {
                instance.playerDoubtfulSaveData.CatsOpened += instance.playerDoubtfulSaveData.MaxLevelCatUpgrade;
                CatItem crazyCat = new CatItem
                {
                    Id = 24,
                    IdRegion = 4,
                    Position = null
                };
                instance.playerSave.ResourcesData.Cats.Add(crazyCat);
            }

            int countRegions = Mathf.CeilToInt(instance.playerDoubtfulSaveData.CatsOpened / (float)Constants.CatsInEachRegion);
            // Replaces any existing region list; the capacity only reserves space.
            instance.playerSave.ProgressData.OpenedCatsInRegion = new List<RegionInfo>(Constants.MaxNumberOfRegion);
            for (int i = 0; i < countRegions; i++)
            {
                instance.playerSave.ProgressData.OpenedCatsInRegion.Add(new RegionInfo());
                for (int j = 0; j < Constants.CatsInEachRegion; j++)
                {
                    instance.playerSave.ProgressData.OpenedCatsInRegion[i].OpenedCats.Add(new OpenedCatInfo());
                    // The counter is spent as entries are added. When it reaches zero the inner
                    // loop stops, and the outer loop ends as well, because countRegions was
                    // derived from the same total.
                    --instance.playerDoubtfulSaveData.CatsOpened;

                    if (instance.playerDoubtfulSaveData.CatsOpened == 0) break;
                }
            }

            instance.playerDoubtfulSaveData.MaxLevelCatUpgrade = -1;

            // When the rounded region count is 0, a single region with one opened cat is added
            // instead.
            if (countRegions == 0)
            {
                RegionInfo regInf = new RegionInfo();
                regInf.OpenedCats.Add(new OpenedCatInfo());
                instance.playerSave.ProgressData.OpenedCatsInRegion.Add(regInf);
            }

            instance.playerDoubtfulSaveData.CatsOpened = -1;
        }
        #endregion
        #region Converting Old LevelOfUniverse
        // The old level becomes the only entry of a new LevelsOfUniverses list, and -1 then marks
        // it as converted.
        if (instance.playerDoubtfulSaveData.LevelOfUniverse != -1)
        {
            instance.playerSave.ProgressData.LevelsOfUniverses = null;
            instance.playerSave.ProgressData.LevelsOfUniverses = new List<int>() { instance.playerDoubtfulSaveData.LevelOfUniverse };

            instance.playerDoubtfulSaveData.LevelOfUniverse = -1;
        }
        #endregion

        #region Converting Old CatsPurchased
        if (instance.playerDoubtfulSaveData.CatPurchasedArray != null)
        {
            instance.playerSave.ProgressData.CountOfBoughtCats = new List<int>();
            // Only the first 25 purchase counts are carried over, into the obsolete
            // CountOfBoughtCats list.
            for (int i = 0; i < 25; i++)
            {
                instance.playerSave.ProgressData.CountOfBoughtCats.Add(instance.playerDoubtfulSaveData.CatPurchasedArray[i]);
            }
            instance.playerDoubtfulSaveData.CatPurchasedArray = null;
        }
        #endregion

        #region Cross Bought Hats to New Model
        if (instance.playerDoubtfulSaveData.HatsBought != null)
        {
            instance.playerSave.ResourcesData.BoughtHatsForEachCatInUniverse = new List<HatsOfCatItem>();
            // For each of the first 25 cats, hats 1 to 99 are appended after the default 0 when
            // bought, and then the organic hat is moved to the front. Example: bought {3, 7} with
            // organic hat 7 gives [7, 0, 3].
            for (int i = 0; i < 25; i++)
            {
                HatsOfCatItem hatOfCat = new HatsOfCatItem();
                hatOfCat.IdCat = i;

                for (int j = 1; j < 100; j++)
                {
                    if (instance.playerDoubtfulSaveData.HatsBought[i, j])
                        hatOfCat.BoughtHats.Add(j);
                }

                instance.playerSave.ResourcesData.BoughtHatsForEachCatInUniverse.Add(hatOfCat);

                int currentHat = instance.playerDoubtfulSaveData.OrganicHatForCatArray[i];

                hatOfCat.BoughtHats.Remove(currentHat);
                hatOfCat.BoughtHats.Insert(0, currentHat);
            }

            instance.playerDoubtfulSaveData.HatsBought = null;
            instance.playerDoubtfulSaveData.OrganicHatForCatArray = null;
        }
        #endregion
        #region Cross Tutorial States to new Model
        if (instance.playerDoubtfulSaveData.TutorStepArray != null)
        {
            // All tutorial scenario values except the first one returned by Enum.GetValues.
            TypeTutorialScenario[] bufferOfTutorials = Enum.GetValues(typeof(TypeTutorialScenario)).Cast<TypeTutorialScenario>().Skip(1).ToArray();

            for (int i = 0; i < instance.playerDoubtfulSaveData.TutorStepArray.Length; i++)
            {
                if (i + 1 != instance.playerDoubtfulSaveData.TutorStepArray.Length)
                {
                    // A step stays set only when the next step is also set.
                    instance.playerDoubtfulSaveData.TutorStepArray[i] &= instance.playerDoubtfulSaveData.TutorStepArray[i + 1];
                }
                else
                {
                    // The last step is cleared when 8 or fewer cats are open.
                    if (PlayerProgressData.GetCountOpenedCats() <= 8 && instance.playerDoubtfulSaveData.TutorStepArray[i])
                    {
                        instance.playerDoubtfulSaveData.TutorStepArray[i] = false;
                    }
                }

                if (instance.playerDoubtfulSaveData.TutorStepArray[i])
                {
                    if (i == 4 && !instance.playerDoubtfulSaveData.TutorStepArray[5])
                        break;

                    // Steps 0 to 2 map to the same position in the trimmed array, while later
                    // steps skip one: step 3 goes to position 4 and step 5 to position 6.
                    PlayerProgressData.SetTypeTutorialScenarioAsPass(i < 3 ? bufferOfTutorials[i] : bufferOfTutorials[i + 1]);
                }
            }

            instance.playerDoubtfulSaveData.TutorStepArray = null;
        }
        #endregion
    }

    public static void Save()
    {
        // Timers are saved first when a TimeController exists, and money is refreshed into the
        // save before anything is written.
        if (TimeController.Instance != null) TimeController.Save();
        #region Cloud save
        if (PlayerResourcesData != null)
            PlayerResourcesData.RefreshSaveMoney();

        instance.playerSave.LastSave = DateTime.Now;
        // SaveCount grows with every save; GetActualSave compares it between the local and cloud
        // copies, and LoadAndCheckSave treats 0 as no save.
        instance.playerSave.SaveCount++;

        SaveController.SavePrefData("Data", instance.playerSave);
        SaveController.SavePrefData("DoubtfulData", instance.playerDoubtfulSaveData);

        if (PlayerPrefsICloud.IsCloudEnabled())
            PlayerPrefsICloud.SaveToCloud();
        #endregion
    }

    public static void ClearICloude()
    {
    }

    public static float SoundVolume
    {
        get { return instance.playerSave.SoundVolume; }
        set
        {
            instance.playerSave.SoundVolume = value;
            Debug.Log(instance.playerSave.SoundVolume);
        }
    }
    public static float MusicVolume
    {
        get { return instance.playerSave.MusicVolume; }
        set
        {
            instance.playerSave.MusicVolume = value;
        }
    }

    public static DoubtfulSaveData GetDoubtfulSaveData => instance.playerDoubtfulSaveData;


    /// <summary>
    /// The factor is 2 while the double-coins timer runs, otherwise 1, multiplied by 1 + 0.3 per
    /// university level of the active universe; level 2 with the timer gives 2 × 1.6 = 3.2.
    /// </summary>
    public static float GetBonusCoinFactor => (TimeController.Instance.GetTimer(TypeTimer.DoubleCoinsTimer) == null ? 1f : 2f) * (1 + .3f * PlayerProgressData.GetLevelUniversity(PlayerProgressData.GetActualUniverse));

    public static DateTime GetTimeOfLastSave => instance.playerSave.LastSave;
}
