/*
 * Wraps Unity IAP as one static store. Init registers every non-free catalog item with the
 * purchasing module, and the library calls back into the listener instance to report
 * initialization, purchases and failures. A purchase is validated against its platform receipt
 * before rewards are granted through BuyComplite, which also turns off ads, applies a
 * special-offer bonus, sends analytics and raises the static events. Each purchase that reaches
 * ProcessPurchase or OnPurchaseFailed ends by raising BuyProcedureEndEvent. The query methods
 * return empty strings until both the controller and the extension provider are set.
 */
using System;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.Purchasing.Security;
using DG.Tweening;


public class Store : IStoreListener
{
    public static Action InitedEvent;
    public static Action BuyProcedureEndEvent;
    public static Action<int, TypeMoney> BuyCompliteEvent;

    /// <summary>
    /// Set through StoreLogic.SetSounds; SoundFatal is played when a receipt fails validation or a
    /// completed key is not in the catalog.
    /// </summary>
    public static string SoundFine;
    public static string SoundFatal;

    /// <summary>
    /// Listener handed to UnityPurchasing; a new one is created on each Init that runs before
    /// initialization has succeeded.
    /// </summary>
    private static  Store instance = null;

    private static IStoreController mStoreController;
    private static IExtensionProvider mStoreExtensionProvider;

    /// <summary>
    /// Delegate for retrying Init after a failed initialization, created once and reused for every
    /// retry.
    /// </summary>
    private static TweenCallback _preInitDelegate;

    // Метод инициализации магазина
    public static void Init()
    {
        // Both references being set means initialization already succeeded, so repeat calls do
        // nothing.
        if (IsInitialized())
        {
            return;
        }

        instance = new Store();
        var module = StandardPurchasingModule.Instance();

        var builder = ConfigurationBuilder.Instance(module);
        for (int i = 0; i < StoreItems.GetCountItems; ++i)
        {
            StoreItems.StoreItem storeItem = StoreItems.Get(i);
            // Free items are never sent to the store; the TypeProduct name is parsed into Unity's
            // ProductType, so every other TypeProduct name must match a ProductType name or
            // Enum.Parse throws.
            if (storeItem.Product != TypeProduct.Free)
            {
                builder.AddProduct(storeItem.Key, (ProductType) Enum.Parse(typeof (ProductType), storeItem.Product.ToString()));
            }
        }

        // Initialization is asynchronous; the result arrives in OnInitialized or
        // OnInitializeFailed on this instance.
        UnityPurchasing.Initialize(instance, builder);
    }

    public static bool IsInitialized()
    {
        return mStoreController != null && mStoreExtensionProvider != null;
    }

    public void OnInitialized(IStoreController controller, IExtensionProvider extensions)
    {
        // Storing both references makes IsInitialized true and unlocks the purchase and query
        // methods.
        mStoreController = controller;
        mStoreExtensionProvider = extensions;

        if (InitedEvent != null)
        {
            InitedEvent();
        }
    }

    public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs args)
    {
        // Starts as valid and is cleared only when the validator throws IAPSecurityException; any
        // other exception propagates out of ProcessPurchase.
        bool validatePurchase = true;

        // Built from the Google Play and Apple tangle data and the app's bundle identifier, which
        // receipts are checked against.
        var validator = new CrossPlatformValidator(GooglePlayTangle.Data(), AppleTangle.Data(),
                Application.identifier);
        try
        {
            // On Google Play, result has a single product ID.
            // On Apple stores, receipts contain multiple products.
            var result = validator.Validate(args.purchasedProduct.receipt);

            // For informational purposes, we list the receipt(s)
            Debug.Log("Receipt is valid. Contents:");
            foreach (IPurchaseReceipt productReceipt in result)
            {
                Debug.Log(productReceipt.productID);
                Debug.Log(productReceipt.purchaseDate);
                Debug.Log(productReceipt.transactionID);
            }
        }
        catch (IAPSecurityException)
        {
            Debug.Log("Invalid receipt, not unlocking content");
            validatePurchase = false;
        }

        // A valid receipt is reported to the locator plugin along with the raw receipt, and then
        // the reward is granted by product id.
        if (validatePurchase)
        {
            // ACTUAL REWARD LOGIC
            Dordevel.DordevelLocator.getPlugin().SendEvent("inapp_purchased", args.purchasedProduct.receipt);

            BuyComplite(args.purchasedProduct.definition.id);
        }
        else
        {
            // A rejected receipt plays the failure sound, ends the purchase procedure and records
            // a failed attempt with the catalog item's goods count.
            SoundController.Play2D(SoundFatal);

            if (BuyProcedureEndEvent != null)
            {
                BuyProcedureEndEvent();
            }

            StoreItems.StoreItem storeItem = StoreItems.Get(args.purchasedProduct.definition.id);
            Analitics.TryBuyInappDiamonds(args.purchasedProduct.definition.id, storeItem.CountGoods, false);
        }

        // Complete is returned for both valid and rejected receipts, so the library treats the
        // transaction as finished either way.
        return PurchaseProcessingResult.Complete;
    }

    public void OnInitializeFailed(InitializationFailureReason error)
    {
        // Each failure schedules another Init attempt one second later through a DOTween delayed
        // call.
        float timer = 1f;

        if (_preInitDelegate == null)
        {
            _preInitDelegate = Init;
        }

        DOVirtual.DelayedCall(timer, _preInitDelegate);
    }

    public void OnPurchaseFailed(Product i, PurchaseFailureReason p)
    {
        // A failed or cancelled purchase only ends the procedure and records the failed attempt;
        // nothing is granted.
        if (BuyProcedureEndEvent != null)
        {
            BuyProcedureEndEvent();
        }

        StoreItems.StoreItem storeItem = StoreItems.Get(i.definition.id);
        Analitics.TryBuyInappDiamonds(i.definition.id, storeItem.CountGoods, false);
    }

    public static void BuyGoods(string key)
    {
        // Before initialization, or when the id is unknown or not purchasable, the call does
        // nothing and raises no event.
        if (!IsInitialized())
        {
            return;
        }

        var product = mStoreController.products.WithID(key);

        if (product != null && product.availableToPurchase)
        {
            mStoreController.InitiatePurchase(product);
        }
    }

    public static string GetProductLocalizedPriceById(string productId)
    {
        if (!IsInitialized())
        {
            return string.Empty;
        }

        var product = mStoreController.products.WithID(productId);

        if (product != null && product.availableToPurchase)
        {
            // E.g. "$0.99" with code "USD" gives "$0.99 USD"; the title and description lookups
            // follow the same empty-string rules.
            return product.metadata.localizedPriceString + " " + product.metadata.isoCurrencyCode;
        }

        return string.Empty;
    }

    public static string GetProductLocalizedTitleById(string productId)
    {
        if (!IsInitialized())
        {
            return string.Empty;
        }

        var product = mStoreController.products.WithID(productId);

        if (product != null && product.availableToPurchase)
        {
            return product.metadata.localizedTitle;
        }

        return string.Empty;
    }

    public static string GetProductLocalizedDescriptionById(string productId)
    {
        if (!IsInitialized())
        {
            return string.Empty;
        }

        var product = mStoreController.products.WithID(productId);

        if (product != null && product.availableToPurchase)
        {
            return product.metadata.localizedDescription;
        }

        return string.Empty;
    }

    public static void BuyComplite(string key)
    {
        // AllKeys builds a fresh list, so removing the free diamond key here leaves the catalog
        // untouched.
        var allKeys = StoreItems.AllKeys;
        allKeys.Remove("Diamond_Free");

        // Every catalog key except Diamond_Free passes this check, so any such completion turns
        // ads off and tells the plugin to disable them.
        if (allKeys.Contains(key)) // if diamonds
        {
            PlayerData.IsAdsActive = false;
            Debug.Log("ADS DISABLED ON DIAMOND BUY");
            // LOCATOR:
            Dordevel.DordevelLocator.getPlugin().DisableAds();

            if (key == "com.selrarel.spacecats.specialoffer01")
            {
                // Raises the auto-collect improvement to at least level 4: from level 1 it adds
                // three levels, and at level 4 or above it adds none.
                int needAutoCollectLvl = 4 - PlayerData.PlayerProgressData.GetImprovementData(TypeImprovement.AutoCollectCoins).Level;
                if (needAutoCollectLvl > 0)
                {
                    for (int c = 0; c < needAutoCollectLvl; c++)
                    {
                        PlayerData.PlayerProgressData.GetImprovementData(TypeImprovement.AutoCollectCoins).AddLevel();
                    }
                }
            }

            GuiController.Instance.MainGameWindow.StretchBorders(PlayerData.IsAdsActive);
        }

        Debug.Log("BuyComplite for: " + key);

        // A key missing from the catalog skips the reward and analytics, plays the failure sound
        // and only ends the procedure.
        StoreItems.StoreItem storeItem = StoreItems.Get(key);

        if (storeItem != null)
        {
            int totalForMetrica = 0;

            // Every branch reports the item's CountGoods; a free diamond item also records a
            // free-diamond ad view.
            if (storeItem.Product == TypeProduct.Free)
            {
                switch (storeItem.TypeMoney)
                {
                    case TypeMoney.Coin:
                        totalForMetrica = storeItem.CountGoods;
                        break;
                    case TypeMoney.Diamond:
                        Analitics.AdsShowFreeDiamond();
                        totalForMetrica = storeItem.CountGoods;
                        break;
                    default:
                        totalForMetrica = storeItem.CountGoods;
                        break;
                }
            }
            else
            {
                totalForMetrica = storeItem.CountGoods;
            }

            Analitics.TryBuyInappDiamonds(key, totalForMetrica, true);

            // The reward event, carrying the goods count and currency, is raised before the
            // procedure-end event.
            if (BuyCompliteEvent != null)
            {
                BuyCompliteEvent(totalForMetrica, storeItem.TypeMoney);
            }

            if (BuyProcedureEndEvent != null)
            {
                BuyProcedureEndEvent();
            }
        }
        else
        {
            SoundController.Play2D(SoundFatal);

            if (BuyProcedureEndEvent != null)
            {
                BuyProcedureEndEvent();
            }
        }
    }

    public static void RestorePurchases()
    {
        // If Purchasing has not yet been set up ...
        if (!IsInitialized())
        {
            // ... report the situation and stop restoring. Consider either
            // waiting longer, or retrying initialization.
            Debug.Log("RestorePurchases FAIL. Not initialized.");
            return;
        }

        // Restoring runs only on iOS and macOS players; elsewhere it returns silently.
        if (Application.platform != RuntimePlatform.IPhonePlayer &&
            Application.platform != RuntimePlatform.OSXPlayer)
        {
            return;
        }

        Debug.Log("RestorePurchases started ...");

        var apple = mStoreExtensionProvider.GetExtension<IAppleExtensions>();
        // The restore callback does nothing itself; the library delivers restored transactions to
        // ProcessPurchase.
        apple.RestoreTransactions((result) =>
        {
        });
    }
}
