/*
 * Adapts the static Store to the IStoreLogic interface: construction forwards Store's static
 * events to this object's events and starts store initialization, and every other method delegates
 * to the matching Store call.
 */
using System;
using UnityEngine;

public class StoreLogic : IStoreLogic
{
    private IStoreLogic storeLogicImplementation;

    public StoreLogic()
    {
        Init();
    }

    public event Action<int, TypeMoney> BuyCompliteEvent;
    public event Action InitedEvent;
    public event Action BuyProcedureEndEvent;

    public void Init()
    {
        // Subscriptions are added on each Init call, so calling Init again makes each event
        // forward one more time.
        Store.InitedEvent += () => { InitedEvent?.Invoke(); };
        Store.BuyCompliteEvent += (count, type) => { BuyCompliteEvent?.Invoke(count, type); };
        Store.BuyProcedureEndEvent += () => { BuyProcedureEndEvent?.Invoke(); };
        Store.Init();
    }

    public void BuyGoods(string key)
    {
        Store.BuyGoods(key);
    }

    public void BuyComplite(string key)
    {
        Store.BuyComplite(key);
        Debug.Log("Bought goods: " + key);
    }

    public bool IsInitialized()
    {
        return Store.IsInitialized();
    }

    public string GetProductLocalizedTitleById(string key)
    {
        return Store.GetProductLocalizedTitleById(key);
    }

    public string GetProductLocalizedDescriptionById(string key)
    {
        return Store.GetProductLocalizedDescriptionById(key);
    }

    public string GetProductLocalizedPriceById(string key)
    {
        return Store.GetProductLocalizedPriceById(key);
    }

    public void SetSounds(SoundName soundFine, SoundName soundFatal)
    {
        // SoundName is cast to string for Store, which plays SoundFatal through SoundController.
        Store.SoundFine = (string)soundFine;
        Store.SoundFatal = (string)soundFatal;
    }

    public void RestorePurchases()
    {
        Store.RestorePurchases();
    }
}
