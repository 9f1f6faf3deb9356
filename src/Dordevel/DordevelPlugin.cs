/*
 * A single persistent MonoBehaviour sets up and fronts four ad wrappers (interstitial, banner,
 * rewarded, native), optional Amplitude analytics and event sending. Awake reads the
 * personalized-ads preference and runs PreInit. PreInit keeps the first instance alive across
 * scene loads and adds the DordevelAds component. If InitAtAwake is set, it goes on to Init, which
 * builds and loads the wrappers once. Show calls check that a wrapper exists and is loaded before
 * acting. Update drives the rewarded and native wrappers each frame.
 */
using System;
using Dordevel.IDChecker;
using UnityEngine;
using UnityEngine.UI;

namespace Dordevel
{
    public class DordevelPlugin : MonoBehaviour, IDordevel
    {
        [SerializeField]
        private bool InitAtAwake = true;
        [Tooltip("Amplitude инитится по id, зашитому в приложение (не выкачивается с сервера по старту)")]
        [SerializeField]
        private bool InitAmplitude = true;
        [SerializeField]
        private bool ShowBannerAtLoad = true;
        [SerializeField]
        private float InterstitialMinimalDelay = 5f;
        /// <summary>
        /// Passed unchanged to the native wrapper's constructor in InitAfterQueueLoaded.
        /// </summary>
        [SerializeField]
        private int NativeMinimalShowRate = 20;
        [HideInInspector]
        [SerializeField]
        private bool ShowDordevelAdsWithoutDelay;

        private DordevelInterstitialWrapper _interstitial;
        private DordevelBannerWrapper _banner;
        private DordevelRewardedWrapper _rewarded;
        private DordevelNativeWrapper _native;
        private DordevelAds _dordevelAds;

        private readonly AnalyticsLoader _analytics = new AnalyticsLoader();

        public bool IsInterstitialLoaded
        {
            get
            {
                return _interstitial != null && _interstitial.IsLoaded;
            }
        }

        public bool IsRewardedVideoLoaded
        {
            get
            {
                return _rewarded != null && _rewarded.IsLoaded;
            }
        }

        public bool IsRewardedVideoShowing
        {
            get { return _rewarded != null && _rewarded.IsShowing; }
        }

        public bool IsPersonalizedAdsEnabled
        {
            // Holds the PlayerPrefs value read in Awake; nothing in this class writes it back.
            get { return isPersonalizedEnabled; }
        }

        private bool _inited;
        private bool _preInited;

        private static DordevelPlugin _instance;

        /// <summary>
        /// Time.time in seconds of the last real interstitial show; it stays 0 until then.
        /// </summary>
        private float _lastTimeInterstitialShown;
        private bool isPersonalizedEnabled = true;

        public GameObject GetGameObject()
        {
            return gameObject;
        }

        private void Awake()
        {
            // A missing key reads as 0, so ads default to non-personalized even though the field
            // starts true.
            isPersonalizedEnabled = PlayerPrefs.GetInt("CanShowPersonalizedAds", 0) > 0;
            name = "UnityDordevelSDKPlugin";
            PreInit();
        }

        /// <summary>
        /// Wrappers are null until InitAfterQueueLoaded runs, so ticking is skipped before Init.
        /// </summary>
        private void Update()
        {
            if (_rewarded != null)
            {
                _rewarded.OnUpdate();
            }
            if (_native != null)
            {
                _native.OnUpdate();
            }
        }

        /// <summary>
        /// A duplicate instance is destroyed and returns before touching _preInited. The _preInited
        /// guard stops a second DordevelAds component being added when Init calls back into
        /// PreInit.
        /// </summary>
        private void PreInit()
        {
            if (_instance == null)
            {
                _instance = this;
            }
            else if (_instance != this)
            {
                Destroy(gameObject);
                return;
            }

            if (_preInited)
            {
                return;
            }
            _preInited = true;

            DontDestroyOnLoad(gameObject);
            _dordevelAds = gameObject.AddComponent<DordevelAds>();

            if (InitAtAwake)
            {
                Init();
            }
        }

        /// <summary>
        /// Safe to call more than once: the wrappers are built only on the first call. The
        /// Amplitude token is looked up each time, and Amplitude is initialised only when the token
        /// is non-empty.
        /// </summary>
        public void Init()
        {
            if (_inited)
            {
                return;
            }
            PreInit();

            InitAfterQueueLoaded();

            if (InitAmplitude && !string.IsNullOrEmpty(DordevelIDChecker.GetTokenByType(TokenType.Amplitude)))
            {
                _analytics.InitAmplitude(DordevelIDChecker.GetTokenByType(TokenType.Amplitude));
            }
        }

        private void InitAfterQueueLoaded()
        {
            if (_inited)
            {
                return;
            }

            _interstitial = new DordevelInterstitialWrapper();
            _interstitial.Load();
            _banner = new DordevelBannerWrapper();
            _banner.Load(ShowBannerAtLoad);
            _rewarded = new DordevelRewardedWrapper();
            _rewarded.Load();
            _native = new DordevelNativeWrapper(NativeMinimalShowRate);
            // Set only after all four wrappers exist, so the show methods never see a half-built
            // set.
            _inited = true;
        }

        /// <summary>
        /// Only the interstitial and banner are dropped; rewarded and native keep working. Because
        /// _inited stays true, Init will not rebuild them.
        /// </summary>
        public void DisableAds()
        {
            _interstitial = null;

            if (_banner != null)
            {
                _banner.Hide(true);
            }
            _banner = null;
        }

        public void ShowBanner()
        {
            if (_inited && _banner != null)
            {
                _banner.Show();
            }
        }

        public void HideBanner()
        {
            if (_banner != null)
            {
                _banner.Hide(true);
            }
        }

        private bool CheckInterstitialDelay()
        {
            // Example with a delay of 5: last shown at 10s, a call at 14s gives 10 < 9, which is
            // false, so it is blocked. At 15.1s, 10 < 10.1 lets it through. A stored time under
            // 0.5 counts as never shown.
            if (_lastTimeInterstitialShown < 0.5f || _lastTimeInterstitialShown < Time.time - InterstitialMinimalDelay)
            {
                return true;
            }

            return false;
        }

        private void SetInterstitialShownTime()
        {
            _lastTimeInterstitialShown = Time.time;
        }

        public void ShowInterstitial()
        {
            if (!CheckInterstitialDelay())
            {
                return;
            }

            if (_interstitial != null && _interstitial.IsLoaded)
            {
                _interstitial.Show();
                // The cooldown starts only when a show actually happens, so a failed attempt does
                // not block the next one.
                SetInterstitialShownTime();
            }
        }

        /// <summary>
        /// If no rewarded ad is loaded, neither callback is invoked.
        /// </summary>
        public void ShowRewardedVideoAd(Action onComplete, Action onClose)
        {
            if (_rewarded != null && _rewarded.IsLoaded)
            {
                _rewarded.Show(onComplete, onClose);
            }
        }

        /// <summary>
        /// Returns null when the native wrapper has not been created. Otherwise it passes back
        /// whatever action the wrapper's Show gives.
        /// </summary>
        public Action ShowNativeOn(Image icon, Text label)
        {
            Action returnAct = null;
            if (_native != null)
            {
                returnAct = _native.Show(icon, label);
            }

            return returnAct;
        }

        /// <summary>
        /// Each overload forwards its arguments to the DordevelAds component added in PreInit.
        /// </summary>
        public void SendEvent(string p1)
        {
            _dordevelAds.SendEvent(p1);
        }

        public void SendEvent(string p1, string p2)
        {
            _dordevelAds.SendEvent(p1, p2);
        }

        public void SendEvent(string p1, string p2, string p3)
        {
            _dordevelAds.SendEvent(p1, p2, p3);
        }

        public void SendEvent(string p1, string p2, string p3, string p4)
        {
            _dordevelAds.SendEvent(p1, p2, p3, p4);
        }

        public void SendEvent(string p1, string p2, string p3, string p4, string p5)
        {
            _dordevelAds.SendEvent(p1, p2, p3, p4, p5);
        }
    }
}
