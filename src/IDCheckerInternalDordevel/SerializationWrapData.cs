/*
 * Serializable record of a bundle, a platform name and several service ids and tokens, all stored
 * as strings.
 */
namespace IDCheckerInternalDordevel {
    [System.Serializable]
    public class SerializationWrapData {

        public string bundle;
        public string platformName;
        public string[] admobUnits;
        public string wazzappAdsToken;
        public string flurryId;
        public string unityAdsUnits;
    }
}
