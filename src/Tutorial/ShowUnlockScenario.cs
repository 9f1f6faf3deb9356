/*
 * When the player can first afford a cat in the cat shop, the wiki and cat shop buttons unlock and
 * the lab opens to them; the step ends when the player opens the cat shop or the wiki.
 */
using UnityEngine;

public class ShowUnlockScenario : LabTutorialScenario
{
    [SerializeField]
    private ButtonInLaboratory wikiButton;

    [SerializeField]
    private ButtonInLaboratory catShopButton;

    public override TypeTutorialScenario GetTypeTutorialScenario => TypeTutorialScenario.ShowUnlock;

    protected override bool CanStart()
    {
        return !IsAnyPopupShowing && CanBuyCatForCoins;
    }

    protected override void StartScenario()
    {
        UnlockButton(wikiButton);
        UnlockButton(catShopButton);
        OpenLab();
    }

    protected override void UpdateScenario()
    {
        if (GuiController.Instance.GetActivePopup<CatShopPopup>() != null || GuiController.Instance.GetActivePopup<WikiPopup>() != null)
        {
            Finish();
            return;
        }

        PointAtLabButton(catShopButton);
    }
}
