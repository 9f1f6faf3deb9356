// The shop and information popup prefabs of the Game scene, as the Unity prefab files would hold them:
// the cat shop (its element and bubble prefabs), the upgrade shop, the congratulation popups, the
// wiki and its detail, settings, rate us, restart and the shortage and information popups. Each is
// made by Popups.Make (window, yes and no buttons) with what its class reads added here.
using UnityEngine;
using UnityEngine.UI;

namespace Scenes
{
    public static class ShopPopups
    {
        /// <summary>The cat shop: the list of CatShopElems under a vertical layout, the point the
        /// bought cat's bubble flies to, and the bubble prefab.</summary>
        public static GameObject CatShop()
        {
            GameObject elem = CatShopElem();
            GameObject bubble = SceneKit.Prefab("Bubble", go =>
            {
                go.AddComponent<Image>();
                go.AddComponent<Bubble>().Set("catImage", SceneKit.Child(go, "CatImage", typeof(Image)).GetComponent<Image>());
            });
            return Popups.Make<CatShopPopup>("CatShopPopup", popup =>
            {
                GameObject window = Window(popup);
                var content = SceneKit.Child(window, "Content", typeof(VerticalLayoutGroup)).GetComponent<VerticalLayoutGroup>();
                content.spacing = 20f;
                content.padding.top = 20;
                GameObject point = SceneKit.Child(window, "PointToJump");
                ((RectTransform)point.transform).anchoredPosition = new Vector2(0f, 900f);
                popup.Set("pointToJump", point).Set("bubbleCatPrefab", bubble)
                    .Set("parentForCatsShopElems", content.transform).Set("catShopElemPrefab", elem);
            });
        }

        /// <summary>One cat of the shop, its children in ShopElem's order: the picture (cat, attention
        /// mark), name, info, the lock with the count before unlock, the coin, diamond and ad buttons.</summary>
        static GameObject CatShopElem()
        {
            return SceneKit.Prefab("CatShopElem", go =>
            {
                go.AddComponent<Image>();
                go.AddComponent<LayoutElement>().preferredHeight = 260f;
                var elem = go.AddComponent<CatShopElem>();
                GameObject logo = SceneKit.Child(go, "Logo");
                elem.Set("catImage", SceneKit.Child(logo, "CatImage", typeof(Image)).GetComponent<Image>())
                    .Set("attentionIco", SceneKit.Child(logo, "Attention", typeof(Image)))
                    .Set("catNameText", SceneKit.Child(go, "Name", typeof(Text)).GetComponent<Text>())
                    .Set("catInfoText", SceneKit.Child(go, "Info", typeof(Text)).GetComponent<Text>());
                GameObject lockButton = SceneKit.Child(go, "LockButton", typeof(Image));
                elem.Set("lockButton", lockButton)
                    .Set("beforeUnlockAmount", SceneKit.Child(lockButton, "BeforeUnlockAmount", typeof(Text)).GetComponent<Text>());
                Button coins = Ui.Button(go, "BuyForCoinButton", elem.BuyForCoins);
                Button diamonds = Ui.Button(go, "BuyForCrystallButton", elem.BuyForDiamonds);
                Button ads = Ui.Button(go, "AdsButton", elem.BuyForAds);
                ads.gameObject.SetActive(false);
                elem.Set("buyForCoinButton", coins.gameObject).Set("coinPriceText", coins.GetComponentInChildren<Text>())
                    .Set("buyForCrystallButton", diamonds.gameObject).Set("diamondPriceText", diamonds.GetComponentInChildren<Text>())
                    .Set("adsButton", ads.gameObject);
            });
        }

        /// <summary>The upgrade shop: one UpgradeShopElement per TypeImprovement, in the enum's order
        /// (the order of its congratulation popups), each with its description key and buy button.</summary>
        public static GameObject UpgradeShop()
        {
            return Popups.Make<UpgradeShopPopup>("UpgradeShopPopup", popup =>
            {
                GameObject content = SceneKit.Child(Window(popup), "Content");
                popup.Set("parentForUpgradeShopElems", content.transform).Set("improvements", new[]
                {
                    Upgrade(content, TypeImprovement.CreatingCapsuleTime, "Rocket assembly", "rocketassemblydesc"),
                    Upgrade(content, TypeImprovement.AutoCollectCoins, "Kitty bank", "kittybankdesc"),
                    Upgrade(content, TypeImprovement.StartCatLevel, "Kitty level", "kittyleveldesc"),
                    Upgrade(content, TypeImprovement.UseMagnetTime, "", "lockedufoupgdesc"),
                    Upgrade(content, TypeImprovement.ChanceToGetHigherCatLevel, "", "higherChanceupgdesc"),
                });
            });
        }

        static UpgradeShopElement Upgrade(GameObject content, TypeImprovement type, string title, string localizeId)
        {
            GameObject go = SceneKit.Child(content, type.ToString(), typeof(Image));
            var element = go.AddComponent<UpgradeShopElement>();
            var titleText = SceneKit.Child(go, "Title", typeof(Text)).GetComponent<Text>();
            titleText.text = title;
            Button buy = Ui.Button(go, "BuyButton", element.Buy);
            var money = buy.gameObject.AddComponent<MoneyVisual>();
            money.Set("icoMoney", SceneKit.Child(buy.gameObject, "Icon", typeof(Image)).GetComponent<Image>())
                .Set("valueMoney", buy.GetComponentInChildren<Text>());
            return element.Set("typeImprovement", type).Set("localizeId", localizeId).Set("titleUpgradeText", titleText)
                .Set("iconImprovement", SceneKit.Child(go, "Icon", typeof(Image)).GetComponent<Image>())
                .Set("descriptionUpgradeText", SceneKit.Child(go, "Description", typeof(Text)).GetComponent<Text>())
                .Set("upgradeLevel", SceneKit.Child(go, "Level", typeof(Text)).GetComponent<Text>())
                .Set("attention", SceneKit.Child(go, "Attention", typeof(Image)).gameObject)
                .Set("improvementBuyButton", money);
        }

        /// <summary>A congratulation popup whose class writes its message (the new level).</summary>
        public static GameObject Congratulation<T>(string name) where T : FallAnimationPopup
        {
            return Popups.Make<T>(name, popup => popup.Set("congratulationText", Message(popup, "")));
        }

        /// <summary>The wiki: a button per cat of the universe, and the count of opened cats.</summary>
        public static GameObject Wiki()
        {
            GameObject catButton = SceneKit.Prefab("WikiCatButton", go =>
            {
                go.AddComponent<Image>();
                go.AddComponent<WikiCatButtonScript>()
                    .Set("catImage", SceneKit.Child(go, "CatImage", typeof(Image)).GetComponent<Image>())
                    .Set("importantIco", SceneKit.Child(go, "ImportantIco", typeof(Image)).transform);
            });
            return Popups.Make<WikiPopup>("WikiPopup", popup =>
            {
                GameObject window = Window(popup);
                popup.Set("wikiCatButtonPrefab", catButton)
                    .Set("parentForCatButtons", SceneKit.Child(window, "Content").transform)
                    .Set("openText", SceneKit.Child(window, "OpenText", typeof(Text)).GetComponent<Text>());
            });
        }

        /// <summary>The wiki detail: the cat's picture, name, coins, meters and description, and the
        /// buttons to the previous and next cat.</summary>
        public static GameObject WikiDetail()
        {
            return Popups.Make<WikiDetailPopup>("WikiDetailPopup", popup =>
            {
                GameObject window = Window(popup);
                GameObject picture = SceneKit.Child(window, "Picture");
                popup.Set("rectTransform", (RectTransform)picture.transform)
                    .Set("catImage", SceneKit.Child(picture, "CatImage", typeof(Image)).GetComponent<Image>())
                    .Set("nameText", SceneKit.Child(window, "Name", typeof(Text)).GetComponent<Text>())
                    .Set("Text", SceneKit.Child(window, "CoinsPerSecond", typeof(Text)).GetComponent<Text>())
                    .Set("metersText", SceneKit.Child(window, "Meters", typeof(Text)).GetComponent<Text>())
                    .Set("descriptionText", SceneKit.Child(window, "Description", typeof(Text)).GetComponent<Text>())
                    .Set("leftButton", Ui.Button(window, "LeftButton", popup.PrevCat).gameObject)
                    .Set("rightButton", Ui.Button(window, "RightButton", popup.NextCat).gameObject);
            });
        }

        /// <summary>Settings: the sound and music sliders, each labelled by ShowSliderValue.</summary>
        public static GameObject Settings()
        {
            return Popups.Make<SettingsPopup>("SettingsPopup", popup =>
            {
                GameObject window = Window(popup);
                popup.Set("soundSlider", Slider(window, "SoundSlider", popup.SetSoundVolume))
                    .Set("musicSlider", Slider(window, "MusicSlider", popup.SetMusicVolume));
            });
        }

        static Slider Slider(GameObject window, string name, UnityEngine.Events.UnityAction<float> onValueChanged)
        {
            var slider = SceneKit.Child(window, name, typeof(Image), typeof(Slider)).GetComponent<Slider>();
            GameObject label = SceneKit.Child(slider.gameObject, "Label", typeof(Text), typeof(ShowSliderValue));
            label.GetComponent<Text>().text = "0%";
            slider.onValueChanged.AddListener(onValueChanged);
            slider.onValueChanged.AddListener(label.GetComponent<ShowSliderValue>().UpdateLabel);
            return slider;
        }

        /// <summary>No room: the picture of the cat that did not fit.</summary>
        public static GameObject NoRoom()
        {
            return Popups.Make<NoRoomPopup>("NoRoomPopup", popup =>
            {
                Message(popup, "No room for this cat on its planet");
                popup.Set("catImage", SceneKit.Child(Window(popup), "CatImage", typeof(Image)).GetComponent<Image>());
            });
        }

        /// <summary>No goods: the text it is given.</summary>
        public static GameObject NoGoods()
        {
            return Popups.Make<NoGoodsInformationPopup>("NoGoodsInformationPopup", popup =>
                popup.Set("informationText", Message(popup, "")));
        }

        /// <summary>A popup that shows a message and answers yes or no.</summary>
        public static GameObject Info(string name, string message)
        {
            return Popups.Make<FallAnimationPopup>(name, popup => Message(popup, message));
        }

        static GameObject Window(BasePopup popup)
        {
            return popup.transform.Find("Window").gameObject;
        }

        static Text Message(BasePopup popup, string message)
        {
            var text = SceneKit.Child(Window(popup), "Message", typeof(Text)).GetComponent<Text>();
            text.text = message;
            return text;
        }
    }
}
