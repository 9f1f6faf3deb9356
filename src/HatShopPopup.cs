/*
 * The hat shop: the opened cats in one scroll, the hats in the other. The hat shown is chosen for
 * the cat shown if the cat has it, else bought for its price (coins or diamonds) and chosen; the
 * cats in the field then wear it.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public class HatShopPopup : FallAnimationPopup
{
    [Header("Settings of popup window")]
    [SerializeField] private HatShopScrollRect catsScrollRect;
    [SerializeField] private HatShopScrollRect hatsScrollRect;
    [SerializeField] private GameObject chosenMark;
    [SerializeField] private GameObject chooseButton;
    [SerializeField] private GameObject buyButton;
    [SerializeField] private Text priceText;
    [SerializeField] private GameObject coinIcon;
    [SerializeField] private GameObject diamondIcon;

    /// <summary>
    /// Index that the cats scroll last reported. It starts at 0 and is used below as the cat id for
    /// ownership and the worn hat.
    /// </summary>
    private int idCat;
    /// <summary>
    /// Index that the hats scroll last reported, used as the organic hat id in HatsDB. It starts at
    /// 0.
    /// </summary>
    private int idHat;

    protected override void Init()
    {
        base.Init();

        int idUniverse = PlayerData.PlayerProgressData.GetActualUniverse;
        // At least 1, so the cats scroll is never empty, and at most the universe's cat count: 0
        // opened gives 1, and 12 opened in a 10-cat universe gives 10.
        int openedCats = Mathf.Clamp(PlayerData.PlayerProgressData.GetCountOpenedCats(), 1, CatsAndUniversesDB.GetCountCatsInUniverse(idUniverse));
        // Robotic cats are dropped after Take, so the scroll can show fewer cats than openedCats.
        Sprite[] catSprites = CatsAndUniversesDB.GetAllCatInfos(idUniverse).Take(openedCats)
            .Where(x => !x.IsRobotic).Select(x => x.CatSprite).ToArray();
        Sprite[] hatSprites = Enumerable.Range(0, HatsDB.GetCountOrganicHats())
            .Select(x => HatsDB.GetOrganicHatInfo(x).HatSprite).ToArray();

        // The handlers are subscribed before the scrolls are filled, so any change the Init calls
        // below report already reaches Refresh.
        catsScrollRect.ElementChangedEvent += (id, sprite) =>
        {
            idCat = id;
            Refresh();
        };
        hatsScrollRect.ElementChangedEvent += (id, sprite) =>
        {
            idHat = id;
            Refresh();
        };

        catsScrollRect.Init(catSprites, false);
        hatsScrollRect.Init(hatSprites, true);
        // Jumps the hats scroll to the hat now worn by idCat, which is still 0 unless the cats
        // scroll has reported a change.
        hatsScrollRect.HardSetActiveItem(PlayerData.PlayerResourcesData.GetActualHatOfCat(idUniverse, idCat));
    }

    private void Refresh()
    {
        HatsDB.HatInfo hatInfo = HatsDB.GetOrganicHatInfo(idHat);
        bool isBought = PlayerData.PlayerResourcesData.IsHatBoughtForCat(idCat, idHat);
        // Chosen means the cat's worn hat in the current universe is the shown hat.
        bool isChosen = PlayerData.PlayerResourcesData.GetActualHatOfCat(PlayerData.PlayerProgressData.GetActualUniverse, idCat) == idHat;

        chosenMark.SetActive(isChosen);
        // A bought hat shows the mark when worn, or the choose button when not worn; a hat not
        // bought shows the buy button.
        chooseButton.SetActive(isBought && !isChosen);
        buyButton.SetActive(!isBought);
        // The price and its currency icon are set even when the buy button is hidden.
        priceText.text = GameHelper.FormatPrice(hatInfo.Price, true);
        coinIcon.SetActive(hatInfo.TypeMoney == TypeMoney.Coin);
        diamondIcon.SetActive(hatInfo.TypeMoney == TypeMoney.Diamond);
    }

    public void TakeHat()
    {
        int idUniverse = PlayerData.PlayerProgressData.GetActualUniverse;

        if (!PlayerData.PlayerResourcesData.IsHatBoughtForCat(idCat, idHat))
        {
            HatsDB.HatInfo hatInfo = HatsDB.GetOrganicHatInfo(idHat);
            // When RemoveMoney reports failure, nothing is recorded, the popup for the missing
            // currency opens, and the method returns before the hat is chosen.
            if (!PlayerData.PlayerResourcesData.RemoveMoney(hatInfo.Price, hatInfo.TypeMoney))
            {
                if (hatInfo.TypeMoney == TypeMoney.Coin)
                {
                    GuiController.Instance.OpenNoCoinsPopup();
                }
                else
                {
                    GuiController.Instance.OpenNoDiamondsPopup();
                }
                return;
            }
            // The hat is recorded as owned only after its price has been taken.
            PlayerData.PlayerResourcesData.AddHatForCat(idUniverse, idCat, idHat);
        }

        // Reached for an owned hat or after a successful purchase: the hat is set as worn, the
        // cats in the field are redrawn, then the buttons here.
        PlayerData.PlayerResourcesData.SetHatAsActualForCat(idUniverse, idCat, idHat);
        GameController.Instance.RefresHatsOfCats();
        Refresh();
    }
}
