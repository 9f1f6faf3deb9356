/*
 * One row of the upgrade shop for a single improvement type. Refresh reads the player's level for
 * that type, looks up that level and the next in ImprovementsDB, and fills the texts for the type.
 * It shows the buy button with the next price only when a next level exists. Buy charges that next
 * price, raises the level and reports the result through BuySuccessEvent or BuyFailedEvent.
 */
using System;
using Game.Utils;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Serialization;
using Dordevel;

public class UpgradeShopElement : MonoBehaviour
{
    public event Action BuySuccessEvent;
    public event Action<ImprovementLevelInfo> BuyFailedEvent;
    public GameObject GetButtonGameObject => improvementBuyButton.gameObject;

    public TypeImprovement GetUpgradeType()
    {
        return typeImprovement;
    }

    [SerializeField]
    private Text upgradeLevel;
    [SerializeField]
    private TypeImprovement typeImprovement;
    [SerializeField]
    private Image iconImprovement;
    [SerializeField]
    private Text titleUpgradeText;
    [SerializeField]
    private Text descriptionUpgradeText;    
    [SerializeField]
    private MoneyVisual improvementBuyButton;
	[SerializeField]
	private string localizeId;
    [SerializeField]
    private GameObject attention;
    private bool isWasActivated;
    public void SetAttentionState(bool b)
    {
        attention.SetActive(b);
    }
    public void Refresh()
    {
        // The default description is set first, and the two lockable types below overwrite it.
        descriptionUpgradeText.text = Localizator.Translate(localizeId);
        ImprovementLevelInfo currentLvlInfo = GetCurrentLevelInfoImprovement(typeImprovement);
        ImprovementLevelInfo nextLvlInfo = GetNextLevelInfoImprovement(typeImprovement);

        switch (typeImprovement)
        {
            case TypeImprovement.CreatingCapsuleTime:

                // A null next level is treated as the maximum, so only the current value is shown.
                if (nextLvlInfo == null)
                    upgradeLevel.text = string.Format(Localizator.Translate("UpgProgressCreateRocketTimeMax"),
                        currentLvlInfo.Value);
                else
                    upgradeLevel.text = string.Format(Localizator.Translate("UpgProgressCreateRocketTime"), currentLvlInfo.Value,
                        nextLvlInfo.Value);

                break;

            case TypeImprovement.AutoCollectCoins:

                // Values here are multiplied by 10 and truncated to int, so 0.25 becomes 2.
                if (nextLvlInfo == null)
                    upgradeLevel.text = string.Format(Localizator.Translate("UpgProgressKittyBankTimeMax"), 
                        (int)(currentLvlInfo.Value * 10));
                else
                    upgradeLevel.text = string.Format(Localizator.Translate("UpgProgressKittyBankTime"),
                        (int)(currentLvlInfo.Value * 10), (int)(nextLvlInfo.Value * 10));

                break;
            case TypeImprovement.StartCatLevel:

                // Levels are shown one higher than the stored value, so a value of 0 appears as 1.
                if (nextLvlInfo == null)
                    upgradeLevel.text = string.Format(Localizator.Translate("UpgProgressCreateNewKittyLvlMax"),
                        currentLvlInfo.Value + 1);
                else
                    upgradeLevel.text = string.Format(Localizator.Translate("UpgProgressCreateNewKittyLvl"),
                        currentLvlInfo.Value + 1, nextLvlInfo.Value + 1);

                break;
			case TypeImprovement.UseMagnetTime:
                    titleUpgradeText.text = string.Format(Localizator.Translate("lockedupgcaptain"));
				// Level 0 counts as locked: the locked texts are shown and currentLvlInfo is not
				// read.
				if(PlayerData.PlayerProgressData.GetImprovementData(TypeImprovement.UseMagnetTime).Level != 0)
				{
					descriptionUpgradeText.text = string.Format(Localizator.Translate("unlockedufoupgdesc"));
					if (nextLvlInfo == null)
						upgradeLevel.text = string.Format(Localizator.Translate("UpgProgressMagnetUseTimeMax"),
							currentLvlInfo.Value + 1);
					else
						upgradeLevel.text = string.Format(Localizator.Translate("UpgProgressMagnetUseTime"),
							currentLvlInfo.Value + 1, nextLvlInfo.Value + 1);
				}else
				{
					descriptionUpgradeText.text = string.Format(Localizator.Translate("lockedufoupgdesc"));
					upgradeLevel.text = string.Format(Localizator.Translate("lockedupg"));
				}
			break;
            
			case TypeImprovement.ChanceToGetHigherCatLevel:
                    titleUpgradeText.text = string.Format(Localizator.Translate("lockedupgtitleHigherChance"));
				if(PlayerData.PlayerProgressData.GetImprovementData(TypeImprovement.ChanceToGetHigherCatLevel).Level != 0)
				{
					descriptionUpgradeText.text = string.Format(Localizator.Translate("higherChanceupgdesc"));
					// Reuses the auto-collect text keys but passes the values without the times-10
					// scaling.
					if (nextLvlInfo == null)
						upgradeLevel.text = string.Format(Localizator.Translate("UpgProgressKittyBankTimeMax"),
							currentLvlInfo.Value);
					else
						upgradeLevel.text = string.Format(Localizator.Translate("UpgProgressKittyBankTime"),
							currentLvlInfo.Value, nextLvlInfo.Value);
				}else
				{
					descriptionUpgradeText.text = string.Format(Localizator.Translate("higherChanceupgdesc"));
					upgradeLevel.text = string.Format(Localizator.Translate("lockedupg"));
				}
			break;
        }

        // At max level the button is hidden and its price and currency are not updated.
        improvementBuyButton.gameObject.SetActive(nextLvlInfo != null);
        if (nextLvlInfo == null)
            return;

        improvementBuyButton.SetValue(GameHelper.FormatPrice(nextLvlInfo.Price, false));
        improvementBuyButton.SetMoneyType(nextLvlInfo.TypeMoney);
    }

    public void Buy()
    {
        // Buy needs a next level to exist because lvlInfo is dereferenced; Refresh hides the
        // button at max level.
        int lastLvl = PlayerData.PlayerProgressData.GetImprovementData(typeImprovement).Level;
        string typeImprovementItem = typeImprovement.ToString();
        ImprovementLevelInfo lvlInfo = ImprovementsDB.GetImprovementLevelInfo(typeImprovement, lastLvl + 1);
        // RemoveMoney returns whether the price was taken, and the level rises only on success.
        if (PlayerData.PlayerResourcesData.RemoveMoney(lvlInfo.Price, lvlInfo.TypeMoney, true))
        {
            // Analytics receives the level from before the purchase.
            Analitics.TruBuyImprovement(typeImprovementItem, lastLvl, true);
            PlayerData.PlayerProgressData.GetImprovementData(typeImprovement).AddLevel();
            // The enum name is compared as a string; buying UseMagnetTime from level 1 restarts
            // the magnet timer driver.
            if (lastLvl == 1 && typeImprovementItem == "UseMagnetTime")
                GameController.Instance.UseMagnetTimerDriver();
            if (BuySuccessEvent != null)
                BuySuccessEvent();
        }
        else
        {
            Analitics.TruBuyImprovement(typeImprovementItem, lastLvl, false);
            if (BuyFailedEvent != null)
                BuyFailedEvent(lvlInfo);
        }
    }

    /// <summary>
    /// Info for the stored level; GetNextLevelInfoImprovement asks for level + 1, and Refresh
    /// treats a null result there as max level.
    /// </summary>
    private ImprovementLevelInfo GetCurrentLevelInfoImprovement(TypeImprovement type)
    {
        ImprovementLevelInfo lvlInfo = ImprovementsDB.GetImprovementLevelInfo(type, PlayerData.PlayerProgressData.GetImprovementData(type).Level);

        return lvlInfo;
    }

    private ImprovementLevelInfo GetNextLevelInfoImprovement(TypeImprovement type)
    {
        ImprovementLevelInfo lvlInfo = ImprovementsDB.GetImprovementLevelInfo(type, PlayerData.PlayerProgressData.GetImprovementData(type).Level + 1);

        return lvlInfo;
    }
}
