/*
 * Controls the offer-purchase popup, its button and its timer. If a timer already exists, Init
 * shows the button while the timer runs and removes the offer when ads are off. With no timer and
 * ads on, it waits for the tutorial to end, then for a cat merge. After a merge it waits until no
 * popup is open; after a short delay it creates a paused timer and opens the offer. If a popup is
 * open at any check, it retries when the popup count changes. The Root flag hides the button
 * outright.
 */
using DG.Tweening;
using UnityEngine;

public class OfferPurchasesController : MonoBehaviour
{
    private const int RequiredCountOfSpentDiamond = 0;

    [SerializeField] private SoundName firstOpenOfferPurchaseSound;

    public void Init()
    {
        if (!PlayerData.Root)
        {
            // Unsubscribing first means that when the tutorial-finished event reruns Init, that
            // subscription is dropped, so Init can't run from it again.
            TutorialController.TutorialScenarioFinishedEvent -= Init;

            var timer = TimeController.Instance.GetTimer(TypeTimer.OfferPurchase1000DiamondTimer);

            if (timer != null)
            {
                GuiController.Instance.MainGameWindow.SetActiveOfferPurchaseButton(!timer.IsDone);

                // With ads off, an existing timer is destroyed and the button hidden, even if the
                // timer was still running.
                if (!PlayerData.IsAdsActive)
                {
                    StopOfferPurchase();
                }
            }
            else if(timer == null && PlayerData.IsAdsActive)
            {
                if (TutorialController.Instance.IsTutorialPass())
                {
                    StartTrackingExtraConditions();
                }
                else
                {
                    // Init reruns when the tutorial scenario finishes.
                    TutorialController.TutorialScenarioFinishedEvent += Init;
                }
            }
        }
        else
        {
            GuiController.Instance.MainGameWindow.SetActiveOfferPurchaseButton(false);
        }
    }

    private void StartTrackingExtraConditions()
    {
        CatController.CatsMergedEvent += ChangedCountMergedCats;
    }

    private void ChangedCountMergedCats(int count)
    {
        // Events that report no merged cats are ignored.
        if (count < 1)
        {
            return;
        }
        
        CheckOpenedPopups();
    }

    private void ChangedCountPopupsHandler(int count)
    {
        // The handler is one-shot: it unsubscribes itself before rechecking.
        BasePopup.CountPopupsChangedEvent -= ChangedCountPopupsHandler;

        CheckOpenedPopups();
    }

    private void CheckOpenedPopups()
    {
        if (BasePopup.GetCountPopups == 0)
        {
            // All trigger subscriptions are dropped here, so later merges, new cats or magnet use
            // no longer reach this check.
            PlayerData.PlayerProgressData.OpenedNewCatEvent -= CheckOpenedPopups;
            GameController.Instance.MagnetUsageFinishedEvent -= CheckOpenedPopups;
            
            CatController.CatsMergedEvent -= ChangedCountMergedCats;

            if (PlayerData.IsAdsActive)
            {
                StartOfferPurchase();
            }
            else
            {
                StopOfferPurchase();
            }
        }
        else
        {
            // Remove-then-add keeps at most one subscription, however many merges arrive while a
            // popup is open.
            BasePopup.CountPopupsChangedEvent -= ChangedCountPopupsHandler;
            BasePopup.CountPopupsChangedEvent += ChangedCountPopupsHandler;
        }
    }

    private void StartOfferPurchase()
    {
        // After 0.1 the popup count is checked again, so a popup opened during the delay defers
        // the offer until the count changes.
        DOVirtual.DelayedCall(0.1f, () =>
        {
            if (BasePopup.GetCountPopups == 0)
            {
                // 48 * 3600 = 172800 is passed as the timer length. The timer is paused at the
                // current time as soon as it is created.
                TimerObject timer = TimeController.Instance.CreateTimer<TimerObject>(TypeTimer.OfferPurchase1000DiamondTimer, 48.0 * 3600.0);
            
                timer.SetPause(true, TimeController.Instance.GetCurrentTime());
            
                GuiController.Instance.OpenOfferPurchase();
                SoundController.Play2D(firstOpenOfferPurchaseSound);
            }
            else
            {
                BasePopup.CountPopupsChangedEvent += ChangedCountPopupsHandler;
            }
        });
    }

    /// <summary>
    /// This is static, so other code can end the offer. It always hides the button and saves, and
    /// destroys the timer only if one exists.
    /// </summary>
    public static void StopOfferPurchase()
    {
        GuiController.Instance.MainGameWindow.SetActiveOfferPurchaseButton(false);
        
        TimerObject timer = TimeController.Instance.GetTimer(TypeTimer.OfferPurchase1000DiamondTimer);

        if (timer != null)
        {
            TimeController.Instance.DestroyTimer(timer);
        }
        
        PlayerData.Save();
    }
}
