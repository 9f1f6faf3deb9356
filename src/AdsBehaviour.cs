/*
 * Counts down a cooldown in FixedUpdate and raises a shared static flag once it reaches zero;
 * ResetTimer restarts the countdown and lowers the flag, so Init must run first to set the current
 * instance.
 */
using UnityEngine;

public class AdsBehaviour : MonoBehaviour
{
    private static AdsBehaviour current;
    public static bool CanShowInterstitial => canShowInterstitial;
    private static bool canShowInterstitial ;
    
    private float defaultTimer;
    private float nowTimer;

    public void Init(float timer)
    {
        current = this;
        this.defaultTimer = this.nowTimer = timer;
    }

    private void FixedUpdate()
    {
        if (nowTimer <= 0) return;
        nowTimer -= Time.deltaTime;
        if (nowTimer > 0) return;

        nowTimer = 0;
        canShowInterstitial = true;
    }

    public static void ResetTimer()
    {
        current.nowTimer = current.defaultTimer;
        canShowInterstitial = false;
    }
}
