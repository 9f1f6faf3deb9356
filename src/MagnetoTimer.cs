/*
 * Shows the time left on a magnet offer as m:ss and checks once a second; timeMagneto holds the
 * expiry in seconds since UpgradeShopPopup.BaseDateTime.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class MagnetoTimer : MonoBehaviour
{
    public Text timerText;
    public CatShopPopup CatShop;

    private void OnEnable()
    {
        InvokeRepeating("CheckTime", 0, 1f);
    }

    void Tick()
    {
        // With 125 seconds left, the text reads 2:05.
        int timeLeft = (int) (BaseProfile.instance.timeMagneto - (long) (DateTime.Now - UpgradeShopPopup.BaseDateTime).TotalSeconds);

        if (timeLeft > 0)
            timerText.text = string.Format("{0}:{1:00}", timeLeft / 60, timeLeft % 60);
        else
            timerText.text = string.Empty;
    }
    
    /// <summary>
    /// When the time has run out and OfferBuy is set, clears both, saves, stops the repeat, resets
    /// the cat shop to level 100 and hides this timer; otherwise it updates the text.
    /// </summary>
    void CheckTime()
    {
        if ((long)(DateTime.Now - UpgradeShopPopup.BaseDateTime).TotalSeconds >= BaseProfile.instance.timeMagneto && BaseProfile.instance.OfferBuy != 0)
        {
            BaseProfile.instance.timeMagneto = 0;
            CancelInvoke();
            BaseProfile.instance.OfferBuy = 0;
            BaseProfile.instance.forceSave();
            CatShop._catLevel = 100;
            CatShop.FillTextFields(100);
            gameObject.SetActive(false);
        }
        else
            Tick();
    }
}
