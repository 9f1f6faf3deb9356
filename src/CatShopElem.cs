/*
 * Represents one row of the cat hiring shop. Init reads how many of this cat were bought, takes
 * its sprite, name and output from the catalogue, computes coin and diamond prices, and picks
 * between locked and purchasable buttons; Refresh reruns Init. The buy buttons only raise
 * TryBuyEvent with the row and a TypeMoney, leaving the purchase itself to the subscriber.
 * FixedUpdate swaps the diamond button for an ad button while ads are allowed, and a counter
 * shared by every row limits those offers.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using Dordevel;

/// <summary>
/// Класс, который отвечает за состояние одного кота, доступного для найма.
/// </summary>
public class CatShopElem : MonoBehaviour
{
    #region Serialized Fields
    [SerializeField]
    private Image catImage;

    [SerializeField]
    private Text catNameText;

    [SerializeField]
    private Text catInfoText;

    [SerializeField]
    private GameObject attentionIco;

    [SerializeField]
    private GameObject buyForCoinButton;

    [SerializeField]
    private GameObject buyForCrystallButton;

    [SerializeField]
    private GameObject lockButton;

    [SerializeField]
    private GameObject adsButton;
    [SerializeField]
    private Text coinPriceText;
    [SerializeField]
    private Text diamondPriceText;
    [SerializeField]
    private Text beforeUnlockAmount;
    #endregion

    /// <summary>
    /// Shared by all rows; BuyForAds increments it, and once it reaches 2 no row shows the ad
    /// button again.
    /// </summary>
    private static int countShowedAdsForCat = 0;
    private const float BasePrice = 560;
    private const float BaseBoughtCoef = 1.15f;
    private const float IdCatPriceFacor = 2.8f;
    private int idCat;
    private int countBoughForCoins;
    private bool willShowAds;
    /// <summary>
    /// Makes the free-cat analytics request fire only once per offer; Refresh clears it.
    /// </summary>
    private bool canTakeCat = default;
    private int diamondPrice;
    private Int64 coinPrice;
    public Action<CatShopElem, TypeMoney> TryBuyEvent;

    /// <summary>
    /// Инициализирует кота в магазине.
    /// </summary>
    /// <param name="idCat">Id кота.</param>
    public void Init(int idCat,bool willShowAds)
    {
        this.idCat = idCat;
        this.willShowAds = willShowAds;
        this.countBoughForCoins = PlayerData.PlayerProgressData.GetCountOfBoughtCat(this.idCat, TypeMoney.Coin);
        var countBoughtForDiamonds = PlayerData.PlayerProgressData.GetCountOfBoughtCat(this.idCat, TypeMoney.Diamond);
        var catInfo = CatsAndUniversesDB.GetCatInfo(PlayerData.PlayerProgressData.GetActualUniverse, this.idCat);
        this.catImage.sprite = catInfo.CatSprite;
        this.catNameText.text = catInfo.Name.Translate();
        this.catInfoText.text = string.Format("{0}\n{1}", string.Format("produce".Translate(), catInfo.CoinPerSecond), string.Format("purchased".Translate(), this.countBoughForCoins));
        // The assignments inside these expressions also store the prices returned by the price
        // getters.
        diamondPriceText.text = (diamondPrice = GetDiamondsPriceForCat(catInfo.PriceDiamond, countBoughtForDiamonds)).ToString();
        coinPriceText.text = GameHelper.FormatPrice(coinPrice = GetCoinsPriceForCat(idCat, this.countBoughForCoins), true);
        var countOpened = PlayerData.PlayerProgressData.GetCountOpenedCats();
        // Example with 10 cats opened: ids 6 to 9 and every id of 10 or more are locked, while id
        // 5 is buyable; id 7 shows 7 - 10 + 5 = 2. Cat 0 is never locked.
        if (countOpened - idCat <= 4 && idCat != 0)
        {
            buyForCoinButton.SetActive(false);
            buyForCrystallButton.SetActive(false);
            lockButton.SetActive(true);
            beforeUnlockAmount.gameObject.transform.localEulerAngles = Vector3.zero;
            beforeUnlockAmount.text = (idCat - countOpened + 5).ToString();
        }
        else
        {
            // The attention icon shows only the first time an unlocked cat appears, because it is
            // marked seen at once and the next Init or Refresh hides the icon.
            if (!PlayerData.PlayerProgressData.IsCatWasSeenAtStore(idCat))
            {
                this.attentionIco.SetActive(true);
                PlayerData.PlayerProgressData.CatWasSeen(idCat);
            }
            else
            {
                this.attentionIco.SetActive(false);
            }

            buyForCoinButton.SetActive(true);
            buyForCrystallButton.SetActive(true);
            lockButton.SetActive(false);
        }

        // Cat 24 gets no purchase or lock buttons, whatever its lock state.
        if (idCat == 24)
        {
            buyForCoinButton.SetActive(false);
            buyForCrystallButton.SetActive(false);
            lockButton.SetActive(false);
            attentionIco.SetActive(false);
        }
    }

    public void Refresh()
    {
        this.Init(idCat, willShowAds);
        canTakeCat = false;
    }

    public Sprite GetSpriteOfCat
    {
        get
        {
            return this.catImage.sprite;
        }
    }

    public int GetIdCat
    {
        get
        {
            return this.idCat;
        }
    }

    public Vector3 GetPositionOfCatImage
    {
        get
        {
            return this.catImage.transform.position;
        }
    }

    public int GetDiamondPrice
    {
        get
        {
            return this.diamondPrice;
        }
    }

    public long GetCoinsPrice
    {
        get
        {
            return this.coinPrice;
        }
    }

    /// <summary>
    /// Обработка действия при покупке кота за монеты.
    /// </summary>
    public void BuyForCoins()
    {
        // With no subscriber, pressing the button does nothing.
        if(this.TryBuyEvent != null)
        {
            this.TryBuyEvent(this, TypeMoney.Coin);
        }
    }

    /// <summary>
    /// Обработка действия при покупке кота за кристаллы.
    /// </summary>
    public void BuyForDiamonds()
    {
        if (this.TryBuyEvent != null)
        {
            this.TryBuyEvent(this, TypeMoney.Diamond);
        }
    }

    /// <summary>
    /// Обработка действия при покупке кота  за просмотр рекламы.
    /// </summary>
    public void BuyForAds()
    {
        // The shared counter grows before the event fires, even when nobody handles it.
        countShowedAdsForCat++;
        if (this.TryBuyEvent != null)
        {
            this.TryBuyEvent(this, TypeMoney.Free);
        }
    }

    /// <summary>
    /// Получить GameObject с кнопкой покупки за монеты.
    /// </summary>
    /// <returns>GameObject с кнопкой покупки за монеты.</returns>
    public GameObject GetBuyForCoinsButton()
    {
        return this.buyForCoinButton;
    }

    /// <summary>
    /// Стоимость кота за монеты.
    /// </summary>
    /// <param name="idCat">Id кота.</param>
    /// <param name="countBought">Кол-во купленных котов этого типа.</param>
    /// <returns>Цена кота в монетах.</returns>
    private Int64 GetCoinsPriceForCat(int idCat, int countBought)
    {
        // Price is 560 × 2.8^idCat × 1.15^countBought, truncated: id 2 bought once gives 560 × 2.8
        // × 2.8 × 1.15 = 5048.96, so 5048.
        double price = BasePrice;
        for (int i = 0; i < idCat; i++)
        {
            price *= IdCatPriceFacor;
        }

        for (int i = 0; i < countBought; i++)
        {
            price *= BaseBoughtCoef;
        }

        return (Int64)price;
    }

    /// <summary>
    /// Стоимость кота за кристаллы.
    /// </summary>
    /// <param name="basePriceDiamond">Базовая стоимость кота.</param>
    /// <param name="countBought">Кол-во купленных котов этого типа.</param>
    /// <returns>Цена кота в кристаллах.</returns>
    private int GetDiamondsPriceForCat(int basePriceDiamond, int countBought)
    {
        // The diamond price rises by one for every five bought: base 10 with 7 bought gives 11.
        return basePriceDiamond + Mathf.FloorToInt(countBought / 5.0f);
    }

    private void FixedUpdate()
    {
        if (!this.willShowAds)
        {
            return;
        }

        var isLoadedAds = DordevelLocator.getPlugin().IsRewardedVideoLoaded;

        // The ad offer needs all four: fewer than two ad purchases so far, a session after the
        // first, no active tutorial, and a loaded rewarded video.
        if (CatShopElem.countShowedAdsForCat < 2 && PlayerData.PlayerStatisticData.GetNowSession() > 1 && !TutorialController.Instance.IsTutorialActive() && isLoadedAds)
        {
            this.adsButton.SetActive(true);
            this.buyForCrystallButton.SetActive(false);

            if (this.canTakeCat)
            {
                return;
            }

            Analitics.AdsRequestFreeCat(this.idCat);
            this.canTakeCat = true;
        }
        else
        {
            // When any condition fails, the crystal button comes back in place of the ad button.
            this.adsButton.SetActive(false);
            this.buyForCrystallButton.SetActive(true);
        }
    }
}
