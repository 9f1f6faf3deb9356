/*
 * The double coins button comes on screen, and the pointer shows it and then the popup's ad button;
 * the step ends when the double coins popup closes.
 */
using DG.Tweening;
using UnityEngine;

public class X2EnableScenario : BaseTutorialScenario
{
    [SerializeField]
    private DoubleCoinsInfoTimer doubleCoinsInfoTimer;

    private bool wasPopupOpened;

    public override TypeTutorialScenario GetTypeTutorialScenario => TypeTutorialScenario.X2Enable;

    protected override bool CanStart()
    {
        // The button opens the popup only while no double coins timer runs.
        return !IsAnyPopupShowing && TimeController.Instance.GetTimer(TypeTimer.DoubleCoinsTimer) == null;
    }

    protected override void StartScenario()
    {
        // GameController.Start keeps the button off screen, at the mirrored x, until this step.
        RectTransform rectTransform = doubleCoinsInfoTimer.GetComponent<RectTransform>();
        rectTransform.DOAnchorPosX(-rectTransform.anchoredPosition.x, 0.3f);
    }

    protected override void UpdateScenario()
    {
        DoubleCoinsForAdsPopup popup = GuiController.Instance.GetActivePopup<DoubleCoinsForAdsPopup>();
        if (popup != null)
        {
            wasPopupOpened = true;
            PointAt(popup.GetUseAdsButton().transform);
        }
        else if (wasPopupOpened)
        {
            Finish();
        }
        else
        {
            PointAt(IsAnyPopupShowing ? null : doubleCoinsInfoTimer.transform);
        }
    }
}
