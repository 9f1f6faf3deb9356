using System.Linq;
using System.Collections.Generic;
using Dordevel.IDChecker;

namespace IDCheckerInternalDordevel {

public class TokenData {

        public enum Platform {
      Unknown,
            GooglePlay,
            AppStore,
            Amazon,
        }

        public string Bundle;
        public string PlatformName;
        public TokenData() {
        }

        public Dictionary<TokenType, string> Tokens = new Dictionary<TokenType, string>();
        public string[] AdMob = new string[3];

        public TokenData(object data) {

            var xData = data as Dictionary<string, object>;

            Bundle = xData["bundle"].ToString().Trim(' ');
            PlatformName = xData["platformName"].ToString().Trim(' ');

            var admobIds = ((List<object>)xData["admobUnits"]).OfType<string>().ToArray();

            for (var index = 0; index < AdMob.Length; index++) {

                AdMob[index] = string.Empty;
            }

            if (admobIds.Length >= 1) {

                AdMob[0] = admobIds[0];
            }

            if (admobIds.Length >= 2) {

                AdMob[1] = admobIds[1];
            }

            if (admobIds.Length >= 3) {

                AdMob[2] = admobIds[2];
            }

            Tokens.Add(TokenType.Dordevel_Token, xData["wazzappAdsToken"].ToString().Trim(' '));
            Tokens.Add(TokenType.Flurry, xData["flurryId"].ToString().Trim(' '));
            Tokens.Add(TokenType.Unity, xData["unityAdsUnits"].ToString().Trim(' '));

            Tokens.Add(TokenType.AdMob_Banner, AdMob[0].Trim(' '));
            Tokens.Add(TokenType.AdMob_Interstitial, AdMob[1].Trim(' '));
            Tokens.Add(TokenType.AdMob_Rewarded, AdMob[2].Trim(' '));
            DeterminePlatform();
        }

        public Platform PlatformType { get; private set; }

        public void DeterminePlatform() {

            switch (PlatformName) {

                case "gp":
                    PlatformType = Platform.GooglePlay;
                    break;

                case "ios":
                    PlatformType = Platform.AppStore;
                    break;

                case "amaz":
                    PlatformType = Platform.Amazon;
                    break;

                default:
                    PlatformType = Platform.Unknown;
                    break;
            }
        }

        public bool IsCurrentPlatform {

            get {

                var result = false;

#if UNITY_ANDROID
                if (PlatformType == Platform.GooglePlay) {

                    result = true;
                }
#elif UNITY_IPHONE
                if (PlatformType == Platform.AppStore) {

                    result = true;
                }
#elif UNITY_AMAZON
                if (PlatformType == Platform.Amazon) {

                    result = true;
                }
#endif
            return result;
            }
        }

        public string PlatformNameFull {

            get { return PlatformType.ToString(); }
        }
    }
}
