// Scene "Game", built in code as the Unity scene file would hold it: where the game is played. The
// world (cats, capsules, coins) lies under "GameObjects" in world units seen by the main camera; the
// region pages lie on a canvas in the world, the main window and the popups on screen-space canvases.
// What is not stated here is filled when the scene is built (SceneKit.Fill): blank children for unset
// components.
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using UnityEngine.UI.Extensions;
using Spine.Unity;
using UnityStandardAssets.ImageEffects;

namespace Scenes
{
    public static class GameScene
    {
        public static void Build()
        {
            // The camera sits at z -10, so the world at z 0 lies in front of it. Its BlurOptimized
            // component is later handed to BlurManager.
            var camera = new GameObject("Main Camera", typeof(Camera), typeof(BlurOptimized)) { tag = "MainCamera" };
            camera.transform.position = new Vector3(0f, 0f, -10f);
            // Unity UI buttons and scroll views receive no pointer input without an EventSystem in
            // the scene.
            new GameObject("EventSystem", typeof(EventSystem));

            // The world.
            var world = new GameObject("GameObjects");
            // These parents stay empty here; they are handed to the cat and capsule controllers
            // and the object pools further down.
            Transform cats = SceneKit.Child(world, "Cats").transform;
            Transform capsules = SceneKit.Child(world, "Capsules").transform;
            Transform money = SceneKit.Child(world, "Money").transform;
            Transform clouds = SceneKit.Child(world, "MergeClouds").transform;
            Transform sparks = SceneKit.Child(world, "Sparks").transform;
            Transform rockets = SceneKit.Child(world, "Rockets").transform;
            // The magnet object and its Hole animation both go to PeriodicMagnetController.
            GameObject magnet = SceneKit.Child(world, "Magnet");
            var hole = SceneKit.Child(magnet, "Hole", typeof(SkeletonAnimation)).GetComponent<SkeletonAnimation>();
            // The UFO is a root object, not a child of GameObjects, so moving the world does not
            // move it; the background changer gets it separately as ufoTransform.
            Transform ufo = new GameObject("UFO").transform;

            // The region pages behind the field: one background per region, swiped by the scroll. The
            // canvas lies in the world (a pixel of it a pixel on screen), as the background changer moves
            // the world with the pages' left edges, which it reads in world units.
            GameObject backCanvas = Ui.Canvas("BackgroundCanvas");
            backCanvas.transform.position = Vector3.zero;
            // An orthographic size is half the visible height in world units, so this scale maps
            // one canvas pixel to one screen pixel. For example, size 5 on a 1920-pixel-high
            // screen gives 10 / 1920, about 0.0052 world units per pixel.
            backCanvas.transform.localScale = Vector3.one * (2f * camera.GetComponent<Camera>().orthographicSize / Screen.height);
            // The under and above images are used only by the background changer.
            var under = Ui.Panel(backCanvas, "BackgroundUnder", typeof(Image)).GetComponent<Image>();
            var above = Ui.Panel(backCanvas, "BackgroundAbove", typeof(Image)).GetComponent<Image>();
            // This one scroll snap is shared by the main window (as hhs), the GuiController, the
            // background changer, the GameController and the region buttons.
            var scroll = Ui.Panel(backCanvas, "Regions", typeof(HorizontalScrollSnap)).GetComponent<HorizontalScrollSnap>();
            GameObject content = Ui.Panel(scroll.gameObject, "Content");
            // There are five pages, matching the five region buttons and the five-slot icon arrays
            // in RegionButtons.
            var pages = new Transform[5];
            var leftEdges = new Transform[5];
            for (int i = 0; i < pages.Length; i++)
            {
                pages[i] = Ui.Panel(content, "Region" + i).transform;
                // Each LeftEdge is anchored at the left middle of its page. These edge transforms,
                // not the pages themselves, are what the background changer receives as
                // backgrounds.
                leftEdges[i] = SceneKit.Child(pages[i].gameObject, "LeftEdge").transform;
                ((RectTransform)leftEdges[i]).anchorMin = ((RectTransform)leftEdges[i]).anchorMax = new Vector2(0f, 0.5f);
            }

            // The main window.
            GameObject mainCanvas = Ui.Canvas("MainCanvas");
            GameObject windowObject = Ui.Panel(mainCanvas, "MainGameWindow", typeof(MainGameWindow));
            var window = windowObject.GetComponent<MainGameWindow>();
            var lifeZone = (RectTransform)Ui.Panel(windowObject, "CatsLifeZone").transform;
            // The zone where cats live is inset 60 px from the left and right edges, 420 px from
            // the bottom and 520 px from the top of the window.
            lifeZone.offsetMin = new Vector2(60f, 420f);
            lifeZone.offsetMax = new Vector2(-60f, -520f);
            // CatsLifeZone is a separate root object that only holds the rect of the zone.
            new GameObject("CatsLifeZone", typeof(CatsLifeZone)).GetComponent<CatsLifeZone>().Set("catsLifeZoneRectTransform", lifeZone);

            // The region bar is built before the window is wired, because both the window and the
            // GameController take its controller.
            RegionButtonsController regions = RegionButtons(windowObject, window, scroll);
            // The lab button and lab panel are both shown at x 0, at heights 200 and 400; Tab
            // hides each at x -700.
            GameObject labButton = Tab(windowObject, "LabButton", 0f, 200f);
            GameObject labPanel = Tab(windowObject, "LabPanel", 0f, 400f);
            var lab = labPanel.AddComponent<LaboratoryPanel>();
            // The full-size close button starts hidden. The window receives it as
            // closeLabBigButton, and its click closes the lab panel.
            GameObject closeLab = Ui.Panel(windowObject, "CloseLabBigButton", typeof(Image), typeof(Button));
            closeLab.GetComponent<Button>().onClick.AddListener(window.LabPanelClose);
            closeLab.SetActive(false);
            labButton.AddComponent<Button>().onClick.AddListener(window.LapPanelOpen);
            // The offer tab sits at y -200, and its click asks the window to try opening the offer
            // popup.
            GameObject offerTab = Tab(windowObject, "OfferTab", 0f, -200f);
            offerTab.AddComponent<Button>().onClick.AddListener(window.TryOpenOfferPopup);
            var capsuleProgress = SceneKit.Child(windowObject, "CapsuleProgress", typeof(CapsuleProgress)).GetComponent<CapsuleProgress>();
            // The three TabButtonSpript components come from the Tab calls above.
            window.Set("hhs", scroll).Set("regionButtonsController", regions)
                .Set("offerPurchaseTab", offerTab.GetComponent<TabButtonSpript>())
                .Set("labButtonSpript", labButton.GetComponent<TabButtonSpript>())
                .Set("labPanelSpript", labPanel.GetComponent<TabButtonSpript>())
                .Set("closeLabBigButton", closeLab).Set("capsuleProgress", capsuleProgress);
            // A page of a region not yet opened is the game's locked region (-1): its popup scrolls back.
            scroll.OnSelectionPageChangedEvent.AddListener(page => window.TryChangeRegion(page < PlayerData.PlayerProgressData.GetCountOpenedRegions ? page : -1));
            // The progress bar's button is wired further down to open the planet progress popup.
            GameObject progress = SceneKit.Child(windowObject, "progress", typeof(Image), typeof(Button), typeof(ProgressBar));
            window.Set("progress", progress.GetComponent<ProgressBar>());

            // The money panel's UnblurUiElement is handed to GuiUnblurController as
            // moneyInformation.
            GameObject moneyPanel = SceneKit.Child(windowObject, "MoneyInformationPanel", typeof(MoneyInformationPanel), typeof(UnblurUiElement));
            GameObject universe = SceneKit.Child(moneyPanel, "universeInfoObject");
            moneyPanel.GetComponent<MoneyInformationPanel>().Set("universeInfoObject", universe)
                .Set("universeInfoText", SceneKit.Child(universe, "universeInfoText", typeof(Text)).GetComponent<Text>());
            GameObject settings = SceneKit.Child(windowObject, "SettingsButton", typeof(Image), typeof(Button));
            // The diamonds button is a child of the money panel. Its glare animation goes to the
            // GuiController, and its click opens the diamond store.
            GameObject diamonds = SceneKit.Child(moneyPanel, "DiamondsButton", typeof(Image), typeof(Button), typeof(DiamondPanelGlare));
            // The double-coins timer sits at (-400, 700), mirrored by the magnet button at (400,
            // 700).
            var doubleCoins = SceneKit.Child(windowObject, "DoubleCoinsInfoTimer", typeof(Image), typeof(Button), typeof(DoubleCoinsInfoTimer));
            ((RectTransform)doubleCoins.transform).anchoredPosition = new Vector2(-400f, 700f);
            // Clicking the timer opens the ads popup for double coins, while its timeBack child
            // opens the info popup instead.
            GameObject timeBack = SceneKit.Child(doubleCoins, "timeBack", typeof(Image), typeof(Button));
            doubleCoins.GetComponent<DoubleCoinsInfoTimer>().Set("timeBack", timeBack);
            // Each of the main and popup canvases gets its own BlockPanel, and the GuiController
            // receives both.
            GameObject blockMain = Ui.Panel(mainCanvas, "BlockPanel", typeof(Image));

            // The unblur canvas is passed to GuiUnblurController twice: once as a transform
            // (unblurCanvas) and once as its Canvas component.
            GameObject unblurCanvas = Ui.Canvas("UnblurCanvas");
            GameObject popupCanvas = Ui.Canvas("PopupCanvas");
            GameObject popupsParent = Ui.Panel(popupCanvas, "Popups");
            GameObject blockPopups = Ui.Panel(popupCanvas, "BlockPanel", typeof(Image));

            // The controllers.
            var main = new GameObject("MainGameController", typeof(MainGameController)).GetComponent<MainGameController>();
            // The GUI components share one object, and the Set calls below give the GuiController
            // references to the other four.
            GameObject guiObject = SceneKit.Child(main.gameObject, "GuiController", typeof(GuiController), typeof(GuiPopupController),
                typeof(GuiUnblurController), typeof(BackGroundChangerScript), typeof(BlurManager));
            var gui = guiObject.GetComponent<GuiController>();
            // MainGameWindow is assigned through its property, while every other reference here is
            // passed by name through Set.
            gui.MainGameWindow = window;
            gui.Set("horizontalScrollSnap", scroll).Set("guiPopupController", guiObject.GetComponent<GuiPopupController>())
                .Set("guiUnblurController", guiObject.GetComponent<GuiUnblurController>())
                .Set("backGroundChangerScript", guiObject.GetComponent<BackGroundChangerScript>())
                .Set("blurManager", guiObject.GetComponent<BlurManager>())
                .Set("diamondGlareAnimation", diamonds.GetComponent<DiamondPanelGlare>())
                .Set("blockPanelOfMainCanvas", blockMain).Set("blockPanelOfPopupCanvas", blockPopups);
            guiObject.GetComponent<GuiUnblurController>().Set("unblurCanvas", unblurCanvas.transform)
                .Set("canvas", unblurCanvas.GetComponent<Canvas>()).Set("moneyInformation", moneyPanel.GetComponent<UnblurUiElement>());
            // The background changer moves the whole world transform (GameObjects) with a linear
            // ease, and reads the page left edges as its backgrounds.
            guiObject.GetComponent<BackGroundChangerScript>().Set("backGroundAboveImage", above).Set("backGroundUnderImage", under)
                .Set("gameObjectsTransform", world.transform).Set("ufoTransform", ufo).Set("easeAnimate", DG.Tweening.Ease.Linear)
                .Set("horizontalScrollSnap", scroll).Set("backgrounds", leftEdges);
            guiObject.GetComponent<BlurManager>().Set("blurOptimized", camera.GetComponent<BlurOptimized>());
            // The popups are added under the Popups panel and registered with GuiPopupController.
            Popups.AddTo(guiObject.GetComponent<GuiPopupController>(), (RectTransform)popupsParent.transform);

            // The GameController and the controllers it drives share one object and are wired to
            // it just below.
            GameObject gameObject = SceneKit.Child(main.gameObject, "GameController", typeof(GameController),
                typeof(CatController), typeof(CapsuleController), typeof(PeriodicMagnetController));
            var game = gameObject.GetComponent<GameController>();
            game.Set("mainGameWindow", window).Set("horizontalScrollSnap", scroll).Set("regionButtonsController", regions)
                .Set("catController", gameObject.GetComponent<CatController>())
                .Set("capsuleController", gameObject.GetComponent<CapsuleController>())
                .Set("doubleCoinsInfoTimer", doubleCoins.GetComponent<DoubleCoinsInfoTimer>())
                .Set("periodicMagnetController", gameObject.GetComponent<PeriodicMagnetController>());
            // The lab buttons are made only after the GuiController exists, because their clicks
            // call its open methods.
            var wiki = LabButton(labPanel, "WikiButton", gui.OpenWikiPopup);
            var upgrade = LabButton(labPanel, "UpgradeShop", gui.OpenUpgradePopup);
            var catShop = LabButton(labPanel, "CatShopButton", gui.OpenCatsShopPopup);
            var hatShop = LabButton(labPanel, "HatShopButton", gui.OpenHatShopPopup);
            // The GameController gets three of the lab buttons; the lab panel gets all four,
            // including the hat shop button.
            game.Set("wikiButton", wiki).Set("upgradeButton", upgrade).Set("catShopButton", catShop);
            lab.Set("wikiButton", wiki).Set("upgradeButton", upgrade).Set("catShopButton", catShop).Set("hatShopButton", hatShop);
            settings.GetComponent<Button>().onClick.AddListener(gui.OpenSettingsPopup);
            diamonds.GetComponent<Button>().onClick.AddListener(gui.OpenStoreDiamond);
            // The magnet button's CanvasGroup is passed into its MagnetProgress, which is then
            // handed to the window.
            GameObject magnetButton = SceneKit.Child(windowObject, "MagnetProgress", typeof(Image), typeof(CanvasGroup), typeof(Button), typeof(MagnetProgress));
            ((RectTransform)magnetButton.transform).anchoredPosition = new Vector2(400f, 700f);
            magnetButton.GetComponent<Button>().onClick.AddListener(gui.OpenMagnetPopup);
            window.Set("magnetProgress", magnetButton.GetComponent<MagnetProgress>().Set("canvasGroup", magnetButton.GetComponent<CanvasGroup>()));
            doubleCoins.GetComponent<Button>().onClick.AddListener(gui.OpenDoubleCoinsForAdsPopup);
            timeBack.GetComponent<Button>().onClick.AddListener(gui.OpenDoubleCoinsInfoPopup);
            progress.GetComponent<Button>().onClick.AddListener(gui.OpenProgressPlanetPopup);
            // The capsule progress gets its Button only here, and a click on it goes to the
            // GameController's capsule handler.
            capsuleProgress.gameObject.AddComponent<Button>().onClick.AddListener(game.CapsuleClickHandler);

            // Each prefab is built fresh by SceneKit.Prefab; sounds are given as names through
            // SoundName's string conversion.
            gameObject.GetComponent<CatController>().Set("catsParent", cats).Set("catPrefab", CatPrefab());
            gameObject.GetComponent<CapsuleController>().Set("capsulesParent", capsules).Set("capsulePrefab", CapsulePrefab());
            gameObject.GetComponent<PeriodicMagnetController>().Set("catsTransform", cats).Set("magnetParent", magnet.transform)
                .Set("skeletonAnimationHole", hole).Set("magnetSound", (SoundName)"Magnet")
                .Set("bubbleCatPrefab", SceneKit.Prefab("BubbleCat", go => go.AddComponent<BubbleCat>()));

            // All four object pools share one object; each gets its own parent under the world and
            // its prefab.
            GameObject pools = SceneKit.Child(main.gameObject, "Pools", typeof(MoneyObjectsPool), typeof(MergeCloudObjectsPool),
                typeof(SparkObjectPool), typeof(SmallRocketObjectsPool));
            pools.GetComponent<MoneyObjectsPool>().Set("moneyParent", money).Set("coinPrefab", CoinPrefab()).Set("diamondPrefab", DiamondPrefab());
            pools.GetComponent<MergeCloudObjectsPool>().Set("mergeCloudObjectsParent", clouds)
                .Set("mergeCloudObjectPrefab", SceneKit.Prefab("MergeCloud", go => go.AddComponent<MergeCloudObjectScript>()));
            pools.GetComponent<SparkObjectPool>().Set("sparkParent", sparks).Set("sparkPrefab", SceneKit.Prefab("Spark", go => go.AddComponent<Spark>()));
            pools.GetComponent<SmallRocketObjectsPool>().Set("rocketParent", rockets)
                .Set("rocketPrefab", SceneKit.Prefab("SmallRocket", go => go.AddComponent<SpriteRenderer>().gameObject.AddComponent<SmallRocket>()));

            var tutorial = SceneKit.Child(main.gameObject, "TutorialController", typeof(TutorialController)).GetComponent<TutorialController>();
            // The tutorial scenarios are given the GameController along with the tutorial
            // controller.
            TutorialScenarios.AddTo(tutorial, game);
            var offers = SceneKit.Child(main.gameObject, "OfferPurchasesController", typeof(OfferPurchasesController))
                .GetComponent<OfferPurchasesController>().Set("firstOpenOfferPurchaseSound", (SoundName)"OfferOpen");
            // RemoteSettingsManager is a standalone root object that nothing here wires.
            new GameObject("RemoteSettingsManager", typeof(RemoteSettingsManager));
            // The main controller is wired last, once every controller and pool it refers to
            // exists.
            main.Set("guiController", gui).Set("gameController", game)
                .Set("testOnMobileController", SceneKit.Child(main.gameObject, "TestOnMobileController", typeof(TestOnMobileController)).GetComponent<TestOnMobileController>())
                .Set("moneyObjectsPool", pools.GetComponent<MoneyObjectsPool>())
                .Set("mergeCloudObjectPool", pools.GetComponent<MergeCloudObjectsPool>())
                .Set("sparkObjectPool", pools.GetComponent<SparkObjectPool>())
                .Set("smallRocketObjectsPool", pools.GetComponent<SmallRocketObjectsPool>())
                .Set("tutorialController", tutorial).Set("offerPurchasesController", offers);
        }

        /// <summary>The region bar: five region buttons (a picture child each) that scroll to their page,
        /// the lock button, the restart button and the glow under the active one.</summary>
        static RegionButtonsController RegionButtons(GameObject window, MainGameWindow mainGameWindow, HorizontalScrollSnap scroll)
        {
            GameObject bar = SceneKit.Child(window, "RegionButtons", typeof(CanvasGroup), typeof(RegionButtonsController));
            ((RectTransform)bar.transform).anchoredPosition = new Vector2(0f, -860f);
            var buttons = new GameObject[5];
            for (int i = 0; i < buttons.Length; i++)
            {
                buttons[i] = SceneKit.Child(bar, "RegionButton" + i, typeof(Image), typeof(Button));
                ((RectTransform)buttons[i].transform).anchoredPosition = new Vector2(-400f + 160f * i, 0f);
                SceneKit.Child(buttons[i], "Icon", typeof(Image));
                // This per-iteration copy lets each lambda keep its own page; capturing i directly
                // would make every button scroll to page 5.
                int region = i;
                buttons[i].GetComponent<Button>().onClick.AddListener(() => scroll.GoToScreen(region));
            }
            GameObject lockButton = SceneKit.Child(bar, "LockButton", typeof(Image), typeof(Button), typeof(LockRegionProgressButton));
            // The lock button asks the window for region -1, the same value a locked page
            // produces.
            lockButton.GetComponent<Button>().onClick.AddListener(() => mainGameWindow.TryChangeRegion(-1));
            GameObject restart = SceneKit.Child(bar, "RestartGameButton", typeof(Image), typeof(Button));
            restart.GetComponent<Button>().onClick.AddListener(mainGameWindow.TryRestartGame);
            GameObject glow = SceneKit.Child(bar, "Glow", typeof(Image));
            // Both icon arrays are set to five empty slots.
            return bar.GetComponent<RegionButtonsController>().Set("canvasGroup", bar.GetComponent<CanvasGroup>())
                .Set("lockButton", lockButton.GetComponent<LockRegionProgressButton>()).Set("restartGameButton", restart)
                .Set("glow", glow.transform).Set("glowRect", (RectTransform)glow.transform)
                .Set("regionIcons", new Sprite[5]).Set("lockedRegionIcons", new Sprite[5]).Set("regionButtons", buttons);
        }

        /// <summary>A tab that slides in from its hidden to its shown x.</summary>
        static GameObject Tab(GameObject parent, string name, float shownX, float y)
        {
            GameObject tab = SceneKit.Child(parent, name, typeof(Image), typeof(CanvasGroup), typeof(TabButtonSpript));
            ((RectTransform)tab.transform).anchoredPosition = new Vector2(shownX, y);
            // The hidden position is 700 px left of the shown one, so a tab shown at x 0 hides at
            // -700; the slide lasts 0.3 s.
            tab.GetComponent<TabButtonSpript>().Set("showedXPosition", shownX).Set("hiddenXPosition", shownX - 700f).Set("animationTime", 0.3f);
            return tab;
        }

        static ButtonInLaboratory LabButton(GameObject panel, string name, UnityEngine.Events.UnityAction onClick)
        {
            GameObject go = SceneKit.Child(panel, name, typeof(Image), typeof(Button), typeof(ButtonInLaboratory));
            go.GetComponent<Button>().onClick.AddListener(onClick);
            GameObject glowing = SceneKit.Child(go, "Glowing", typeof(Image));
            // The glow child starts inactive, and its Image is handed to ButtonInLaboratory.
            glowing.SetActive(false);
            return go.GetComponent<ButtonInLaboratory>().Set("backImageOfButton", go.GetComponent<Image>())
                .Set("canvasGroupOfButton", go.GetComponent<CanvasGroup>()).Set("glowing", glowing.GetComponent<Image>());
        }

        static GameObject CatPrefab()
        {
            return SceneKit.Prefab("Cat", go =>
            {
                // The cat is tapped and dragged through a circle collider with a radius of 1 world
                // unit.
                go.AddComponent<CircleCollider2D>().radius = 1f;
                var rendering = go.AddComponent<CatsRenderingLogic>();
                GameObject text = SceneKit.Child(go, "Text", typeof(TextMesh), typeof(TextSortingLayer));
                // The rendering logic gets the MeshRenderer of the Text child, which carries the
                // TextMesh and its TextSortingLayer.
                rendering.Set("textMeshRenderer", text.GetComponent<MeshRenderer>());
                // CatTapDragLogic is added inline and passed straight to Cat along with the
                // rendering logic and the collider.
                go.AddComponent<Cat>().Set("catsRenderingLogic", rendering).Set("catTapDragLogic", go.AddComponent<CatTapDragLogic>())
                    .Set("collider", go.GetComponent<CircleCollider2D>())
                    .Set("catClickSound", (SoundName)"CatClick").Set("catAfterMergeSound", (SoundName)"CatMerge");
            });
        }

        static GameObject CapsulePrefab()
        {
            return SceneKit.Prefab("Capsule", go =>
            {
                GameObject skeleton = SceneKit.Child(go, "Skeleton", typeof(SkeletonAnimation));
                go.AddComponent<BoxCollider2D>();
                // The capsule's rendering logic gets the MeshRenderer from the Skeleton child, and
                // Capsule gets that child's SkeletonAnimation.
                var rendering = go.AddComponent<CapsuleRenderingLogic>().Set("capsuleMeshRenderer", skeleton.GetComponent<MeshRenderer>());
                go.AddComponent<Capsule>().Set("skeletonAnimationOfCapsule", skeleton.GetComponent<SkeletonAnimation>())
                    .Set("capsuleRenderingLogic", rendering).Set("collider", go.GetComponent<BoxCollider2D>())
                    .Set("openCapsuleSound", (SoundName)"OpenCapsule");
            });
        }

        static GameObject CoinPrefab()
        {
            return SceneKit.Prefab("Coin", go =>
            {
                GameObject info = SceneKit.Child(go, "CoinInfo", typeof(CoinObjectInfoAlpha));
                var icon = SceneKit.Child(info, "Icon", typeof(SpriteRenderer)).GetComponent<SpriteRenderer>();
                var text = SceneKit.Child(info, "Text", typeof(TextMesh)).GetComponent<TextMesh>();
                // The same TextMesh goes to both CoinObjectInfoAlpha and CoinObjectScript.
                info.GetComponent<CoinObjectInfoAlpha>().Set("coinIco", icon).Set("text", text);
                go.AddComponent<CoinObjectScript>().Set("coinInfoGameObject", info).Set("coinsText", text);
            });
        }

        static GameObject DiamondPrefab()
        {
            return SceneKit.Prefab("Diamond", go =>
            {
                GameObject info = SceneKit.Child(go, "DiamondInfo", typeof(SpriteGroup));
                SceneKit.Child(info, "Icon", typeof(SpriteRenderer));
                // The diamond's Icon child is created but not passed anywhere; DiamondObjectScript
                // gets only the info object and the sound.
                go.AddComponent<DiamondObjectScript>().Set("diamondInfoGameObject", info).Set("diamondSound", (SoundName)"Diamond");
            });
        }
    }
}
