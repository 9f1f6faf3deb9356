// The popup prefabs of the diamond store and the ad rewards, as the Unity prefab files would hold them:
// the store with one StoreElem per product, the goods popup, the double coins for an ad popup with its
// shining diamonds, the collect popup with its take and x2 buttons, and the offer popup holding the
// special offer's StoreElem (a StoreDiamondPopup, the class that inits the StoreElems it holds).
using UnityEngine;
using UnityEngine.UI;

namespace Scenes
{
    public static class StorePopups
    {
        static readonly string[] storeKeys =
        {
            "com.selrarel.spacecats.crystall1pack",
            "com.selrarel.spacecats.crystall2pack",
            "com.selrarel.spacecats.crystall3pack",
            "com.selrarel.spacecats.crystall4pack",
            "com.selrarel.spacecats.crystall5pack",
            "Diamond_Free"
        };

        public static GameObject StoreDiamond()
        {
            return Popups.Make<StoreDiamondPopup>("StoreDiamondPopup", popup =>
            {
                Sounds(popup);
                for (int i = 0; i < storeKeys.Length; i++)
                {
                    Elem(popup, storeKeys[i], 600f - 200f * i);
                }
            });
        }

        public static GameObject OfferPurchase()
        {
            return Popups.Make<StoreDiamondPopup>("OfferPurchasePopup", popup =>
            {
                Sounds(popup);
                Elem(popup, "com.selrarel.spacecats.specialoffer01", 0f);
            });
        }

        public static GameObject TakeDiamondGoods()
        {
            return Popups.Make<TakeDiamondGoodsPopup>("TakeDiamondGoodsPopup", popup =>
            {
                GameObject window = Window(popup);
                popup.Set("glowImage", SceneKit.Child(window, "Glow", typeof(Image)).transform)
                    .Set("imageGoods", SceneKit.Child(window, "Goods", typeof(Image)).GetComponent<Image>())
                    .Set("countText", SceneKit.Child(window, "Count", typeof(Text)).GetComponent<Text>())
                    .Set("moneyCashSound", (SoundName)"MoneyCash");
            });
        }

        /// <summary>The yes button is the one that shows the ad.</summary>
        public static GameObject DoubleCoinsForAds()
        {
            return Popups.Make<DoubleCoinsForAdsPopup>("DoubleCoinsForAdsPopup", popup =>
            {
                GameObject window = Window(popup);
                var diamonds = new DiamondShineScript[3];
                for (int i = 0; i < diamonds.Length; i++)
                {
                    GameObject diamond = SceneKit.Child(window, "Diamond" + i, typeof(Image), typeof(DiamondShineScript));
                    ((RectTransform)diamond.transform).anchoredPosition = new Vector2(-200f + 200f * i, 200f);
                    diamonds[i] = diamond.GetComponent<DiamondShineScript>()
                        .Set("shineImage", SceneKit.Child(diamond, "Shine", typeof(Image)).GetComponent<Image>());
                }
                popup.Set("useAdsButton", window.transform.Find("YesButton").gameObject).Set("diamonds", diamonds);
            });
        }

        /// <summary>The yes button takes the coins, the video button takes twice as many after an ad;
        /// there is no way out without taking.</summary>
        public static GameObject StartCollect()
        {
            return Popups.Make<StartCollectPopup>("StartCollectPopup", popup =>
            {
                GameObject window = Window(popup);
                Button take = window.transform.Find("YesButton").GetComponent<Button>();
                take.onClick.RemoveListener(popup.PressYes);
                take.onClick.AddListener(popup.Take);
                window.transform.Find("NoButton").gameObject.SetActive(false);
                Button video = Ui.Button(window, "VideoButton", popup.TakeX2Coins);
                popup.Set("videoButton", video).Set("videoButtonImage", video.GetComponent<Image>())
                    .Set("loader", SceneKit.Child(video.gameObject, "Loader", typeof(Image)))
                    .Set("offeredAmount", SceneKit.Child(video.gameObject, "OfferedAmount", typeof(Text)).GetComponent<Text>())
                    .Set("offeredAmountTitle", SceneKit.Child(video.gameObject, "OfferedAmountTitle", typeof(Text)).GetComponent<Text>())
                    .Set("coinText", SceneKit.Child(window, "Coins", typeof(Text)).GetComponent<Text>())
                    .Set("slidingObjects", new GameObject[3]);
            });
        }

        static void Sounds(StoreDiamondPopup popup)
        {
            popup.Set("fineBuySound", (SoundName)"BuySuccess").Set("badBuySound", (SoundName)"BuyFail");
        }

        /// <summary>A product's element: its texts and icon, and its buy buttons (available, with the
        /// price, and unavailable), both calling TryBuy.</summary>
        static void Elem(StoreDiamondPopup popup, string key, float y)
        {
            GameObject go = SceneKit.Child(Window(popup), "StoreElem", typeof(Image), typeof(StoreElem));
            ((RectTransform)go.transform).anchoredPosition = new Vector2(0f, y);
            var elem = go.GetComponent<StoreElem>();
            Button buy = Ui.Button(go, "BuyButton", elem.TryBuy);
            Button unavailable = Ui.Button(go, "BuyButtonUnavailable", elem.TryBuy);
            buy.gameObject.SetActive(false);
            elem.Set("title", SceneKit.Child(go, "Title", typeof(Text)).GetComponent<Text>())
                .Set("description", SceneKit.Child(go, "Description", typeof(Text)).GetComponent<Text>())
                .Set("ico", Icon(go, key))
                .Set("moneyVisual", SceneKit.Child(go, "MoneyVisual", typeof(Text)).GetComponent<Text>())
                .Set("price", buy.transform.Find("Text").GetComponent<Text>())
                .Set("buttonBuyAvailable", buy.gameObject).Set("buttonBuyUnavailable", unavailable.gameObject)
                .Set("keyOfGoods", (StoreGoodsKey)key).Set("failBuySound", (SoundName)"BuyFail")
                .Set("storeDiamondPopup", popup);
        }

        /// <summary>The product's picture, named as in StoreItems (the last part of its id).</summary>
        static Image Icon(GameObject elem, string key)
        {
            var ico = SceneKit.Child(elem, "Ico", typeof(Image)).GetComponent<Image>();
            ico.sprite = (Sprite)SceneKit.Placeholder(typeof(Sprite), key.Substring(key.LastIndexOf('.') + 1).ToLowerInvariant());
            return ico;
        }

        static GameObject Window(BasePopup popup)
        {
            return popup.transform.Find("Window").gameObject;
        }
    }
}
