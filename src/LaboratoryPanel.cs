/*
 * Decides which laboratory buttons are enabled and which show attention markers, based on tutorial
 * progress, coins and the cats the player has opened. Init enables buttons according to tutorial
 * stage. Refresh recomputes the attention flags and evaluates the cat shop's buying signal only
 * when no eligible cat is still unseen in the store.
 */
using UnityEngine;
using GameData;

public class LaboratoryPanel : MonoBehaviour
{
    [SerializeField]
    ButtonInLaboratory wikiButton;

    [SerializeField]
    ButtonInLaboratory upgradeButton;

    [SerializeField]
    ButtonInLaboratory catShopButton;

    [SerializeField]
    ButtonInLaboratory hatShopButton;

    private const float BasePrice = 560f;
    private const float BaseBoughtCoef = 1.15f;
    private const float IdCatPriceFacor = 2.8f;

    /// <summary>
    /// True when any SetGlowing or SetAttention call in the last Refresh returned true.
    /// </summary>
    public bool WasAttention { get; private set; }
    public bool CatBuyingPossibility { get; private set; }

    public void Init()
    {
        catShopButton.SetActivityOfButton(PlayerData.PlayerProgressData.IsTypeTutorialScenarioPassed(TypeTutorialScenario.ShowUnlock));
        wikiButton.SetActivityOfButton(PlayerData.PlayerProgressData.IsTypeTutorialScenarioPassed(TypeTutorialScenario.ShowUnlock));
        upgradeButton.SetActivityOfButton(PlayerData.PlayerProgressData.IsTypeTutorialScenarioPassed(TypeTutorialScenario.CatShopEnable));
        hatShopButton.SetActivityOfButton(true);
    }

    /// <summary>
    /// Price is 560 * 2.8^idCat * 1.15^countBought, truncated. Cat 1 bought twice gives 560 * 2.8 =
    /// 1568, then 1803.2, then 2073.68, returned as 2073.
    /// </summary>
    private long GetCoinsPriceForCat(int idCat, int countBought)
    {
        double price = BasePrice;
        for (int x = 0; x < idCat; x++)
        {
            price *= IdCatPriceFacor;
        }

        for (int x = 0; x < countBought; x++)
        {
            price *= BaseBoughtCoef;
        }

        return (long)price;
    }

    public void ResetCatShopSignalState()
    {
        catShopButton.ResetAnimConditionState();
    }

    public int CalculateBuiyngAmountPossibility()
    {
        int availableCatsPostCount = 0;
        int openedAmount = PlayerData.PlayerProgressData.GetCountOpenedCats();
        double myMoney = PlayerData.PlayerResourcesData.Coins;
        for (int idCat = 0; idCat < openedAmount; idCat++)
        {
            // Cat 0 always counts. Other cats count only if more than four cats were opened after
            // them, so the four newest are skipped. With 6 opened, ids 0 and 1 are checked.
            if (openedAmount - idCat > 4 || idCat == 0)
            {
                int catBoughtState = PlayerData.PlayerProgressData.GetCountOfBoughtCat(idCat, TypeMoney.Coin);
                long priceForCat = GetCoinsPriceForCat(idCat, catBoughtState);

                // Coins must strictly exceed the price; equal coins do not count.
                if (myMoney > priceForCat)
                {
                    availableCatsPostCount++;
                }
            }
        }

        return availableCatsPostCount;
    }

    public void Refresh()
    {
        CatBuyingPossibility = false; 
        WasAttention = false;

        int buyingAmount = CalculateBuiyngAmountPossibility();

        // && binds tighter than ||, so upgrades may glow when that tutorial is passed or is the
        // currently active one.
        if (PlayerData.PlayerProgressData.IsTypeTutorialScenarioPassed(TypeTutorialScenario.UpgradeShop) ||
            TutorialController.Instance.IsTutorialActive() &&
            TutorialController.Instance.GetActiveTypeTutorialScenario == TypeTutorialScenario.UpgradeShop)
            WasAttention |= upgradeButton.SetGlowing(ImprovementsDB.IsEnoughMoneyForBuySomething());
        WasAttention |= wikiButton.SetAttention(PlayerData.PlayerProgressData.AreThereAnyNotShowedTypeCatInWiki());

        // Checks the same ids the purchase count uses, capped at 25. With 7 opened, 7 - 4 = 3,
        // decremented to 2, so ids 0 to 2 are checked. With 5 or fewer opened, only id 0 is
        // checked.
        int openedAmount = Mathf.Clamp(PlayerData.PlayerProgressData.GetCountOpenedCats() - 4, 0, 25);
        bool hadCatToSee = false;
        if (openedAmount > 0) openedAmount--;
        for (int i = 0; i <= openedAmount; i++)
        {
            if (!PlayerData.PlayerProgressData.IsCatWasSeenAtStore(i))
            {
                hadCatToSee = true;
                break;
            }
        }
        WasAttention |= catShopButton.SetAttention(hadCatToSee);
        // An unseen cat takes priority: the buying signal is evaluated only when there is nothing
        // new to see.
        if (!hadCatToSee)
            CatBuyingPossibility |= catShopButton.SetBuiyngPossibility(buyingAmount);
    }
}
