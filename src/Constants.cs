/*
 * Compile-time settings shared across the game: region and merge limits, scale and timing values,
 * remote sheet addresses for store and improvement data, and the storage keys used for cached
 * sheet values, upgrade levels and save data. Values are inlined wherever they are used, so
 * changing one needs a rebuild of every place that reads it.
 */
using UnityEngine;

public static class Constants {
    public const int MaxNumberOfObjectsInRegion = 16;

    public const float RadiusOfMergeCats = 4f;
    public const int CatsInEachRegion = 6;

    public const float BaseScaleFactor = 0.276f;

    public const int MaxNumberOfRegion = 5;

    public const float TimeOfChangingBackgrounds = 1f;
    /// <summary>
    /// Two hours in seconds: 2 * 60 * 60 = 7200.
    /// </summary>
    public const long DoubleCoinsTime = 2 * 60 * 60;

    public const float RemoteSettingsManagerTimeout = 5f;
    public const string StoreItemsUrl =
        "https://sheets.example/store-items/pub?gid=0&single=true&output=csv";
    public const string ImprovementsDBUrl =
        "https://sheets.example/improvements/pub?gid=1223840790&single=true&output=csv";
    public const string ManagedImprovementsDBValuesPrefsKey = "managedImprovementsDBValues";
    public const string ManagedStoreItemsDBValuesPrefsKey = "managedStoreItemsDBValues";

    public const string ManagedDropChanceCrystal = "dropChanceCrystal";
    public const string UpgradeRockettimeLevelX = "UpgradeRockettimeLevelX";
    public const string UpgradeCoincollectorLevelX = "UpgradeCoincollectorLevelX";
    public const string UpgradeCatlevelLevelX = "UpgradeCatlevelLevelX";
    public const string UpgradeUseMagnetTimeLevelX = "UpgradeUseMagnetTimeLevelX";

    public const int VersionSaveData = 2;
    /// <summary>
    /// The regular save and the doubtful save use separate keys, so one can be written or deleted
    /// without touching the other.
    /// </summary>
    public const string PrefsSaveKey = "Data";
    public const string PrefsDoubtfulSaveKey = "DoubtfulData";
    public const string IosPrefixKey = "DORDEVEL_CLOUD_";

    public const float SoundVolumeMax = 1f;
    public const float MusicVolumeMax = 1f;
}
