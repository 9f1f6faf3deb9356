/*
 * When the player can afford a cat: the cat shop button, then the coin button of the shop's first
 * element; the step ends when a cat is bought, and the upgrade button unlocks.
 */
using UnityEngine;

public class CatShopEnableScenario : LabTutorialScenario
{
    [SerializeField]
    private ButtonInLaboratory catShopButton;

    [SerializeField]
    private ButtonInLaboratory upgradeButton;

    /// <summary>
    /// This is the baseline taken when the step starts. If 3 cats were bought by then, buying one
    /// more makes the count 4, which is above 3 and ends the step.
    /// </summary>
    private int countBoughtCatsAtStart;

    public override TypeTutorialScenario GetTypeTutorialScenario => TypeTutorialScenario.CatShopEnable;

    protected override bool CanStart()
    {
        // The step may start with no popup open, or while the cat shop popup itself is open.
        return CanBuyCatForCoins && (!IsAnyPopupShowing || GuiController.Instance.GetActivePopup<CatShopPopup>() != null);
    }

    protected override void StartScenario()
    {
        countBoughtCatsAtStart = CountBoughtCats();
        // If the step starts inside an open cat shop, the lab is left as it is.
        if (!IsAnyPopupShowing)
        {
            OpenLab();
        }
    }

    protected override void UpdateScenario()
    {
        // The purchase check comes first, so the upgrade button is unlocked and the step ends in
        // the frame a cat is bought.
        if (CountBoughtCats() > countBoughtCatsAtStart)
        {
            UnlockButton(upgradeButton);
            Finish();
            return;
        }

        CatShopPopup popup = GuiController.Instance.GetActivePopup<CatShopPopup>();
        if (popup != null)
        {
            PointAt(popup.GetBuyForCoinsButtonInTheFirstElement().transform);
        }
        else if (IsAnyPopupShowing)
        {
            // Another popup covers the screen, so the pointer hides.
            PointAt(null);
        }
        else
        {
            PointAtLabButton(catShopButton);
        }
    }

    private static int CountBoughtCats()
    {
        int count = 0;
        // Counts the bought cats of ids 0 up to the opened count. Diamond purchases are added too,
        // so buying a cat with diamonds also ends the step.
        for (int idCat = 0; idCat < PlayerData.PlayerProgressData.GetCountOpenedCats(); idCat++)
        {
            count += PlayerData.PlayerProgressData.GetCountOfBoughtCat(idCat, TypeMoney.Coin)
                     + PlayerData.PlayerProgressData.GetCountOfBoughtCat(idCat, TypeMoney.Diamond);
        }
        return count;
    }
}
