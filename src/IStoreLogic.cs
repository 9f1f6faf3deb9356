/*
 * Purchase-service contract: initialize it, buy or restore by product key, read a product's
 * localized title, description and price, and listen for init and purchase events, the completion
 * event carrying an int and a TypeMoney.
 */
using System;

public interface IStoreLogic {
    event Action InitedEvent;
    event Action BuyProcedureEndEvent;
    event Action<int, TypeMoney> BuyCompliteEvent;

    void Init();
    void BuyGoods(string key);
    void BuyComplite(string key);
    bool IsInitialized();
    string GetProductLocalizedTitleById(string key);
    string GetProductLocalizedDescriptionById(string key);
    string GetProductLocalizedPriceById(string key);
    void SetSounds(SoundName soundFine, SoundName soundFatal);
    void RestorePurchases();
}
