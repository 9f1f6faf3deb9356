/*
 * Once the UFO magnet (UseMagnetTime) has a level: the pointer shows the magnet button of the new
 * planet popup while it is open, and the magnet progress on the main screen; the step ends when the
 * magnet progress has been shown for ShowTime seconds. Then the periodic magnet runs.
 */
using UnityEngine;

public class EnableMagnetScenario : BaseTutorialScenario
{
    private const float ShowTime = 3f;

    private float shownTime;

    public override TypeTutorialScenario GetTypeTutorialScenario => TypeTutorialScenario.EnableMagnet;

    protected override bool CanStart()
    {
        return PlayerData.PlayerProgressData.GetImprovementData(TypeImprovement.UseMagnetTime).Level != 0
               && (!IsAnyPopupShowing || GuiController.Instance.GetActivePopup<NewPlanetOpenedPopup>() != null);
    }

    protected override void StartScenario()
    {
        GuiController.Instance.MainGameWindow.GetMagnetProgress.Init();
    }

    protected override void UpdateScenario()
    {
        NewPlanetOpenedPopup popup = GuiController.Instance.GetActivePopup<NewPlanetOpenedPopup>();
        if (popup != null)
        {
            PointAt(popup.GetUseMagnetButton().transform);
        }
        else if (IsAnyPopupShowing)
        {
            PointAt(null);
        }
        else
        {
            PointAt(GuiController.Instance.MainGameWindow.GetMagnetProgress.transform);
            shownTime += Time.deltaTime;
            if (shownTime >= ShowTime)
            {
                Finish();
            }
        }
    }
}
