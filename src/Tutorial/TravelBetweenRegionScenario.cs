/*
 * Once a second region is open and the player is on the first: a swipe to the left over the field
 * or the second region button; the step ends when the change of region completes. The main canvas
 * then stays blocked (GameController leaves it so during this step) until the next step's popup.
 */
using UnityEngine;
using UnityEngine.UI.Extensions;

public class TravelBetweenRegionScenario : BaseTutorialScenario
{
    [SerializeField]
    private RectTransform field;

    [SerializeField]
    private HorizontalScrollSnap horizontalScrollSnap;

    private TutorialSwipeScript tutorialSwipeScript;

    public override TypeTutorialScenario GetTypeTutorialScenario => TypeTutorialScenario.TravelBetweenRegion;

    protected override bool CanStart()
    {
        return PlayerData.PlayerProgressData.GetCountOpenedRegions > 1 && PlayerData.ActualRegion == 0
               && !IsAnyPopupShowing && !horizontalScrollSnap._moveStarted;
    }

    protected override void StartScenario()
    {
        tutorialSwipeScript = new GameObject("TutorialSwipe").AddComponent<TutorialSwipeScript>();
        tutorialSwipeScript.transform.SetParent(field, false);
        tutorialSwipeScript.Init(field);
        tutorialSwipeScript.SwipedToLeftEvent += () => horizontalScrollSnap.GoToScreen(1);

        GameController.Instance.ChangeRegionFinishedEvent += ChangeRegionFinishedHandler;
    }

    protected override void UpdateScenario()
    {
        if (Time.time % 4f < 2f)
        {
            PointAt(tutorialSwipeScript.GetRightTransform(), tutorialSwipeScript.GetLeftTransform());
        }
        else
        {
            PointAt(GuiController.Instance.MainGameWindow.GetTheSecondRegionButton().transform);
        }
    }

    private void ChangeRegionFinishedHandler()
    {
        GameController.Instance.ChangeRegionFinishedEvent -= ChangeRegionFinishedHandler;
        Destroy(tutorialSwipeScript.gameObject);
        Finish();
    }
}
