/*
 * Boots the scene and ties app lifecycle events to saving and local notifications. Awake calls
 * each serialized controller's and pool's Init once, in a fixed order. Losing focus or pausing
 * saves player data. Pausing also schedules one reminder notification with id 0, whose delay grows
 * with the auto-collect upgrade level. Regaining focus or resuming cancels pending notifications,
 * and resuming also resyncs time and lets the game controller continue. Both handlers do nothing
 * while the tutorial is active.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.Purchasing;
using Dordevel;

public class MainGameController : MonoBehaviour
{
    [SerializeField] private Texture2D notificationIcoTexture2D;

    [SerializeField] private GuiController guiController;
    [SerializeField] private GameController gameController;
    [SerializeField] private TestOnMobileController testOnMobileController;
    [SerializeField] private MoneyObjectsPool moneyObjectsPool;
    [SerializeField] private MergeCloudObjectsPool mergeCloudObjectPool;
    [SerializeField] private SparkObjectPool sparkObjectPool;
    [SerializeField] private SmallRocketObjectsPool smallRocketObjectsPool;
    [SerializeField] private TutorialController tutorialController;
    [SerializeField] private OfferPurchasesController offerPurchasesController;
    
    private void Awake()
    {
        // Only single touches are handled; this setting is global for the whole app.
        Input.multiTouchEnabled = false;

        // The pools store their static instance in Init, so their static getters only work after
        // this point.
        moneyObjectsPool.Init();
        mergeCloudObjectPool.Init();

        guiController.Init();
        gameController.Init();
        testOnMobileController.Init();

        sparkObjectPool.Init();

        smallRocketObjectsPool.Init();
        
        tutorialController.Init();
        
        offerPurchasesController.Init();
    }

    public void OnApplicationFocus(bool focus)
    {
        // While the tutorial runs, a focus change causes no save and no cancel.
        if (TutorialController.Instance.IsTutorialActive())
        {
            return;
        }

        if (!focus)
        {
            PlayerData.Save();
        }
        else
        {
            // Any exception from the notification calls is swallowed, so focus handling carries
            // on.
            try
            {
                LocalNotification.CancelAllNotifications();
                LocalNotification.CancelNotification(0);
            }
            catch
            {
            }
        }
    }

    private void OnApplicationPause(bool pause)
    {
        if (TutorialController.Instance.IsTutorialActive())
        {
            return;
        }

        if (pause)
        {
            // The delay is (int)(level * 0.5 + 2) * 60. Level 0 gives 120; level 3 gives (int)3.5
            // = 3, so 180. The cast truncates before the multiply.
            int durationTimer = (int)(PlayerData.PlayerProgressData
                                          .GetImprovementData(TypeImprovement.AutoCollectCoins).Level *
                                      0.5f + 2f) *
                                60;

            try
            {
                // Cancelling id 0 before sending keeps a single pending reminder with that id,
                // even when pause fires repeatedly.
                LocalNotification.CancelNotification(0);
                LocalNotification.SendNotification(0, durationTimer,
                    Localizator.Translate("notification_title"),
                    Localizator.Translate("notification_text"),
                    LocalNotification.AndroidSmallIcon.Cat,
                    notificationIcoTexture2D, true);
            }
            catch
            {
            }

            PlayerData.Save();
        }
        else
        {
            // On resume the order is: resync time, continue the game, then drop the reminder set
            // on pause.
            SynchronizedTime.SynchTimeRightNow();

            gameController.GameContinue();

            try
            {
                LocalNotification.CancelAllNotifications();
                LocalNotification.CancelNotification(0);
            }
            catch
            {
            }
        }
    }
}
