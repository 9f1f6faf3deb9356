/*
 * Runs the upgrade shop popup. At Init it wires each shop element's buy events, marks elements
 * whose type is in the game controller's list of improvements to show, refreshes every element and
 * hides those not yet opened in player progress. A successful buy first refreshes all elements.
 * For the first five elements it then also closes the shop, opens that index's congratulation
 * popup and reopens the shop when the popup answers. A failed buy closes the shop and opens a
 * coins or diamonds shortage popup, chosen by the money type in the level info.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class UpgradeShopPopup : FallAnimationPopup
{
    #region EditorParameters
    #region SettingsOfPopupWindow
    [Header("Settings of popup window")]
    [SerializeField]
    private Transform parentForUpgradeShopElems;
    [SerializeField]
    private UpgradeShopElement[] improvements;
    #endregion SettingsOfPopupWindow
    #endregion EditorParameters

    #region PrivateParameters
    private RectTransform scrollPanel;
    #endregion PrivateParameters

    #region DataBaseDateTime
    public static readonly DateTime BaseDateTime = new DateTime(2000, 1, 1);
    #endregion DataBaseDateTime

    #region PublicMethods
    public GameObject GetBuyForCoinsButtonInTheFirstElement()
    {
        return improvements[0].GetButtonGameObject;
    }
    #endregion PublicMethods
    protected override void Init ()
    {
        scrollPanel = parentForUpgradeShopElems.GetComponent<RectTransform>();

        // When the ChanceToGetHigherCatLevel element is opened, the scroll content is moved to its
        // anchored origin; otherwise its position is left as it is.
        if (PlayerData.PlayerProgressData.IsUpgradeShopElemOpened(TypeImprovement.ChanceToGetHigherCatLevel))
        {
            scrollPanel.anchoredPosition = new Vector2(0, 0);
        }
        List<TypeImprovement> listImprovementsToShow = GameController.Instance.GetListImprovementsToShow();
        for (int i = 0; i < improvements.Length; i++)
        {
            if (listImprovementsToShow.Contains(improvements[i].GetUpgradeType()))
            {
                improvements[i].SetAttentionState(true);
            }
            // Every element, hidden ones included, gets both handlers. RefreshAllElements is added
            // before the per-index handlers below, so a successful buy refreshes all elements
            // before the shop closes.
            improvements[i].BuyFailedEvent += OnBuyFailedEvent;

            improvements[i].BuySuccessEvent += RefreshAllElements;

            improvements[i].Refresh(); 

            // Refresh runs before hiding, so locked elements are still refreshed while inactive.
            if(!PlayerData.PlayerProgressData.IsUpgradeShopElemOpened(improvements[i].GetUpgradeType()))
            {
                improvements[i].gameObject.SetActive(false);
            }
        }

        // Each of the five local handlers below follows one pattern. It closes the shop, opens the
        // congratulation popup for that index and clears that element's attention mark. It then
        // drops the element's type from the list captured by Init and reopens the shop on either
        // answer of the popup.
        improvements[0].BuySuccessEvent += OpenTimeUpgradeBoughtPopup;

        void OpenTimeUpgradeBoughtPopup()
        {
            Close();

            Action onPopupCongratulationClosed = delegate
            {
                GuiController.Instance.OpenUpgradePopup();
            };
            BasePopup popupCongratulation = GuiController.Instance.OpenTimeUpgradeBoughtPopup();
            improvements[0].SetAttentionState(false);
            if (listImprovementsToShow.Contains(improvements[0].GetUpgradeType()))
            {
                listImprovementsToShow.Remove(improvements[0].GetUpgradeType());
            }

            // The reopen delegate is attached only after the popup has been opened, so it runs on
            // the popup's Yes or No and not at once.
            popupCongratulation.NoEvent += onPopupCongratulationClosed;
            popupCongratulation.YesEvent += onPopupCongratulationClosed;
        }
        improvements[1].BuySuccessEvent += OpenKittyBankUpgradeBoughtPopup;

        void OpenKittyBankUpgradeBoughtPopup()
        {
            Close();

            Action onPopupCongratulationClosed = delegate
            {
                GuiController.Instance.OpenUpgradePopup();
            };
            BasePopup popupCongratulation = GuiController.Instance.OpenKittyBankUpgradeBoughtPopup();
            improvements[1].SetAttentionState(false);
            if (listImprovementsToShow.Contains(improvements[1].GetUpgradeType()))
            {
                listImprovementsToShow.Remove(improvements[1].GetUpgradeType());
            }

            popupCongratulation.NoEvent += onPopupCongratulationClosed;
            popupCongratulation.YesEvent += onPopupCongratulationClosed;
        }

        improvements[2].BuySuccessEvent += OpenKittyLevelUpgradeBoughtPopup;

        void OpenKittyLevelUpgradeBoughtPopup()
        {
            Close();

            Action onPopupCongratulationClosed = delegate
            {
                GuiController.Instance.OpenUpgradePopup();
            };
            BasePopup popupCongratulation = GuiController.Instance.OpenKittyLevelUpgradeBoughtPopup();
            improvements[2].SetAttentionState(false);
            if (listImprovementsToShow.Contains(improvements[2].GetUpgradeType()))
            {
                listImprovementsToShow.Remove(improvements[2].GetUpgradeType());
            }

            popupCongratulation.NoEvent += onPopupCongratulationClosed;
            popupCongratulation.YesEvent += onPopupCongratulationClosed;
        }
        improvements[3].BuySuccessEvent += OpenUseMagnetTimeUpgradeBoughtPopup;

        void OpenUseMagnetTimeUpgradeBoughtPopup()
        {
            Close();

            Action onPopupCongratulationClosed = delegate
            {
                GuiController.Instance.OpenUpgradePopup();
            };
            BasePopup popupCongratulation = GuiController.Instance.OpenUseMagnetTimeUpgradeBoughtPopup();
            improvements[3].SetAttentionState(false);
            if (listImprovementsToShow.Contains(improvements[3].GetUpgradeType()))
            {
                listImprovementsToShow.Remove(improvements[3].GetUpgradeType());
            }

            popupCongratulation.NoEvent += onPopupCongratulationClosed;
            popupCongratulation.YesEvent += onPopupCongratulationClosed;
        }
        improvements[4].BuySuccessEvent += OpenKittyLaboratoryLevelUpgradeBoughtPopup;

        void OpenKittyLaboratoryLevelUpgradeBoughtPopup()
        {
            Close();

            Action onPopupCongratulationClosed = delegate
            {
                GuiController.Instance.OpenUpgradePopup();
            };
            BasePopup popupCongratulation = GuiController.Instance.OpenKittyLaboratoryLevelUpgradeBoughtPopup();
            improvements[4].SetAttentionState(false);
            if (listImprovementsToShow.Contains(improvements[4].GetUpgradeType()))
            {
                listImprovementsToShow.Remove(improvements[4].GetUpgradeType());
            }

            popupCongratulation.NoEvent += onPopupCongratulationClosed;
            popupCongratulation.YesEvent += onPopupCongratulationClosed;
        }

    }
    /// <summary>
    /// Marks every upgrade as seen by clearing each element's attention mark and removing each
    /// element's type from the list fetched from GameController, whether or not that element is
    /// shown.
    /// </summary>
    public void Check()
    {
        List<TypeImprovement> listImprovementsToShow = GameController.Instance.GetListImprovementsToShow();
        for (int i = 0; i < improvements.Length; i++)
        {
           
            improvements[i].SetAttentionState(false);
            if (listImprovementsToShow.Contains(improvements[i].GetUpgradeType()))
            {
                listImprovementsToShow.Remove(improvements[i].GetUpgradeType());
            }
        }
    }
    private void RefreshAllElements()
    {
        for (int i = 0; i < improvements.Length; i++)
        {
            improvements[i].Refresh();
        }
    }
    /// <summary>
    /// A Diamond price leads to the diamonds popup; any other TypeMoney value falls through to the
    /// coins popup.
    /// </summary>
    private void OnBuyFailedEvent(ImprovementLevelInfo value)
    {
        if (value.TypeMoney == TypeMoney.Diamond)
        {
            OpenNoDiamondsPopup();
        }
        else
        {
            OpenNoCoinsPopup();
        }
    }
    /// <summary>
    /// The shop is closed before the shortage popup opens, and either answer of that popup reopens
    /// the shop through GuiController.
    /// </summary>
    private void OpenNoCoinsPopup()
    {
        Close();

        BasePopup popupNoCoins = GuiController.Instance.OpenNoCoinsPopup();
        Action onNoCoinsClosed = delegate
        {
            GuiController.Instance.OpenUpgradePopup();
        };
        popupNoCoins.NoEvent += onNoCoinsClosed;
        popupNoCoins.YesEvent += onNoCoinsClosed;
    }
    /// <summary>
    /// Here only NoEvent is subscribed, so the shop reopens when this popup raises NoEvent.
    /// </summary>
    private void OpenNoDiamondsPopup()
    {
        Close();

        BasePopup popupNoDiamonds = GuiController.Instance.OpenNoDiamondsPopup();
        Action onNoDiamondsClosed = delegate
        {
            GuiController.Instance.OpenUpgradePopup();
        };
        popupNoDiamonds.NoEvent += onNoDiamondsClosed;
    }
}
