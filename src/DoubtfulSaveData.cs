/// <summary>
/// Serializable holder for legacy-format progress values, filled by OldestSavesImporter from old
/// PlayerPrefs keys and saved under its own "DoubtfulData" key.
/// PlayerData.UpdateDataOfSaveDataModel moves each group into SaveData and then marks it done by
/// nulling the array or setting the number to -1, so a reloaded copy is not converted again.
/// </summary>
[System.Serializable]
public class DoubtfulSaveData
{
    #region Converting Data
    public int MoneyPerSecond = 0;
    public int LevelOfUniverse = 0;
    public int[] CrateAtGameArray = new int[100];
    public int[] CatAtGameArray = new int[100];
    public int[] CatPurchasedArray = new int[100];
    public int NumberOfOpenedTransition = 0;

    public bool[] TutorStepArray = new bool[6];

    public bool HatShopTutor = false;
    /// <summary>
    /// Indexed as [cat, hat]; the conversion reads hats 1 to 99 for the first 25 cats only.
    /// </summary>
    public bool[,] HatsBought = new bool[100, 100];
    public int[] OrganicHatForCatArray = new int[100];

    public int MaxLevelCat = 0;
    /// <summary>
    /// -1 - Not needed
    /// 0 - Level 2
    /// 1 - Level 3
    /// Etc.
    /// </summary>
    public int MaxLevelCatUpgrade = 0;


    #region OfferData
    public bool OfferActive = false;
    public bool OfferBuy = false;
    public int OfferLevelCat = 0;
    #endregion OfferData

    public int AllowedAdsCatCount = 0;
    public int CatsOpened = 0;
    public int AllowedAdsCatId = 0;

    public ulong TimeMultifishSet = 0;
    public ulong LastTimeStamp = 0;
    public ulong LastCrateGeneratedTimeStamp = 0;
    public ulong LastAllowedAdsCatsGenerated = 0;
    public ulong TimeOffer =0;
    public ulong TimeMagneto = 0;
    #endregion
}
