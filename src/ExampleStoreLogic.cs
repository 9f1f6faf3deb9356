/*
 * Placeholder IStoreLogic that does nothing: it never reports itself initialized, returns empty
 * strings for every product title, description and price, and never raises its events.
 */
using System;

public class ExampleStoreLogic : IStoreLogic
{
    private IStoreLogic storeLogicImplementation;

    public ExampleStoreLogic()
    {
        Init();
    }

    public event Action InitedEvent;
    public event Action BuyProcedureEndEvent;
    public event Action<int, TypeMoney> BuyCompliteEvent;

    public void Init()
    {
    }

    public void BuyGoods(string key)
    {
    }

    public void BuyComplite(string key)
    {

    }

    public bool IsInitialized()
    {
        // Callers checking readiness always see this store as unavailable.
        return false;
    }

    public string GetProductLocalizedTitleById(string key)
    {
        return string.Empty;
    }

    public string GetProductLocalizedDescriptionById(string key)
    {
        return string.Empty;
    }

    public string GetProductLocalizedPriceById(string key)
    {
        return string.Empty;
    }

    public void SetSounds(SoundName SoundFine, SoundName SoundFatal)
    {
        
    }

    public void RestorePurchases()
    {
        
    }
}
