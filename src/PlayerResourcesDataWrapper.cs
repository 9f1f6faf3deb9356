using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class PlayerResourcesDataWrapper
{
    private readonly PlayerResourcesData playerResourcesData;
    private float coinsPerSecond;

    public event Action CoinsPerSecondChangedEvent;

    public event Action<double, TypeMoney> AddMoneyEvent;

    public event Action<double, TypeMoney> RemoveMoneyEvent;

    public event Action DoubleCoinsTimeChangedEvent;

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
        sCoins = (SDouble)playerResourcesData.Money;
        sDiamond = (SDouble)(double)playerResourcesData.Diamonds;
    }

    public float CoinsPerSecond
    {
        get => coinsPerSecond;
        set
        {
            coinsPerSecond = value * PlayerData.GetBonusCoinFactor;
            Action coinsPerSecondChangedEvent = CoinsPerSecondChangedEvent;
            if (coinsPerSecondChangedEvent == null)
                return;
            coinsPerSecondChangedEvent();
        }
    }

    public void RemoveAllCatsAndCapsules()
    {
        playerResourcesData.Cats.Clear();
        playerResourcesData.Capsules.Clear();
    }

    public void AddMoney(double count, TypeMoney typeGoods, bool visual = true)
    {
        switch (typeGoods)
        {
            case TypeMoney.Coin:
                sCoins = (SDouble)((double)sCoins + count);
                break;
            case TypeMoney.Diamond:
                sDiamond = (SDouble)((double)sDiamond + count);
                break;
        }
        Action<double, TypeMoney> addMoneyEvent = AddMoneyEvent;
        if (addMoneyEvent == null)
            return;
        if (visual)
            addMoneyEvent(count, typeGoods);
    }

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
                sCoins = (SDouble)((double)sCoins - count);
                break;
            case TypeMoney.Diamond:
                sDiamond = (SDouble)((double)sDiamond - count);
                break;
        }
        Action<double, TypeMoney> removeMoneyEvent = RemoveMoneyEvent;
        if (removeMoneyEvent == null)
            return true;
        if (visual)
            removeMoneyEvent(count, typeGoods);
        return true;
    }

    private void HardRemoveMoney(double count, TypeMoney typeGoods, bool visual = true)
    {
        switch (typeGoods)
        {
            case TypeMoney.Coin:
                sCoins = (SDouble)((double)sCoins - count);
                if ((double)sCoins <= 0.0)
                    sCoins = (SDouble)0;
                break;
            case TypeMoney.Diamond:
                sDiamond = (SDouble)((double)sDiamond - count);
                if ((double)sDiamond <= 0.0)
                    sDiamond = (SDouble)0;
                break;
        }
        Action<double, TypeMoney> removeMoneyEvent = RemoveMoneyEvent;
        if (removeMoneyEvent == null)
            return;
        if (visual)
            removeMoneyEvent(count, typeGoods);
    }

    public bool IsEnoughtMoneyForRemove(double count, TypeMoney typeGoods)
    {
        switch (typeGoods)
        {
            case TypeMoney.Coin:
                return (double)sCoins >= count;
            case TypeMoney.Diamond:
                return (double)sDiamond >= count;
            default:
                return false;
        }
    }

    public double Coins => (double)sCoins;
    public ulong Diamonds => (ulong)(double)sDiamond;

    public void RefreshSaveMoney()
    {
        playerResourcesData.Diamonds = (ulong)(double)sDiamond;
        playerResourcesData.Money = (double)sCoins;
    }

    public void AddNewCapsule(CapsuleItem capsule) => playerResourcesData.Capsules.Add(capsule);
    public CapsuleItem GetCapsule(int index, bool withRemove = false)
    {
        CapsuleItem capsuleItem = playerResourcesData.Capsules.FirstOrDefault(
          (Func<CapsuleItem, bool>)(x => x.Index == index));
        if (withRemove)
            playerResourcesData.Capsules.RemoveAll((Predicate<CapsuleItem>)(x => x.Index == index));
        return capsuleItem;
    }

    public CapsuleItem[] GetCapsulesArray() => playerResourcesData.Capsules.ToArray();
    public int GetCountCapsules => playerResourcesData.Capsules.Count;

    public void AddNewCat(CatItem cat) => playerResourcesData.Cats.Add(cat);
    public void RemoveCat(CatItem cat) => playerResourcesData.Cats.Remove(cat);

    public void RemoveAllCatsInRegion(int idRegion)
    {
        playerResourcesData.Cats.RemoveAll((Predicate<CatItem>)(x => x.IdRegion == idRegion));
    }

    public CatItem[] GetCatsInRegion(int idRegion)
    {
        return playerResourcesData.Cats.Where(
          (Func<CatItem, bool>)(x => x.IdRegion == idRegion)).ToArray();
    }

    public int GetCountCatsById(int idCat)
    {
        return playerResourcesData.Cats.Count((Func<CatItem, bool>)(x => x.Id == idCat));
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
          (Func<CatItem, bool>)(x => x.IdRegion == idRegion)).Select(
          (Func<CatItem, string>)(x => x.Id.ToString())).ToArray());
    }

    public bool IsHatBoughtForCat(int idCat, int idHat)
    {
        return IsHatBoughtForCat(PlayerData.PlayerProgressData.GetActualUniverse, idCat, idHat);
    }

    public bool IsHatBoughtForCat(int idUniverse, int idCat, int idHat)
    {
        if (idHat == 0)
            return true;
        HatsOfCatItem hatsOfCatItem = GetHatsOfCatItem(idUniverse, idCat);
        return hatsOfCatItem != null && hatsOfCatItem.BoughtHats.Contains(idHat);
    }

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
          (Func<HatsOfCatItem, bool>)(x => x.IdUniverse == idUniverse && x.IdCat == idCat));
    }

    public void SetHatAsActualForCat(int idUniverse, int idCat, int idHat)
    {
        HatsOfCatItem hatsOfCatItem = GetHatsOfCatItem(idUniverse, idCat);
        if (hatsOfCatItem == null && idHat == 0)
            return;
        int index1 = hatsOfCatItem.BoughtHats.FindIndex((Predicate<int>)(x => x == idHat));
        if (index1 == -1)
            throw new UnityException("PlayerResourcesDataWrapper.SetHatAsActualForCat method. Index not found.");
        int boughtHat = hatsOfCatItem.BoughtHats[index1];
        hatsOfCatItem.BoughtHats[index1] = hatsOfCatItem.BoughtHats[0];
        hatsOfCatItem.BoughtHats[0] = boughtHat;
    }

    public int GetActualHatOfCat(int idUniverse, int idCat)
    {
        HatsOfCatItem hatsOfCatItem = GetHatsOfCatItem(idUniverse, idCat);
        return hatsOfCatItem != null ? hatsOfCatItem.BoughtHats[0] : 0;
    }
}
