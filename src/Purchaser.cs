using System;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.UI;
using Dordevel;

public class Purchaser : MonoBehaviour, IStoreListener {

    public GameObject MoneyPanel;
    public PopupController Popup;
    public GameController gamecontroller;

    public static string kProductIDConsumable1 = "com.selrarel.spacecats.crystall1pack";
    public static string kProductIDConsumable2 = "com.selrarel.spacecats.crystall2pack";
    public static string kProductIDConsumable3 = "com.selrarel.spacecats.crystall3pack";
    public static string kProductIDConsumable4 = "com.selrarel.spacecats.crystall4pack";
    public static string kProductIDConsumable5 = "com.selrarel.spacecats.crystall5pack";

    private static IStoreController m_StoreController; // The Unity Purchasing system.
    private static IExtensionProvider m_StoreExtensionProvider; // The store-specific Purchasing subsystems.

    public static bool IsShopAvailable = false;

    public Text price1;
    public Text price2;
    public Text price3;
    public Text price4;
    public Text price5;

    void OnEnable() {
        MoneyPanel.SetActive(true);
        gamecontroller.Blur.enabled = true;
		Amplitude.Instance.logEvent("inapp_shop_open");
        
    }

    void OnDisable() {
		Amplitude.Instance.logEvent("inapp_shop_close");
        MoneyPanel.SetActive(false);
        gamecontroller.Blur.enabled = false;
    }

    public void Init() {
        price1.text = "75,00";
        price2.text = "189,00";
        price3.text = "389,00";
        price4.text = "790,00";
        price5.text = string.Empty;

        if (m_StoreController == null) {
            InitializePurchasing();
        }

        gameObject.SetActive(false);
    }

    public void InitializePurchasing() {
        if (IsInitialized()) {
            return;
        }


        var builder = ConfigurationBuilder.Instance(StandardPurchasingModule.Instance());

        builder.AddProduct(kProductIDConsumable1, ProductType.Consumable);
        builder.AddProduct(kProductIDConsumable2, ProductType.Consumable);
        builder.AddProduct(kProductIDConsumable3, ProductType.Consumable);
        builder.AddProduct(kProductIDConsumable4, ProductType.Consumable);
        builder.AddProduct(kProductIDConsumable5, ProductType.Consumable);
        UnityPurchasing.Initialize(this, builder);
    }

    private bool IsInitialized() {
        return m_StoreController != null && m_StoreExtensionProvider != null;
    }

    public void BuyConsumable(string id) {
        // Buy the consumable product using its general identifier. Expect a response either
        // through ProcessPurchase or OnPurchaseFailed asynchronously.
        gamecontroller.buttonClick.Play();
            var ids = id.ToString();
            Debug.Log(ids);
            BuyProductID(ids);
    }

    private void BuyProductID(string productId) {
        // If Purchasing has been initialized ...
        if (IsInitialized()) {
            // ... look up the Product reference with the general product identifier and the Purchasing 
            // system's products collection.
            Product product = m_StoreController.products.WithID(productId);

            // If the look up found a product for this device's store and that product is ready to be sold ... 
            if (product != null && product.availableToPurchase) {
                Debug.Log(string.Format("Purchasing product asychronously: '{0}'", product.definition.id));
                // ... buy the product. Expect a response either through ProcessPurchase or OnPurchaseFailed 
                // asynchronously.
                m_StoreController.InitiatePurchase(product);
            }
            // Otherwise ...
            else {
                // ... report the product look-up failure situation  
                Debug.Log("BuyProductID: FAIL. Not purchasing product, either is not found or is not available for purchase");
            }
        }
        // Otherwise ...
        else {
            // ... report the fact Purchasing has not succeeded initializing yet.
            Debug.Log("BuyProductID FAIL. Not initialized.");
        }
    }

    public void OnInitialized(IStoreController controller, IExtensionProvider extensions) {
        // Overall Purchasing system, configured with products for this application.
        m_StoreController = controller;
        // Store specific subsystem, for accessing device-specific store features.
        m_StoreExtensionProvider = extensions;
        price1.text = m_StoreController.products.WithID("com.selrarel.spacecats.crystall1pack").metadata.localizedPriceString;
        price2.text = m_StoreController.products.WithID("com.selrarel.spacecats.crystall2pack").metadata.localizedPriceString;
        price3.text = m_StoreController.products.WithID("com.selrarel.spacecats.crystall3pack").metadata.localizedPriceString;
        price4.text = m_StoreController.products.WithID("com.selrarel.spacecats.crystall4pack").metadata.localizedPriceString;
        price5.text = m_StoreController.products.WithID("com.selrarel.spacecats.crystall5pack").metadata.localizedPriceString;

        IsShopAvailable = !string.IsNullOrEmpty(price5.text);
    }

    public void OnInitializeFailed(InitializationFailureReason error) {
        Debug.Log("OnInitializeFailed InitializationFailureReason:" + error);
    }

    public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs args) {

        if (Dordevel.RootChecker.IsRootedDevice()) {
            Popup.Show("rooted_device");
            return PurchaseProcessingResult.Complete;
        }

        bool validPurchase = true; // Presume valid for platforms with no R.V.

        // Unity IAP's validation logic is only included on these platforms.
#if UNITY_ANDROID || UNITY_IOS || UNITY_STANDALONE_OSX
        // Prepare the validator with the secrets we prepared in the Editor
        var validator = new UnityEngine.Purchasing.Security.CrossPlatformValidator(
                            UnityEngine.Purchasing.Security.GooglePlayTangle.Data(),
                            UnityEngine.Purchasing.Security.AppleTangle.Data(),
                            Application.identifier);

        try {
            var result = validator.Validate(args.purchasedProduct.receipt);
            // For informational purposes, we list the receipt(s)
            Debug.Log("Receipt is valid. Contents:");
            foreach(UnityEngine.Purchasing.Security.IPurchaseReceipt productReceipt in result) {
                Debug.Log(productReceipt.productID);
                Debug.Log(productReceipt.purchaseDate);
                Debug.Log(productReceipt.transactionID);
            }
        } catch(UnityEngine.Purchasing.Security.IAPSecurityException) {
            Debug.Log("Invalid receipt, not unlocking content");
            validPurchase = false;
        }
#endif

        if(validPurchase) {
            if(String.Equals(args.purchasedProduct.definition.id, kProductIDConsumable1, StringComparison.Ordinal)) {
                Debug.Log(string.Format("ProcessPurchase: PASS. Product: '{0}'", args.purchasedProduct.definition.id));

                gamecontroller.SetCrystallAmount(60);
                gamecontroller.shopBuy.Play();
                gamecontroller.FinishSucessPurchasing();
                Amplitude.Instance.logEvent("inapp_shop_purchase", new
                    System.Collections.Generic.Dictionary<string, object>()
                { { "type", 1 }, { "ch", 60 }, { "result", "ok" }, { "money", BaseProfile.instance.coins }, { "chremain", BaseProfile.instance.crystalls } });
                Amplitude.Instance.logEvent("crystal_spawn", new System.Collections.Generic.Dictionary<string, object>()
                { { "type", "store" }, { "value", 60 }, { "remain", BaseProfile.instance.crystalls } });
            }
            else if(String.Equals(args.purchasedProduct.definition.id, kProductIDConsumable2, StringComparison.Ordinal)) {
                Debug.Log(string.Format("ProcessPurchase: PASS. Product: '{0}'", args.purchasedProduct.definition.id));
                gamecontroller.SetCrystallAmount(200);
                gamecontroller.shopBuy.Play();
                gamecontroller.FinishSucessPurchasing();
                Amplitude.Instance.logEvent("inapp_shop_purchase", new
                System.Collections.Generic.Dictionary<string, object>()
                { { "type", 2 }, { "ch", 200 }, { "result", "ok" }, { "money", BaseProfile.instance.coins }, { "chremain", BaseProfile.instance.crystalls } });
                Amplitude.Instance.logEvent("crystal_spawn", new System.Collections.Generic.Dictionary<string, object>()
                { { "type", "store" }, { "value", 200 }, { "remain", BaseProfile.instance.crystalls } });
            }
            else if(String.Equals(args.purchasedProduct.definition.id, kProductIDConsumable3, StringComparison.Ordinal)) {
                Debug.Log(string.Format("ProcessPurchase: PASS. Product: '{0}'", args.purchasedProduct.definition.id));
                gamecontroller.SetCrystallAmount(500);
                gamecontroller.shopBuy.Play();
                gamecontroller.FinishSucessPurchasing();
                Amplitude.Instance.logEvent("inapp_shop_purchase", 
                    new System.Collections.Generic.Dictionary<string, object>()
                    { { "type", 3 }, { "ch", 500 }, { "result", "ok" }, { "money", BaseProfile.instance.coins }, { "chremain", BaseProfile.instance.crystalls } });
                Amplitude.Instance.logEvent("crystal_spawn", new
                    System.Collections.Generic.Dictionary<string, object>()
                    { { "type", "store" }, { "value", 500 }, { "remain", BaseProfile.instance.crystalls } });
            }
            else if(String.Equals(args.purchasedProduct.definition.id, kProductIDConsumable4, StringComparison.Ordinal)) {
                Debug.Log(string.Format("ProcessPurchase: PASS. Product: '{0}'", args.purchasedProduct.definition.id));


                gamecontroller.SetCrystallAmount(1200);
                gamecontroller.shopBuy.Play();
                gamecontroller.FinishSucessPurchasing();
                Amplitude.Instance.logEvent("inapp_shop_purchase", new
System.Collections.Generic.Dictionary<string, object>()
{ { "type", 4 }, { "ch", 1200 }, { "result", "ok" }, { "money", BaseProfile.instance.coins }, { "chremain", BaseProfile.instance.crystalls } });
                Amplitude.Instance.logEvent("crystal_spawn", new
System.Collections.Generic.Dictionary<string, object>()
{{ "type", "store" }, { "value", 1200 }, { "remain", BaseProfile.instance.crystalls } });
            }
            else if(String.Equals(args.purchasedProduct.definition.id, kProductIDConsumable5, StringComparison.Ordinal)) {
                Debug.Log(string.Format("ProcessPurchase: PASS. Product: '{0}'", args.purchasedProduct.definition.id));
           

                gamecontroller.SetCrystallAmount(3500);
                gamecontroller.shopBuy.Play();
                gamecontroller.FinishSucessPurchasing();
                Amplitude.Instance.logEvent("inapp_shop_purchase", new
                System.Collections.Generic.Dictionary<string, object>()
                { { "type", 5 }, { "ch", 3500 }, { "result", "ok" }, { "money", BaseProfile.instance.coins }, { "chremain", BaseProfile.instance.crystalls } });
                Amplitude.Instance.logEvent("crystal_spawn", new System.Collections.Generic.Dictionary<string, object>()
                { { "type", "store" }, { "value", 3500 }, { "remain", BaseProfile.instance.crystalls } });
            }
            else {
                Debug.Log(string.Format("ProcessPurchase: FAIL. Unrecognized product: '{0}'", args.purchasedProduct.definition.id));
                var crystals = 0;
                switch(args.purchasedProduct.definition.id)
                {
                    case "1":
                        crystals = 60;
                        break;
                    case "2":
                        crystals = 200;
                        break;
                    case "3":
                        crystals = 500;
                        break;
                    case "4":
                        crystals = 1200;
                        break;
                    case "5":
                        crystals = 3500;
                        break;
                }
                Amplitude.Instance.logEvent("inapp_shop_purchase", 
                    new System.Collections.Generic.Dictionary<string, object>()
                {
                    { "type", args.purchasedProduct.definition.id },
                    { "ch", crystals }, { "reulresultt", "cancel" }, { "money", BaseProfile.instance.coins }, { "chremain", BaseProfile.instance.crystalls }
                });

                gamecontroller.catPickUp.Play();
            }

        return PurchaseProcessingResult.Complete;
        }

        return PurchaseProcessingResult.Complete;
    }

    public void OnPurchaseFailed(Product product, PurchaseFailureReason failureReason) {
        // A product purchase attempt did not succeed. Check failureReason for more detail.
        Debug.Log(string.Format("OnPurchaseFailed: FAIL. Product: '{0}', PurchaseFailureReason: {1}", product.definition.storeSpecificId, failureReason));
    }
}
