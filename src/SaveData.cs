/*
 * Root serializable save object holding a version, a save counter, volumes, an ads flag, the last
 * save time and five data sections, each created by the constructor. UpdateSave moves an older
 * version toward Constants.VersionSaveData.
 */
using System;
using UnityEngine;

[Serializable]
public class SaveData
{
    private int version = Constants.VersionSaveData;

    public uint SaveCount = 0;

    public float MusicVolume;
    public float SoundVolume;

    public bool NoAds = false;
    public DateTime LastSave = DateTime.MinValue;

    public PlayerResourcesData  ResourcesData;
    public PlayerProgressData   ProgressData;
    public PlayerStatisticData  StatisticData;
    public PlayerGraphicSettings GraphicSettings;
    public PlayerTimersData     TimersData;

    public SaveData()
    {
        ResourcesData = new PlayerResourcesData();
        ProgressData = new PlayerProgressData();
        StatisticData = new PlayerStatisticData();
        GraphicSettings = new PlayerGraphicSettings();
        TimersData = new PlayerTimersData();
    }

    public void UpdateSave()
    {
        if (version == Constants.VersionSaveData)
        {
            return;
        }
        else if (version < Constants.VersionSaveData)
        {
            // Upgrading from version 1 replaces the timer section with an empty one.
            if (version == 1)
            {
                TimersData = new PlayerTimersData();
            }

            // Advances only one step per call, so a save two versions behind is still one behind
            // after a single call.
            version++;
        }
    }
}
