/*
 * After the travel between regions: the rate us popup; the step ends when it closes.
 */
public class RateUsScenario : BaseTutorialScenario
{
    public override TypeTutorialScenario GetTypeTutorialScenario => TypeTutorialScenario.RateUs;

    protected override bool CanStart()
    {
        return !IsAnyPopupShowing;
    }

    protected override void StartScenario()
    {
        GuiController.Instance.OpenRateUsPopup();
    }

    protected override void UpdateScenario()
    {
        if (!IsAnyPopupShowing)
        {
            Finish();
        }
    }
}
