/*
 * Adapts a DordevelAds component found in the scene to the interstitial and native ad interfaces.
 * Each format stays off until its own init call has run. Both formats share one DordevelAds
 * object, which CacheAdObject looks up and initializes the first time either format loads. Native
 * ads run in a cycle: LoadNative asks the ad object for a button, OnNativeLoaded draws an embedded
 * icon onto that button's texture and stores the button, and ShowNative hands its sprite, text and
 * click action to the caller, drops it and starts the next load.
 */
namespace Dordevel {
    using System;
    using UnityEngine;
    using UnityEngine.UI;

    public class DordevelNetwork : NetworkSingleton, INetworkInterstitial, INetworkNative
    {
        static DordevelNetwork instance;

        /// <summary>
        /// Set only by OnInitInterstitial; while it is false the interstitial load, ready and show
        /// members do nothing or return false.
        /// </summary>
        bool isInterstitialEnabled;
        /// <summary>
        /// Set only by OnInitNative; while it is false LoadNative returns at once and IsSupported
        /// reports false.
        /// </summary>
        bool isNativeEnabled;

        /// <summary>
        /// Attached to the ad object's OnAdClosed event each time an interstitial load begins.
        /// </summary>
        Action onInterstitialAdClosed;

        /// <summary>
        /// Holds the loaded native button from OnNativeLoaded until ShowNative uses it; null means
        /// there is nothing to show.
        /// </summary>
        DordevelButton button;

        /// <summary>
        /// Used by both the interstitial and the native paths; it stays null until CacheAdObject
        /// runs from one of the load methods.
        /// </summary>
        DordevelAds dordevelInterstitial;

        /// <summary>
        /// Embedded base64 images; OnNativeLoaded picks one of the three by a size threshold and
        /// draws it onto the native button's texture.
        /// </summary>
        const string IconWH480 = "iVBORw0KGgoAAAANSUhEUgAAACMAAAASCAYAAADR/2dRAAAABGdBTUEAALGPC/xhBQAAACBjSFJNAAB6JgAAgIQAAPoAAACA6AAAdTAAAOpgAAA6mAAAF3CculE8AAAABmJLR0QAAAAAAAD5Q7t/AAAACXBIWXMAAAsSAAALEgHS3X78AAAEu0lEQVRIx42Wy3NUVRDGf+ec+5rJzOQJMSEYwlNACVqIPMqSKnaoC93LwpWWe/4OF7qwyh3lRhZmYemCKhApxVJLRCUooiIQEiHkMTPJzH2ddnEmQ0II0Lu593TPd7/++uujJk+dmABKPDIEUDx5aFDK5Yl90qS6BzzlsteAITkIKKVB6RawR4TS2LgOeQxeiPY7Hp/jouQBiw9nRiM2wyZ1FCAmRAeFx9fNE/zeEXRUwTbmyWtTrY94bCx6azKSx6ANnfuPYwpdLF49Szx1GR2W18oAZbBJja5njxFteIbmrcvMfv0Ryi88UZfXAKOwcZ3Cpv2Uth9yPAUh8eRlxOYobVadR2lQBrRGcDoRyZeBUMsYeriWHg5GBGV8CiMH2o+CdZvx+zaT3PsbE1VAWv1SGkmb2Hi2VS5dydbSmayJjWsgGcqLUGEZpQzL+74ajNLYpIrfO0I0uBNpfYHSmsKm/SR3r+L0ngNg4yqm0E00tAeA5sQlJGmuZDmpoaMuCoO70H5AVpsjnb8Fkq/Q02owIkiWUBjehzKG+M51suodOrbup/D0XhaunMbGVVRQwjbn8Hs303XwOH5lHQDJzO1lMAw2qRP076Tr4Fv4nf3td40bvzD33UnHlPYBeXCkFZIuoDt6KYzsc0nXv6d++UtELKZYIRwaRdImkjUwQZmuA/eB2Cwn6Bkk6Bl05WwCSlN+/g38zn7iqd+ZvfAx6fwd0pmbSJ6gtNdu1QNgBJs2iIZewEQlJE2Ip66Qzt0kmb4FQHHLIZRfxC7OEgzswu90QKoXP+fOZyeYPv0+aXX6voC1j9810Pot5LVpZr85Se3SmNOMuj8MK9okNkf5JYojL7V10vPKO4i1eMWKE3LPIP76bTSuncerONqzhTlqv46BFdJ7NwjWbcXf+xrKBJAnLF67QHn3UaKBnUQDO8kXZmlMjFP7eQzJ4xY7y5lRGkkXCPu3Ea4fds+Mh9/ZT9A9gA472kc7Rg6AVojNXJGgQLB+B5I10eX1+H0j7bYrL6L206fcO/MhtfGzJDMTmI5uStsPE23YhcS11upYzowIkmUUhp1WJI2pjZ/BxosoL8DGdYrbDhH2DRMNPYffs4nGvz9QGX0V7Yf0HHmXeOI3vJ6NBN0b2oMteUI4uJtww24Wrpwjnhyn7+h7DqoXOYuQ5W1SCtusEvRvp7jFtah5+w/mf/zEeYL2sIvTSNYgfPltlO9T2fM6M199QPXSF1RGj2GiEsUtzpfyRhVTqKCND9qjPPom4bqNlHYcaYs1nb9Lc3IcFRSdMcoSGBGU0uhiL81bV7BZwuKf5zCFbmf/YjFRheS/q9SvfospdCIWTLmf+qUxsrkJouEXQWka/1wANMUth0mmr6FNQO3iKdKhUbzyAIIlnbnBwl/nIV5ABR1tN1aTp07UgJJzyQRJ64BqbdyiMyaUG3ubIUndcaoNOuwEm7ot3XZStxKwKRgf7Rexcc0Nh2rZhwjKC9HLgNC6QhTb7GgNQbnVOd06uLRcBKUNKigjS38sOSiDjjoRydyu1MbpTwJXA4UOKyA50lohWms3Oyv3U9EDpoBSq9KSsNcOrVErLlvSAm/uP1IKpbwV71fXXnUXqf8PbxnxP0Lpk9kAAAAASUVORK5CYII=";
        const string IconWH720 = "iVBORw0KGgoAAAANSUhEUgAAADIAAAAZCAYAAABzVH1EAAAABGdBTUEAALGPC/xhBQAAACBjSFJNAAB6JgAAgIQAAPoAAACA6AAAdTAAAOpgAAA6mAAAF3CculE8AAAACXBIWXMAAAsTAAALEwEAmpwYAAABWWlUWHRYTUw6Y29tLmFkb2JlLnhtcAAAAAAAPHg6eG1wbWV0YSB4bWxuczp4PSJhZG9iZTpuczptZXRhLyIgeDp4bXB0az0iWE1QIENvcmUgNS40LjAiPgogICA8cmRmOlJERiB4bWxuczpyZGY9Imh0dHA6Ly93d3cudzMub3JnLzE5OTkvMDIvMjItcmRmLXN5bnRheC1ucyMiPgogICAgICA8cmRmOkRlc2NyaXB0aW9uIHJkZjphYm91dD0iIgogICAgICAgICAgICB4bWxuczp0aWZmPSJodHRwOi8vbnMuYWRvYmUuY29tL3RpZmYvMS4wLyI+CiAgICAgICAgIDx0aWZmOk9yaWVudGF0aW9uPjE8L3RpZmY6T3JpZW50YXRpb24+CiAgICAgIDwvcmRmOkRlc2NyaXB0aW9uPgogICA8L3JkZjpSREY+CjwveDp4bXBtZXRhPgpMwidZAAAHTUlEQVRYCd1X2W4URxQ93Z7p7lm8G+/GgNcYMAGTsDwkUoiIgiLlBREpz/mG/ET+IG+R8oaUSIlEHkJCpCCkiAizQ8Ayiy2wjW1sz9gzPT3TnXOrejZ7WEweoqSkme6urrp1z73nnqo2np79MsD/oEX+PQwGYJjh8oxl4P8jV7YHxJDF6/SCgSxeeMPFDU51AT+n5xsRGBHnDW3padsAwsXzOQS555xJQHUOTKuB92/AzCCPung7DLteeRHkM/A3FrVHb/j/mkAIgtGrq++E1fEBfQ9QWF9Gbv4a2RHd3tJmBH56DvWHPkdi4JCa6z57hJWLXzNQXki37QfnNYAw+irqAZKjHyK+Ry9e2FjF0i8z8LMrXFzMbGdxji3Vh9wWa2V7Makc/WoLrAvhc6ShD3b3sJ7LjNTF6uH0HyHN01VOVRp/8X0xOOEIfztBqG311UCkqP08nT7MskgqK4H0MaJ21zBMh3Xy0qIXgeAyJkWCQmGIWIhoVLZNjxyg56ixep7O4JaBJSuvoBYn0kkz1gKnZ6w0qUgFq6WbWZpAZvoCAbXUAKTnB7l1msmo+UYkzlrIlmxtuVEMoJpRAIKCjJNsGWRvnAJjE4+o5lZALwdCo0KdxMD7iCSb1ZpeapGBjSISb1RXmwDd2csqazpqIU2YBaGkGY0jNnQCdscgNSKgOj1H+tY5vssre1V/AoIA6hIdsHsPwmrtZyaZTd+HO3cXubmb8F1SuUZ7ORBuUiYl0undG0YCcJ9OscBX0TD+kTLndA5io3kA3rNbMCzKaUg7cSjS2IeGidOwd+zk2HIUo809fCw/K0MC3FtHtH0vmt45jUh9K8eUme/0jiC/egwrl88ivzzNDNl6rRBUeWTYUbqQn34uRbndj2hzl+qWfSS3MMUMXOM7TRXTisHpO8DIMSayO4uDrCnTSqL+7U8JglGtACGGrNYeCC2Dyt3c97ivNCK57ySFZYcCkV9fQXb+IeRqEFRucQaF1RkywaoCITZfnBHWhqC2u/eSHnrX9Vbm4T65Qkc9uPPTiPXtFRvM2Bg27rejwE1NuOy7S4j3n4Jkq9jyqSW4Cw9JKQ/Rpk7Y7buE+eFrrYxmspfAd+k+ZjZ96zxSf34FZ88ZRNsGkJ2+qCtGgrZJ7msDUWlOI9IyBKckuT6yc/doQAovhuyTuyUgkUQTszKB9ds/qoI0STGrTTKhm7e2iJVL3yj6sQhgxjvQeOwLxHpGikN4lUwyoypLdSpbybETZMQI6+MOck9uso/BVSAqpoW3tYEIz2FSqcZLkisLJYePIzF0TKe1yHFVEwacnQeYlV/pBx1lgRsOVSZsuYVpeEv3YCa6Va0V1heQfTwJp70fhsp2QLrYrL1lZGbvMJvjapwIjPxifW/Rro/M4xtIX/+BtF4PAYmfutWoETmOeIxaKw3s06NCZ6Ue6uw4wSXUtWhErtGGVirNYQSu7PTcLyTCYVPOSqRpV6hF7rGGRE7DOIp9yqrIcurq90jfvQRvdQGFzJqyIFkwIxYSeyaQGD0JcphrlO3LoK0ZkQGUTafngFYOGbVpknSVmryjIyLJsb5xuDN/KJHwXS4WNqdrCPHRU8g+IMe9NKzuw4gPHi3TpGTDgp9ZRmryW2a3i1ltIkUHEN99SNWVmIs2d1IduTH7PHkrVdNZ2QpEOWWxgMdLAORctXb9ZwaC6kGHdaHpAq0f/xh2W59y2eI1umMM2UcXWEO3Edu5n+MZTWay8eAnSI68pygiGTWZWQlAKUgEI3tWtG0ETe+eUcKwzv0mszbLOhkoAQkEQIEbpikCVKZWNRCRXPc5C/doSXLFw+zT+8hM/cRFCaIYPVLBzy5yHJWGcsoXyjm7c5gb1ySL8wo2Ho0qOogNtYnK3hA23yXPKaNGhDbpT0DnZN9pOvIZoo0dyvHEwITMVMEoznPpi08K6kCUv4cqakQowuMICzU+eJxR1JIrO3B29gaNsT7iO2igWR1HDLuJx/pdLNrL1PlVDZCrxQcOI9o6Qr7nkL72HVK3fkM+vVz0Q4nBxoOrSP/1u/iomoCRfUL2Iu/5HPJrz3Q/sy8ZFQHxVuawOnkOG1Pn6Vuj8rVklDdG1Tc7C1K+1KLtY3RYHxBlF88t3GE65VshXLnCgkTS6qS6JdponAVNZ3JzN8IPJdmtU5TxYYLbzfkma4D25m+qU4DVOUZHbVJ2CR7XCDypKx+Rpl3MTq+SeRolS1LIrzwmwBmCaKhYvXxbDUT6yVs/xwirz1A6blp6cg0Qygz7A3eNyZQDngBlMJg1g/PECXFejisCSNUEHTej9bz1+bVJhSML9NcmjzeSFUWzLOcQFDOhmqIgJZ1zVbB0b9V/dY3IKzpmOuRy0XEpSFnsRU3EgTQziuNlnBSkeCRNZTnG8kqEz2KPYOm0wc9dLsTncA25Sg83XHXaLdpU/cXNUg3Z8rcViAwRx0M/tsyo1fGq8UI5+W1uCvDmTj4Xx27Dh4pir2HwP9T1N3seyJ+O/Z55AAAAAElFTkSuQmCC";
        const string IconWH1024 = "iVBORw0KGgoAAAANSUhEUgAAADwAAAAeCAYAAABwmH1PAAAABGdBTUEAALGPC/xhBQAAACBjSFJNAAB6JgAAgIQAAPoAAACA6AAAdTAAAOpgAAA6mAAAF3CculE8AAAABmJLR0QAAAAAAAD5Q7t/AAAACXBIWXMAAAsSAAALEgHS3X78AAAJwklEQVRYw82ZW28bxxXHf2dmdpdXiZIoUVJkS7Kd+JKkcVMETRO0CNCHAr18nXymoulr+xQUTVIUBdLEgePEzsWOHUvRxbLuEsndnZk+zJISZcmxFD90AAoCd2fm/M/1fw5l6b137wEN/u+WAP55H7ppgFlAnU2gw+s5Cef9IbAeRH7igQNr2ABbwMjpsAqIOgDtPXj3E0ELeId3Fnx28LWKEGWeF+CtU55UALQZzmZADigQg9JxoYSzgi72eYt3rlCgQvAgz8/SpwTswTm8D+4m3uMLQb13yJmFErxLEe+Ixi9j6pOgDThLvr1Avv4geJGcIfLODlgK7aeoapNk+jVMrYnPMrLNh6TLt8DnIIZTW1kUeIvrblCafYPq3HXEGLy17H37L3Y3HoLLD4XR2UPnVBb2LsO7jNLkNaqXf40u1fDek2+cZ3t3mWxrAYQi5k4hlAi4Ig+IAhUsKVqHs55j3no2H5GgVZ+nqHiEZOoqptpATISKYsxwi6h1BZfu4fPu6eKtpxcpxLF5iOG+kt1zrU7PHBTBujnJ1DXM0MQAKBWXSMYvoCuNYCX/YxJK+IjgJfzvnQMdnXC5P1BC/2h15COHzj55PYNLSwBgHcokJOevo6uNI68ozMg08fg1Ogsf411+glv3ypjD2S7kXVzeRlSMT7dRcekEoQ/cwGMhy/A48Lb/vSgNKgJRhS2OB/7jgEXwNseLJ2rMkYydQ7QJmVpAioN1eYhk+hXSlVt4m4EyDCQYkZDhXQ4uR4lCyjW0biAqId8WvE1xNgVnAf2koV0W6jSgtAHVe0eFApJnIBKUrQ5b/TSAPeBSRBtK599AleqAx7a3sO09THUIlVQRpYgnL6FH5skefYW4PJSWnnG8x7sc77qY+jTl+bdIWlfARPi8S7p8m87Dm4VSMiAeNLZL8VbQlQbRxFWSyWuYoRZoHcrXxiLpyh2y9e9w3b0iAZ4JcB5erI2TTF5ClOCdJd9ep7N4m7g5Q2X2ZwBEtRFKUy9jN77HZ/uIqg5YB2dJWq9Se/X3RCNTKHMQs1G9QdycB2UGmJX0GFieouvTVF56h8r86+jy0ACguDlNZf412g9vsXv7fezuStDVkdp9ctIq6KOzKYgmGrtIVB8ttG3Jt5bpLtwke/QtPk8PLm5dQtcncC4Lsa9UAGszzOh5aq/8jnhsZgAsgEqqxBPzxKPTSHTwzBe1n7hK+dLbVC/9El0ZDuVwa4nO0i3y7dWCljrs3gY+3Q2KOpWFffHHO6TcIJ68CjouvKtNtvYV2cpNdMmQ724QNSYD4OEJouYFsvX7eDyCwmcddDxEZe4tkvHZAa3bThu7v4NoQzTUgCOKwGX4vIsenqU89zoqqYR9e1tsffJn9r/6C6W531F56U+4/TXa3/0H190tvORULu2LLChEo7PEY+cQpcA7ss1l0tW75HurpI+/p7t4B10eRiVlxEQkrRdJl77E7q6CaMBjRmaJWxf7YF3WpbN4m/SHz8l3H4HSxK0rVC++jS5XD6xTNE3KxOio1JdOlMYMz2CGXyTf2WLv9j+wuyvY9mN0efhEXn8CYMF7G7JpVKY0eQ1drvcFEBORzP4CM/ICEteQUvVQGVREY3MkrSvsbS9C3kVMGT3cQsWVnp+SPX7I3pd/J310F9Ean3fJHj8ADNVLbwbQEBSmNC5rk+9tEZdqIQQqdeqv/IHK/FtkO6vY7RXyzSbp2l1sewvpsbYjoE8AXDQJ1hI1Jomb86HOAShFPHYOMzwZ+C0gOkZFSUHwBVOuEU1cQB58jOtsoJI6Ki6DCdd5a8l3Vske38XbDF2fwne2sPvrZGvf4Wau9gGL0oiKcO1N2t/fQMVlTH0UEUGSCiqpYBqToQKkHfbvf8r+Nx/h2huIjkLp8u5pgAPR8EVRTyavEg2PD76hI/RJrAhAhHhkhrh5kfa9D/A6CYL33EAEiSpIVMV3VnHtLVy6gyiNrgwhJhmQR3SES3dpf/NP7O4a5fPX0cMtdKmOLtUKpWgwCdUXf4XPuux//X5BgAbruTlOWLwFl2Hq0yTTV/tkHiga9GOoY79pCEtXR0gmL9Nd/BSft3FpG2wGJIjWxM1ZShd/Q/ubD/Dt9VAJWq9Qmn39GCYngMa2N2jf+5B05Qt0rYWuNolGz5NMvkTUmES0QZmYaOwcklTx+5tPyPok4IILC0Iy/TJ6eKL/yHb26C59hevuF2ymsFjBfqLWi8SFN4iJiMcvEI29RHfpBunje+Q714nLtUIhw9Qvv0MyOoPdWQWTEDXniZuzg1YRipKToytNkukr6HKDdH2Rzvc36K5+jZgIUx9DdA+OL2qwDiEsJwEWFWihy1CVUZKpl9FxORzhIV27z85nf8W2d5GoHBp+UXibgutSvfpHzJV3UElwSTM0QTxxmWztDtnKl3R+uEQ0NhPaPlGYoSa6NlIoTILAR2qndxbnMiQuU736WyoX30RMTL61QvroW7y3RCPTIV4J3ZXdeYzL2uEApQ5x7icsLOAywFE693OSidmDi/OU7tId8s374T1fK/i0KmrlPp2Fzyi9cI04ORfuihMqF98ge/w13cUbtB/8Fz00ReV8aPCDjnWfE7u0g93fxNRGERP3nwtgGudJXrgeGBYQN2eJm7McXfn2I7rLd4LhjpmQDAIuNKHLo0Qjs/g8K/pRT7q+QLb+EIkbiCkhOuFwyndZm3xrkc4PX6CrIwGICCquEI3OkW0sYHdW2Lv1N/KNh5RmXiMaahVZ1JLvrtNZ+AKX7VGefZ2oMYX3LiR+neDSPfbv/RvXuoSptwIBKcqOdxbX2SVbf8j+g0/I1r5B0P2znwLYI2IARfeHL8k2l4ObuZxsewm79wgVlYtOaDAZiA5NQHfhJq6zj0SlPtvJtpcREyG+hN1ZoX33I7K1+0Sjc0hcxucpdns5sDOd4NIOpjaOczn55gKIwu6u0rn7IenS55ihGXRlBFQMOFzaxu2vkW8vY9sbYaCojmfNsvTeu+sMjGlDlHuXhXFpf05sQpw8bZrhfRjmuaw/3EMkjFpFczAXswceJWE6ie8NBRRgD7odZYK1cHjrwgQTf6i2+pCcRPUHfU8Z624c86QIcu/B95iKKpqJp00TBJQgzuFFHQjkKQTpuwJidADt/IFCxQRvKpqAsLeYdWlAIkT1pqb5AdfvDSgkEKA+8BPmQscALrRkSgUP5kCjhxjLsfs8QXATDyYMbwcH9b6o2TqmPyTojYb6dxf7e9/37lYKIQFzuMHvjZV+TMYAePh4+Y/Opp51kuYPAXzK3r4C5cl3vD9095G9PeudSbbwU8sDTvwx7aeMC0+hoDPtP5Nsm/8DuSaBxdeq9F0AAAAASUVORK5CYII=";

        public DordevelNetwork() { }

        #region Interstitial

        void INetworkInterstitial.OnInitInterstitial() {
            isInterstitialEnabled = true;
        }

        void INetworkInterstitial.OnBeginLoadInterstitial() {
            // A load before OnInitInterstitial is ignored, and the ad object is not looked up.
            if(!isInterstitialEnabled) return;

			CacheAdObject();

			// The handler stored in onInterstitialAdClosed is attached on every call, not only the
			// first.
			dordevelInterstitial.OnAdClosed += onInterstitialAdClosed;
			Debug.Log(GetType().Name + " interstitial ads begin to load...");
        }

        bool INetworkInterstitial.IsInterstitialReady() {
			// Before any load call the ad object is still null, so this returns false instead of
			// throwing.
			return isInterstitialEnabled && dordevelInterstitial != null && dordevelInterstitial.isAdReady;
        }

        void INetworkInterstitial.ShowInterstitial() {
			// Repeats the readiness check, so showing while no ad is ready does nothing.
			if(isInterstitialEnabled && dordevelInterstitial != null && dordevelInterstitial.isAdReady) {
				dordevelInterstitial.ShowAd();
			}
        }

        bool INetworkInterstitial.IsInterstitialEnabled() {
            return isInterstitialEnabled;
        }
        #endregion



		#region Native
		/// <summary>
		/// Native members are public, while the interstitial members are explicit interface
		/// implementations that can be reached only through an INetworkInterstitial reference, such
		/// as the one GetInterstitial returns.
		/// </summary>
		public void OnInitNative() {
            isNativeEnabled = true;
		}

		public void LoadNative() {
			if(!isNativeEnabled) return;
			
			CacheAdObject();
			// The result comes back through OnNativeLoaded, which stores the button that
			// IsNativeLoaded and ShowNative read.
			dordevelInterstitial.LoadButton(OnNativeLoaded);
		}

		public bool IsSupported() {
			return isNativeEnabled;
		}

		public void OnUpdateNative() {
		}

		public bool IsNativeLoaded() {
			return !(button == null);
		}

		public Action ShowNative(Image icon, Text label) {
			// Returns null, not an empty action, when nothing is loaded, so callers must check the
			// result before invoking it.
			if (!IsNativeLoaded()) { return null; }

			// Detaches both target objects from the button's clickable registration before they
			// are filled with its content.
			button.UnregisterFromClickable(icon.gameObject);
			button.UnregisterFromClickable(label.gameObject);

			icon.sprite = button.GetSprite();
			label.text = button.Text;
			// The action is captured before the button reference is dropped, because it is read
			// from that button.
			Action action = button.Action;

			// Clearing the field makes IsNativeLoaded false until the reload delivers a new
			// button, so a button is never shown twice.
			button = null;
			LoadNative();

			return action;
		}

        #endregion

        /// <summary>
        /// Looks up and initializes the shared ad object only once; later calls find the field set
        /// and do nothing.
        /// </summary>
        void CacheAdObject() {
			if(dordevelInterstitial == null) {
				// FindObjectOfType returns null when no DordevelAds exists in the scene, and the
				// next line would then throw, so the component must exist before the first load.
				dordevelInterstitial = DordevelAds.FindObjectOfType<DordevelAds>();
				// The personalization flag is read only here, so later changes to the plugin's
				// setting do not reach an object that is already cached.
				dordevelInterstitial.SetPersonalizedAds(DordevelLocator.getPlugin().IsPersonalizedAdsEnabled);
				dordevelInterstitial.Init(IDChecker.DordevelIDChecker.GetTokenByType(IDChecker.TokenType.Dordevel_Token));
			}
        }

        void OnNativeLoaded(DordevelButton button) {
			// All operands are ints, so the division truncates before the result becomes a float.
			// For example, a 1080x1920 screen and a texture height of 100 give 1080*100/200 = 540,
			// which selects IconWH720.
			float minIconSize = Mathf.Min(Screen.width, Screen.height) * button.Texture.height  / 200;

            string selectedIcon;
            // The bounds are inclusive: a value of exactly 500 still picks IconWH480, and a value
            // of exactly 1000 picks IconWH720.
            if (minIconSize <= 500) {
				selectedIcon = IconWH480;
            } else if (minIconSize <= 1000) {
				selectedIcon = IconWH720;
			} else {
				selectedIcon = IconWH1024;
			}

			byte[] imageBytes = Convert.FromBase64String(selectedIcon);
			// The 1x1 size is only a placeholder, because LoadImage resizes the texture to the
			// decoded image's dimensions.
			Texture2D iconTexture = new Texture2D(1, 1);
			iconTexture.LoadImage(imageBytes);

			// Unity textures start at the bottom-left, so a y of height minus icon height places
			// the icon in the top-left corner. The button texture must be readable and at least as
			// large as the icon for SetPixels to succeed.
			button.Texture.SetPixels(0, button.Texture.height - iconTexture.height, iconTexture.width, iconTexture.height, iconTexture.GetPixels());
			// Apply uploads the changed pixels, so the sprite later taken in ShowNative includes
			// the icon.
			button.Texture.Apply();
			
			// The button is stored only after its texture has been changed, so ShowNative never
			// gets an unmodified texture.
			this.button = button;
		}
	}
}
