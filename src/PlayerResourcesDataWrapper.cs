/*
 * Wraps the saved player resources: coin and diamond balances, owned cats, capsules, and hats
 * bought per cat and universe. Balances live in SDouble fields copied from the record at
 * construction. Changes reach the record only when RefreshSaveMoney copies them back. Adding and
 * removing money raise events unless the visual flag is false. For hats, the first entry of a
 * cat's BoughtHats list is the one it wears.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class PlayerResourcesDataWrapper
{
    private readonly PlayerResourcesData playerResourcesData;
    /// <summary>
    /// Holds the rate already multiplied by the bonus factor, not the raw value that was set.
    /// </summary>
    private float coinsPerSecond;

    public event Action CoinsPerSecondChangedEvent;

    public event Action<double, TypeMoney> AddMoneyEvent;

    public event Action<double, TypeMoney> RemoveMoneyEvent;

    public event Action DoubleCoinsTimeChangedEvent;

    /// <summary>
    /// These working balances replace the record's values until RefreshSaveMoney writes them back.
    /// </summary>
    private SDouble sCoins;
    private SDouble sDiamond;

    public PlayerResourcesDataWrapper(PlayerResourcesData playerResourcesData)
    {
        this.playerResourcesData = playerResourcesData;
        if (playerResourcesData.Capsules == null)
            playerResourcesData.Capsules = new List<CapsuleItem>();
        if (playerResourcesData.Cats == null)
            playerResourcesData.Cats = new List<CatItem>();
        if (playerResourcesData.BoughtHatsForEachCatInUniverse == null)
            playerResourcesData.BoughtHatsForEachCatInUniverse = new List<HatsOfCatItem>();
        sCoins = playerResourcesData.Money;
        sDiamond = playerResourcesData.Diamonds;
    }

    public float CoinsPerSecond
    {
        get => coinsPerSecond;
        set
        {
            // The getter returns the boosted rate; setting 10 with a factor of 2 reads back as 20,
            // so assigning the getter's value back to the setter multiplies it again.
            coinsPerSecond = value * PlayerData.GetBonusCoinFactor;
            CoinsPerSecondChangedEvent?.Invoke();
        }
    }

    public void RemoveAllCatsAndCapsules()
    {
        playerResourcesData.Cats.Clear();
        playerResourcesData.Capsules.Clear();
    }

    /// <summary>
    /// The sign of count is not checked. A money type other than Coin or Diamond changes nothing
    /// but still raises the event when visual is true.
    /// </summary>
    public void AddMoney(double count, TypeMoney typeGoods, bool visual = true)
    {
        switch (typeGoods)
        {
            case TypeMoney.Coin:
                sCoins += count;
                break;
            case TypeMoney.Diamond:
                sDiamond += count;
                break;
        }
        if (visual)
            AddMoneyEvent?.Invoke(count, typeGoods);
    }

    /// <summary>
    /// hardRemove skips the balance check and always returns true. Otherwise a short balance
    /// returns false and leaves everything unchanged.
    /// </summary>
    public bool RemoveMoney(double count, TypeMoney typeGoods, bool visual = true, bool hardRemove = false)
    {
        if (hardRemove)
        {
            HardRemoveMoney(count, typeGoods, visual);
            return true;
        }
        if (!IsEnoughtMoneyForRemove(count, typeGoods))
            return false;
        switch (typeGoods)
        {
            case TypeMoney.Coin:
                sCoins -= count;
                break;
            case TypeMoney.Diamond:
                sDiamond -= count;
                break;
        }
        if (visual)
            RemoveMoneyEvent?.Invoke(count, typeGoods);
        return true;
    }

    /// <summary>
    /// Subtracts and floors the balance at zero; 30 coins minus 50 leaves 0, while the event still
    /// reports 50.
    /// </summary>
    private void HardRemoveMoney(double count, TypeMoney typeGoods, bool visual = true)
    {
        switch (typeGoods)
        {
            case TypeMoney.Coin:
                sCoins -= count;
                if (sCoins <= 0.0)
                    sCoins = 0;
                break;
            case TypeMoney.Diamond:
                sDiamond -= count;
                if (sDiamond <= 0.0)
                    sDiamond = 0;
                break;
        }
        if (visual)
            RemoveMoneyEvent?.Invoke(count, typeGoods);
    }

    public bool IsEnoughtMoneyForRemove(double count, TypeMoney typeGoods)
    {
        switch (typeGoods)
        {
            case TypeMoney.Coin:
                return sCoins >= count;
            case TypeMoney.Diamond:
                return sDiamond >= count;
            default:
                return false;
        }
    }

    public double Coins => sCoins;
    /// <summary>
    /// The cast drops any fractional diamonds.
    /// </summary>
    public ulong Diamonds => (ulong)sDiamond;

    public void RefreshSaveMoney()
    {
        // This is the only place the working balances are copied back into the saved record.
        playerResourcesData.Diamonds = (ulong)sDiamond;
        playerResourcesData.Money = sCoins;
    }

    public void AddNewCapsule(CapsuleItem capsule) => playerResourcesData.Capsules.Add(capsule);
    /// <summary>
    /// Returns the first capsule with the index, or null. With withRemove, every capsule with that
    /// index is removed, and the found object is still returned.
    /// </summary>
    public CapsuleItem GetCapsule(int index, bool withRemove = false)
    {
        CapsuleItem capsuleItem = playerResourcesData.Capsules.FirstOrDefault(
          x => x.Index == index);
        if (withRemove)
            playerResourcesData.Capsules.RemoveAll(x => x.Index == index);
        return capsuleItem;
    }

    public CapsuleItem[] GetCapsulesArray() => playerResourcesData.Capsules.ToArray();
    public int GetCountCapsules => playerResourcesData.Capsules.Count;

    public void AddNewCat(CatItem cat) => playerResourcesData.Cats.Add(cat);
    public void RemoveCat(CatItem cat) => playerResourcesData.Cats.Remove(cat);

    public void RemoveAllCatsInRegion(int idRegion)
    {
        playerResourcesData.Cats.RemoveAll(x => x.IdRegion == idRegion);
    }

    public CatItem[] GetCatsInRegion(int idRegion)
    {
        return playerResourcesData.Cats.Where(
          x => x.IdRegion == idRegion).ToArray();
    }

    public int GetCountCatsById(int idCat)
    {
        return playerResourcesData.Cats.Count(x => x.Id == idCat);
    }

    public int GetCountCatsByRegion(int idRegion)
    {
        int countCatsByRegion = 0;
        for (int index = 0; index < playerResourcesData.Cats.Count; ++index)
        {
            if (playerResourcesData.Cats[index].IdRegion == idRegion)
                ++countCatsByRegion;
        }
        return countCatsByRegion;
    }

    public string GetListOfIdCatsInRegion(int idRegion)
    {
        return string.Join(" | ", playerResourcesData.Cats.Where(
          x => x.IdRegion == idRegion).Select(
          x => x.Id.ToString()).ToArray());
    }

    public bool IsHatBoughtForCat(int idCat, int idHat)
    {
        return IsHatBoughtForCat(PlayerData.PlayerProgressData.GetActualUniverse, idCat, idHat);
    }

    public bool IsHatBoughtForCat(int idUniverse, int idCat, int idHat)
    {
        // Hat 0 counts as owned for every cat.
        if (idHat == 0)
            return true;
        HatsOfCatItem hatsOfCatItem = GetHatsOfCatItem(idUniverse, idCat);
        return hatsOfCatItem != null && hatsOfCatItem.BoughtHats.Contains(idHat);
    }

    /// <summary>
    /// A cat's first purchase creates its entry with hat 0 at the front, so the worn hat stays 0
    /// until SetHatAsActualForCat runs. Repeat purchases are not checked for duplicates.
    /// </summary>
    public void AddHatForCat(int idUniverse, int idCat, int idHat)
    {
        HatsOfCatItem hatsOfCatItem = GetHatsOfCatItem(idUniverse, idCat);
        if (hatsOfCatItem == null)
        {
            hatsOfCatItem = new HatsOfCatItem();
            hatsOfCatItem.IdUniverse = idUniverse;
            hatsOfCatItem.IdCat = idCat;
            hatsOfCatItem.BoughtHats = new List<int> { 0 };
            playerResourcesData.BoughtHatsForEachCatInUniverse.Add(hatsOfCatItem);
        }
        hatsOfCatItem.BoughtHats.Add(idHat);
    }

    private HatsOfCatItem GetHatsOfCatItem(int idUniverse, int idCat)
    {
        return playerResourcesData.BoughtHatsForEachCatInUniverse.FirstOrDefault(
          x => x.IdUniverse == idUniverse && x.IdCat == idCat);
    }

    /// <summary>
    /// Swaps the chosen hat into index 0, which is where GetActualHatOfCat reads. It throws
    /// UnityException when the hat is not in the list. It returns early when there is no entry and
    /// idHat is 0, since hat 0 is already the default.
    /// </summary>
    public void SetHatAsActualForCat(int idUniverse, int idCat, int idHat)
    {
        HatsOfCatItem hatsOfCatItem = GetHatsOfCatItem(idUniverse, idCat);
        if (hatsOfCatItem == null && idHat == 0)
            return;
        int index = hatsOfCatItem.BoughtHats.FindIndex(x => x == idHat);
        if (index == -1)
            throw new UnityException("PlayerResourcesDataWrapper.SetHatAsActualForCat method. Index not found.");
        int boughtHat = hatsOfCatItem.BoughtHats[index];
        hatsOfCatItem.BoughtHats[index] = hatsOfCatItem.BoughtHats[0];
        hatsOfCatItem.BoughtHats[0] = boughtHat;
    }

    public int GetActualHatOfCat(int idUniverse, int idCat)
    {
        HatsOfCatItem hatsOfCatItem = GetHatsOfCatItem(idUniverse, idCat);
        // A cat with no hat entry wears hat 0.
        return hatsOfCatItem != null ? hatsOfCatItem.BoughtHats[0] : 0;
    }
}
