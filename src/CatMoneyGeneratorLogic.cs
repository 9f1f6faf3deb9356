/*
 * Spawns pooled coin and diamond pickups for one cat at random points inside a box the caller
 * supplies, and values each coin from the cat's CoinPerSecond.
 */
using UnityEngine;

public class CatMoneyGeneratorLogic : System.IDisposable
{
    #region Private fields

    private CatDBItem actualCatInfo;
    
    #endregion
    
    #region Mono methods

    public CatMoneyGeneratorLogic(CatDBItem actualCatInfo)
    {
        this.actualCatInfo = actualCatInfo;
    }

    #endregion

    #region Public methods

    public void GenerateCoin(Vector3 minimum, Vector3 maximum)
    {
        CoinObjectScript newCoin = MoneyObjectsPool.GetCoinObject();
        // Eighty percent of the time the multiplier is 1, and otherwise it is between 1.5 and 3.
        // For example, CoinPerSecond 10, bonus factor 2 and multiplier 1 give 20; the ulong cast
        // drops any fraction.
        var ofsetOfCoinValue = Random.value > 0.2f ? 1f : Random.value * 1.5f + 1.5f;
        var newValueCoin = actualCatInfo.CoinPerSecond * PlayerData.GetBonusCoinFactor * ofsetOfCoinValue;
        newCoin.Show(GetRandomSpawnPoin(minimum, maximum), (ulong)newValueCoin, string.Format("+{0}", GameHelper.FormatPrice(newValueCoin, true)));
    }

    public void GenerateDiamond(Vector3 minimum, Vector3 maximum, bool addToMoney = true)
    {
        DiamondObjectScript newDiamond = MoneyObjectsPool.GetDiamondObject();
        newDiamond.Show(GetRandomSpawnPoin(minimum, maximum), 1, addToMoney);
    }

    #endregion

    #region Private methods
    
    private Vector3 GetRandomSpawnPoin(Vector3 minimum, Vector3 maximum)
    {
        Bounds bounds = new Bounds();
        bounds.SetMinMax(minimum, maximum);
        
        if (CatsAndUniversesDB.IsLastCatInUniverse(PlayerData.PlayerProgressData.GetActualUniverse, actualCatInfo))
        {
            var updatedSize = bounds.size;
            // For the universe's last cat, setting size keeps the center, so the x range shrinks
            // to its middle third: a box from -3 to 3 becomes -1 to 1.
            updatedSize.x = updatedSize.x / 3;   
            bounds.size = updatedSize;
        }
        
        return new Vector3(
            Random.Range(bounds.min.x, bounds.max.x), 
            Random.Range(bounds.min.y, bounds.max.y), 
            Random.Range(bounds.min.z, bounds.max.z));
    }

    #endregion
    #region IDisposable methods

    public void Dispose()
    {
        actualCatInfo = null;
    }

    #endregion
}
