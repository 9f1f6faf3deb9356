/*
 * Reward popup offering a coin amount, or double that amount after a rewarded video. When no video
 * is loaded, Init puts the video button into a disabled loading state. AdsDebug then polls every
 * half second until a video is loaded and switches the button to its active look. Start also sets
 * each decorative object bobbing after its own random delay. SetCoins must run before Take or
 * TakeX2Coins, since both pay out the stored coins.
 */
using System.Collections;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class StartCollectPopup : FallAnimationPopup
{
    [Header("Settings of popup window")] [SerializeField]
    private GameObject loader;
    [SerializeField] private Button videoButton;
    [SerializeField] private Text coinText;
    [SerializeField] private Image videoButtonImage;
    [SerializeField] private Sprite videoButtonGreen;
    [SerializeField] private Sprite videoButtonGray;
    [SerializeField] private GameObject[] slidingObjects;
    [SerializeField] private Text offeredAmount;
    [SerializeField] private Text offeredAmountTitle;

    private double coins;

    private bool IsAdsLoaded => Dordevel.DordevelLocator.getPlugin().IsRewardedVideoLoaded;

    protected override void Init()
    {
        base.Init();
        videoButton.gameObject.SetActive(true);

        if (IsAdsLoaded)
            return;

        loader.SetActive(true);
        videoButtonImage.sprite = videoButtonGray;
        offeredAmount.gameObject.SetActive(false);
        offeredAmountTitle.gameObject.SetActive(false);
        videoButton.interactable = false;
    }

    private void LaunchSliding(GameObject target)
    {
        // Each object moves up 5 to 15 units over 1 to 2 seconds, then back, looping forever.
        float randomY = Random.Range(5f, 15f);
        float randomTime = Random.Range(1f, 2f);
        
        target.transform.DOLocalMoveY(target.transform.localPosition.y + randomY, randomTime).SetLoops(-1, LoopType.Yoyo);
    }

    private void Start()
    {
        for (int i = 0; i < slidingObjects.Length; i++)
        {
            float delay = Random.Range(0f, 1.5f);
            StartCoroutine(this.SlidingDelay(delay, slidingObjects[i]));
        }
        
        StartCoroutine(AdsDebug());
    }

    private IEnumerator SlidingDelay(float time, GameObject target)
    {
        yield return new WaitForSeconds(time);
        LaunchSliding(target);
    }

    public void SetCoins(double coins)
    {
        this.coins = coins;
        coinText.text = GameHelper.FormatPrice(this.coins);
        // The offered figure is twice the base amount, which matches what TakeX2Coins pays.
        offeredAmount.text = GameHelper.FormatPrice(this.coins * 2);
    }

    private IEnumerator AdsDebug()
    {
        // Also runs when the video was already loaded at Init, in which case it applies the active
        // state straight away.
        while (IsAdsLoaded == false)
            yield return new WaitForSeconds(0.5f);

        videoButton.gameObject.SetActive(IsAdsLoaded);
        offeredAmount.gameObject.SetActive(true);
        offeredAmountTitle.gameObject.SetActive(true);
        videoButtonImage.sprite = videoButtonGreen;
        loader.SetActive(false);
        videoButton.interactable = true;
    }

    public void Take()
    {
        PlayerData.PlayerResourcesData.AddMoney(coins, TypeMoney.Coin);
        Close();
    }

    public void TakeX2Coins()
    {
        // Adding the coins, the analytics event and closing all wait until the plugin invokes the
        // first callback.
        Dordevel.DordevelLocator.getPlugin().ShowRewardedVideoAd(() =>
        {
            PlayerData.PlayerResourcesData.AddMoney(coins * 2, TypeMoney.Coin);
            Analitics.AdsShowX2(coins * 2);
            Close();
        }, null);
    }
}
