// The tutorial's scenarios in the Game scene, as the Unity scene file holds them: a child of
// TutorialController per scenario carrying its component and the scene objects it names, and the
// pointer they share (blank art) on a canvas of its own, hidden until a scenario points with it.
using UnityEngine;
using UnityEngine.UI;

namespace Scenes
{
    public static class TutorialScenarios
    {
        /// <summary>
        /// The references are read out of the already built GameController through Get. The casts
        /// throw InvalidCastException if a field holds an object of another type.
        /// </summary>
        public static void AddTo(TutorialController tutorial, GameController game)
        {
            var window = (MainGameWindow)game.Get("mainGameWindow");
            var capsules = (Transform)game.Get("capsuleController").Get("capsulesParent");
            var cats = (Transform)game.Get("catController").Get("catsParent");
            // The laboratory panel is the LaboratoryPanel on the same object as the lab tab
            // script.
            var lab = ((TabButtonSpript)window.Get("labPanelSpript")).GetComponent<LaboratoryPanel>();
            var wiki = (ButtonInLaboratory)game.Get("wikiButton");
            var catShop = (ButtonInLaboratory)game.Get("catShopButton");
            var upgrade = (ButtonInLaboratory)game.Get("upgradeButton");

            GameObject canvas = Ui.Canvas("TutorialCanvas");
            // With worldPositionStays set to true, the canvas keeps its world placement when it
            // moves under the tutorial.
            canvas.transform.SetParent(tutorial.transform, true);
            // overrideSorting lets this canvas use its own sortingOrder of 200, so the pointer
            // draws over canvases with a lower order.
            canvas.GetComponent<Canvas>().overrideSorting = true;
            canvas.GetComponent<Canvas>().sortingOrder = 200;
            GameObject pointer = SceneKit.Child(canvas, "Pointer", typeof(Image));
            // With raycastTarget off, taps pass through the pointer to whatever it points at.
            pointer.GetComponent<Image>().raycastTarget = false;
            pointer.SetActive(false);

            // Each Add makes a new child of the tutorial, so the scenarios become children in the
            // order written here.
            Add<RocketTapScenario>(tutorial, pointer).Set("capsuleController", game.Get("capsuleController")).Set("capsulesParent", capsules);
            Add<DragMergeScenario>(tutorial, pointer).Set("capsulesParent", capsules).Set("catsParent", cats);
            // Lab fills the laboratory fields of LabTutorialScenario and returns the same scenario
            // typed as T, so the chain can go on with that scenario's own fields.
            Lab(Add<ShowUnlockScenario>(tutorial, pointer), window, lab).Set("wikiButton", wiki).Set("catShopButton", catShop);
            Add<X2EnableScenario>(tutorial, pointer).Set("doubleCoinsInfoTimer", game.Get("doubleCoinsInfoTimer"));
            Lab(Add<CatShopEnableScenario>(tutorial, pointer), window, lab).Set("catShopButton", catShop).Set("upgradeButton", upgrade);
            Lab(Add<UpgradeShopScenario>(tutorial, pointer), window, lab).Set("upgradeButton", upgrade);
            Add<EnableMagnetScenario>(tutorial, pointer);
            Add<TravelBetweenRegionScenario>(tutorial, pointer).Set("field", window.transform.Find("CatsLifeZone"))
                .Set("horizontalScrollSnap", game.Get("horizontalScrollSnap"));
            Add<RateUsScenario>(tutorial, pointer);
        }

        /// <summary>
        /// The child is named after the scenario's type. Adding the same type twice would make two
        /// children with the same name, each with its own component.
        /// </summary>
        static T Add<T>(TutorialController tutorial, GameObject pointer) where T : BaseTutorialScenario
        {
            return SceneKit.Child(tutorial.gameObject, typeof(T).Name, typeof(T)).GetComponent<T>().Set("pointer", pointer.transform);
        }

        static T Lab<T>(T scenario, MainGameWindow window, LaboratoryPanel lab) where T : LabTutorialScenario
        {
            // labButton takes the Transform of the lab tab's script object, not the script itself.
            return scenario.Set("laboratoryPanel", lab).Set("closeLabBigButton", window.Get("closeLabBigButton"))
                .Set("labButton", ((TabButtonSpript)window.Get("labButtonSpript")).transform);
        }
    }
}
