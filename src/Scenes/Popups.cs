// The popup prefabs of the Game scene, as the Unity prefab files would hold them: each a panel over
// the screen with its popup class, its window (the part that falls or grows in) and its yes and no
// buttons bound to PressYes and PressNo. A popup with no class of its own is a FallAnimationPopup.
using System;
using UnityEngine;
using UnityEngine.UI;

namespace Scenes
{
    /// <summary>
    /// Make is the shared builder for the popups in these scenes. ShopPopups, StorePopups and
    /// HatShopPrefab all build their popups through it, then add their own parts in its build
    /// callback.
    /// </summary>
    public static class Popups
    {
        /// <summary>
        /// Each Set fills the GuiPopupController field with the given name and returns the
        /// controller, so the calls chain. Every builder here runs once per AddTo call, so each
        /// call makes a new set of prefabs.
        /// </summary>
        public static void AddTo(GuiPopupController popups, RectTransform parent)
        {
            // The strings are the controller's field names. If a field there is renamed, the same
            // name must change here.
            popups.Set("popupsParent", parent)
                .Set("lockRegionPopupPrefab", Make<FallAnimationPopup>("LockRegionPopup"))
                .Set("magnetPopupPrefab", Make<FallAnimationPopup>("MagnetPopup"))
                .Set("noCoinsPopupPrefab", ShopPopups.Info("NoCoinsPopup", "Not enough coins"))
                .Set("noDiamondsPopupPrefab", ShopPopups.Info("NoDiamondsPopup", "Not enough diamonds"))
                .Set("newCatPopupPrefab", Make<NewCatPopup>("NewCatPopup"))
                .Set("failRestartGamePopupPrefab", ShopPopups.Info("FailRestartGamePopup", "Open four cats on the last planet to start a new universe"))
                .Set("successRestartGamePopupPrefab", ShopPopups.Info("SuccessRestartGamePopup", "Start over in a new universe?"))
                .Set("settingsPopupPrefab", ShopPopups.Settings())
                .Set("rateUsPopupPrefab", ShopPopups.Info("RateUsPopup", "Do you like the game? Rate us!"))
                .Set("doubleCoinsPopupPrefab", ShopPopups.Info("DoubleCoinsPopup", "Coins are doubled for a while"))
                .Set("wikiPopupPrefab", ShopPopups.Wiki())
                .Set("wikiDetailPopupPrefab", ShopPopups.WikiDetail())
                .Set("upgradePopupPrefab", ShopPopups.UpgradeShop())
                .Set("catsShopPopupPrefab", ShopPopups.CatShop())
                .Set("noRoomPopupPrefab", ShopPopups.NoRoom())
                .Set("storePopupPrefab", StorePopups.StoreDiamond())
                .Set("takeDiamondGoodsPopupPrefab", StorePopups.TakeDiamondGoods())
                .Set("noGoodsInformationPopupPrefab", ShopPopups.NoGoods())
                .Set("hatShopPopupPrefab", HatShopPrefab.Make())
                .Set("startCollectPopupPrefab", StorePopups.StartCollect())
                .Set("progressPlanetPopupPrefab", ShopPopups.Info("ProgressPlanetPopup", "Open more cats to reach the next planet"))
                .Set("offerPurchasePopupPrefab", StorePopups.OfferPurchase())
                .Set("doubleCoinsForAdsPopupPrefab", StorePopups.DoubleCoinsForAds())
                .Set("newPlanetPopupPrefab", Make<NewPlanetOpenedPopup>("NewPlanetPopup"))
                .Set("timeUpgradeBoughtPopup", ShopPopups.Congratulation<TimeUpgradeBoughtPopup>("TimeUpgradeBoughtPopup"))
                .Set("kittyBankUpgradeBoughtPopup", ShopPopups.Info("KittyBankUpgradeBoughtPopup", "The kitty bank is bigger!"))
                .Set("kittyLevelUpgradeBoughtPopup", ShopPopups.Info("KittyLevelUpgradeBoughtPopup", "New kittens start at a higher level!"))
                .Set("useMagnetTimeUpgradeBoughtPopup", ShopPopups.Congratulation<UseMagnetTimeUpgradeBoughtPopup>("UseMagnetTimeUpgradeBoughtPopup"))
                .Set("kittyLaboratoryLevelUpgradeBoughtPopup", ShopPopups.Info("KittyLaboratoryLevelUpgradeBoughtPopup", "Merges give a higher cat more often!"));
        }

        /// <summary>A popup prefab of the given class: its window, yes and no buttons, then what the
        /// build adds.</summary>
        public static GameObject Make<T>(string name, Action<T> build = null) where T : BasePopup
        {
            // SceneKit.Prefab makes the object and hands it to this callback, which builds the
            // whole popup.
            return SceneKit.Prefab(name, go =>
            {
                ((RectTransform)go.transform).Stretch();
                // The root is stretched over its parent, so this Image is the panel that covers
                // the screen behind the window.
                go.AddComponent<Image>();
                // The popup class goes on before the buttons, because the Yes and No listeners are
                // bound to this instance's PressYes and PressNo.
                var popup = go.AddComponent<T>();
                GameObject window = Ui.Panel(go, "Window", typeof(Image));
                popup.Set("PopupWindowRectTransform", (RectTransform)window.transform);
                // Every popup gets both buttons here. A popup that needs something else changes
                // them in its build callback: StartCollect, for example, rebinds YesButton to Take
                // and hides NoButton.
                Ui.Button(window, "YesButton", popup.PressYes);
                Ui.Button(window, "NoButton", popup.PressNo);
                // The build callback runs last, so it can find Window, YesButton and NoButton by
                // name. With a null build the popup keeps only its window and two buttons.
                build?.Invoke(popup);
            });
        }
    }
}
