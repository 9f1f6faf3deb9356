/*
 * Keeps the money bar in sync with the player's coins, diamonds, coins per second and universe
 * level. Awake subscribes to the resource and progress change events and fills every text once.
 * OnDestroy removes the same four handlers, so a destroyed panel is no longer called when the data
 * changes.
 */
using GameData;
using UnityEngine;
using UnityEngine.UI;

public class MoneyInformationPanel : MonoBehaviour
{
    [SerializeField]
    private Text             nowCoinsInfoText;

    [SerializeField]
    private Text             coinsPerSecondInfoText;

    [SerializeField]
    private Text             diamondsInfoText;

    [SerializeField]
    private GameObject       universeInfoObject;
    [SerializeField]
    private Text             universeInfoText;

    private void Awake()
    {
        PlayerData.PlayerResourcesData.CoinsPerSecondChangedEvent += RefreshCoinsPerSecond;
        PlayerData.PlayerResourcesData.AddMoneyEvent += MoneyChanged;
        PlayerData.PlayerResourcesData.RemoveMoneyEvent += MoneyChanged;
        PlayerData.PlayerProgressData.LevelUniverseUppedEvent += RefreshUniverseLevel;
        RefreshNowCoins();
        RefreshNowDiamonds();
        RefreshUniverseLevel();
        RefreshCoinsPerSecond();
    }

    private void OnDestroy()
    {
        PlayerData.PlayerResourcesData.CoinsPerSecondChangedEvent -= RefreshCoinsPerSecond;
        PlayerData.PlayerResourcesData.AddMoneyEvent -= MoneyChanged;
        PlayerData.PlayerResourcesData.RemoveMoneyEvent -= MoneyChanged;
        PlayerData.PlayerProgressData.LevelUniverseUppedEvent -= RefreshUniverseLevel;
    }

    /// <summary>
    /// The changed amount is ignored: the text for that currency is re-read from the current
    /// totals. Other currency types change nothing.
    /// </summary>
    void MoneyChanged(double countChanged, TypeMoney typeMoney)
    {
        switch (typeMoney)
        {
            case TypeMoney.Coin:
                RefreshNowCoins();
                break;
            case TypeMoney.Diamond:
                RefreshNowDiamonds();
                break;
            default:
                break;
        }
    }

    void RefreshNowCoins()
    {
        nowCoinsInfoText.text = GameHelper.FormatPrice(PlayerData.PlayerResourcesData.Coins, true);
    }

    void RefreshNowDiamonds()
    {
        diamondsInfoText.text = string.Format("x {0}", GameHelper.FormatPrice(PlayerData.PlayerResourcesData.Diamonds));
    }

    void RefreshCoinsPerSecond()
    {
        coinsPerSecondInfoText.text = GameHelper.FormatPrice((double)PlayerData.PlayerResourcesData.CoinsPerSecond, true);
    }

    void RefreshUniverseLevel()
    {
        // Reads the level of the currently active universe.
        int universeLevel = PlayerData.PlayerProgressData.GetLevelUniversity(PlayerData.PlayerProgressData.GetActualUniverse);

        // At level 0 the whole block is hidden. The text is still updated below, so it is already
        // correct when the block is shown again.
        if(universeLevel == 0)
        {
            universeInfoObject.SetActive(false);
        }
        else
        {
            universeInfoObject.SetActive(true);
        }
        // The translated string serves as the format pattern and receives the level as argument 0.
        universeInfoText.text = string.Format(Dordevel.Localizator.Translate("universe_level", SystemLanguage.Unknown), universeLevel);
    }
}
