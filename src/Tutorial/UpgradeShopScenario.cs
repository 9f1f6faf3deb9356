/*
 * When an opened improvement is affordable: the upgrade button, then the buy button of the upgrade
 * shop's first element; the step ends when an improvement is bought.
 */
using System;
using System.Linq;
using UnityEngine;

public class UpgradeShopScenario : LabTutorialScenario
{
    [SerializeField]
    private ButtonInLaboratory upgradeButton;

    /// <summary>
    /// This is the baseline of the summed levels. If the sum is 5 at the start, buying any one
    /// improvement makes it 6 and ends the step.
    /// </summary>
    private int sumLevelsAtStart;

    public override TypeTutorialScenario GetTypeTutorialScenario => TypeTutorialScenario.UpgradeShop;

    protected override bool CanStart()
    {
        return !IsAnyPopupShowing && ImprovementsDB.IsEnoughMoneyForBuySomething();
    }

    protected override void StartScenario()
    {
        sumLevelsAtStart = SumImprovementLevels();
        // CanStart already requires that no popup is showing, so the lab is opened without a
        // further check.
        OpenLab();
    }

    protected override void UpdateScenario()
    {
        if (SumImprovementLevels() > sumLevelsAtStart)
        {
            Finish();
            return;
        }

        UpgradeShopPopup popup = GuiController.Instance.GetActivePopup<UpgradeShopPopup>();
        if (popup != null)
        {
            PointAt(popup.GetBuyForCoinsButtonInTheFirstElement().transform);
        }
        else if (IsAnyPopupShowing)
        {
            // Some other popup is open, so the pointer hides until it closes.
            PointAt(null);
        }
        else
        {
            PointAtLabButton(upgradeButton);
        }
    }

    private static int SumImprovementLevels()
    {
        // Adds the level of every TypeImprovement value. A purchase of any kind raises the total,
        // whichever element was bought.
        return Enum.GetValues(typeof(TypeImprovement)).Cast<TypeImprovement>()
            .Sum(x => PlayerData.PlayerProgressData.GetImprovementData(x).Level);
    }
}
