/*
 * Shows either the double-coins countdown or an ad icon, refreshing on every TimeController update
 * event; it subscribes in Awake and unsubscribes in OnDestroy. Each Refresh first turns the
 * countdown widgets on and then switches back to the ad icon when no timer exists. A finished
 * timer is destroyed, and coins per second are recalculated when the game controller exists.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class DoubleCoinsInfoTimer : MonoBehaviour
{
    [SerializeField] private GameObject timeBack;
    [SerializeField] private Text timeText;
    [SerializeField] private GameObject adsIcon;
    [SerializeField] private GameObject glowRing;

    private ITimeController timeController;
    private TimerObject timer;
    private TimeSpan timeLeft;
    
    private void Awake()
    {
        TimeController.Instance.OnUpdateEvent += Refresh;
        Refresh();
    }

    private void OnDestroy()
    {
        TimeController.Instance.OnUpdateEvent -= Refresh;
    }

    private void Refresh()
    {
        // The activeSelf checks avoid redundant SetActive calls on every update.
        if ( adsIcon.activeSelf )
            adsIcon.SetActive( false );
            
        if ( !timeBack.activeSelf )
            timeBack.SetActive( true );
        
        if ( !glowRing.activeSelf )
            glowRing.SetActive( true );
        
        if ( !timeText.gameObject.activeSelf )
            timeText.gameObject.SetActive( true );
        
        timeController = TimeController.Instance;
        
        timer = timeController.GetTimer( TypeTimer.DoubleCoinsTimer );

        if ( timer == null )
        {
            if ( !adsIcon.activeSelf )
                adsIcon.SetActive( true );
            
            if ( timeBack.activeSelf )
                timeBack.SetActive( false );
            
            if ( glowRing.activeSelf )
                glowRing.SetActive( false );
            
            if ( timeText.gameObject.activeSelf )
                timeText.gameObject.SetActive( false );
            
            return;
        }

        if ( timer.IsDone )
        {
            // After the timer is destroyed, the next Refresh finds no timer and takes the ad-icon
            // branch.
            timeController.DestroyTimer(timer);
            // Before the GameController is up (this Awake), it counts the coins without the timer itself.
            if (GameController.Instance != null)
                GameController.Instance.ReCalculateCPS();
            
            this.adsIcon.SetActive(true);
            this.timeBack.SetActive( false );
            this.glowRing.SetActive( false );
            this.timeText.gameObject.SetActive(false);
            
            return;
        }

        this.timeLeft = timeController.GetTimeLeft(timer, timeController.GetCurrentTime());
        
        // Only the Hours, Minutes and Seconds parts of the TimeSpan are passed; e.g. 1 h 5 min 3 s
        // passes 1, 5, 3.
        this.timeText.text = GameHelper.GetTimeStringLikeTimer(this.timeLeft.Hours, this.timeLeft.Minutes, this.timeLeft.Seconds);
    }
}
