// The popup prefabs of the Game scene, as the Unity prefab files would hold them: each a panel over
// the screen with its popup class, its window (the part that falls or grows in) and its yes and no
// buttons bound to PressYes and PressNo. A popup with no class of its own is a FallAnimationPopup.
using System;
using UnityEngine;
using UnityEngine.UI;

namespace Scenes
{
    public static class Popups
    {
        public static void AddTo(GuiPopupController popups, RectTransform parent)
        {
            popups.Set("popupsParent", parent)
                .Set("lockRegionPopupPrefab", Make<FallAnimationPopup>("LockRegionPopup"))
                .Set("magnetPopupPrefab", Make<FallAnimationPopup>("MagnetPopup"))
                .Set("noCoinsPopupPrefab", Make<FallAnimationPopup>("NoCoinsPopup"))
                .Set("noDiamondsPopupPrefab", Make<FallAnimationPopup>("NoDiamondsPopup"))
                .Set("newCatPopupPrefab", Make<NewCatPopup>("NewCatPopup"))
                .Set("failRestartGamePopupPrefab", Make<FallAnimationPopup>("FailRestartGamePopup"))
                .Set("successRestartGamePopupPrefab", Make<FallAnimationPopup>("SuccessRestartGamePopup"))
                .Set("settingsPopupPrefab", Make<FallAnimationPopup>("SettingsPopup"))
                .Set("rateUsPopupPrefab", Make<FallAnimationPopup>("RateUsPopup"))
                .Set("doubleCoinsPopupPrefab", Make<FallAnimationPopup>("DoubleCoinsPopup"))
                .Set("wikiPopupPrefab", Make<WikiPopup>("WikiPopup"))
                .Set("wikiDetailPopupPrefab", Make<WikiDetailPopup>("WikiDetailPopup"))
                .Set("upgradePopupPrefab", Make<UpgradeShopPopup>("UpgradeShopPopup"))
                .Set("catsShopPopupPrefab", Make<CatShopPopup>("CatShopPopup"))
                .Set("noRoomPopupPrefab", Make<NoRoomPopup>("NoRoomPopup"))
                .Set("storePopupPrefab", Make<StoreDiamondPopup>("StoreDiamondPopup"))
                .Set("takeDiamondGoodsPopupPrefab", Make<TakeDiamondGoodsPopup>("TakeDiamondGoodsPopup"))
                .Set("noGoodsInformationPopupPrefab", Make<NoGoodsInformationPopup>("NoGoodsInformationPopup"))
                .Set("hatShopPopupPrefab", Make<FallAnimationPopup>("HatShopPopup"))
                .Set("startCollectPopupPrefab", Make<StartCollectPopup>("StartCollectPopup"))
                .Set("progressPlanetPopupPrefab", Make<FallAnimationPopup>("ProgressPlanetPopup"))
                .Set("offerPurchasePopupPrefab", Make<FallAnimationPopup>("OfferPurchasePopup"))
                .Set("doubleCoinsForAdsPopupPrefab", Make<DoubleCoinsForAdsPopup>("DoubleCoinsForAdsPopup"))
                .Set("newPlanetPopupPrefab", Make<NewPlanetOpenedPopup>("NewPlanetPopup"))
                .Set("timeUpgradeBoughtPopup", Make<TimeUpgradeBoughtPopup>("TimeUpgradeBoughtPopup"))
                .Set("kittyBankUpgradeBoughtPopup", Make<FallAnimationPopup>("KittyBankUpgradeBoughtPopup"))
                .Set("kittyLevelUpgradeBoughtPopup", Make<FallAnimationPopup>("KittyLevelUpgradeBoughtPopup"))
                .Set("useMagnetTimeUpgradeBoughtPopup", Make<UseMagnetTimeUpgradeBoughtPopup>("UseMagnetTimeUpgradeBoughtPopup"))
                .Set("kittyLaboratoryLevelUpgradeBoughtPopup", Make<FallAnimationPopup>("KittyLaboratoryLevelUpgradeBoughtPopup"));
        }

        /// <summary>A popup prefab of the given class: its window, yes and no buttons, then what the
        /// build adds.</summary>
        public static GameObject Make<T>(string name, Action<T> build = null) where T : BasePopup
        {
            return SceneKit.Prefab(name, go =>
            {
                ((RectTransform)go.transform).Stretch();
                go.AddComponent<Image>();
                var popup = go.AddComponent<T>();
                GameObject window = Ui.Panel(go, "Window", typeof(Image));
                popup.Set("PopupWindowRectTransform", (RectTransform)window.transform);
                Ui.Button(window, "YesButton", popup.PressYes);
                Ui.Button(window, "NoButton", popup.PressNo);
                build?.Invoke(popup);
            });
        }
    }
}
