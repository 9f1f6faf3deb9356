/*
 * Holds token data as a Unity asset loaded from Resources and converts it into a TokenInformation
 * with one TokenData per platform entry. Each platform's AdMob list is spread by position into
 * banner, interstitial and rewarded slots.
 */
using System.Collections.Generic;
using UnityEngine;
using Dordevel.IDChecker;

namespace IDCheckerInternalDordevel {
    [System.Serializable]
    public class SerializationWrap : ScriptableObject {

        public SerializationWrapID _id;
        public bool isCompleted;
        public string applicationName;
        public string amplitudeId;
        public List<SerializationWrapData> data;

        public TokenInformation Deserialize() {

        // Without a platform list, callers get null instead of an empty result.
        if (data == null) {

                return null;
            }

        var tokenInformation = new TokenInformation {

                Id = _id.oid,
                IsCompleted = isCompleted,
                ApplicationName = applicationName,
                AmplitudeID = amplitudeId,

                Data = new List<TokenData>()
            };

        foreach (var platformData in data) {

            var tokenData = new TokenData {

                    Bundle = platformData.bundle,
                    PlatformName = platformData.platformName,
                    AdMob = platformData.admobUnits
                };

                tokenData.Tokens[TokenType.Dordevel_Token] = platformData.wazzappAdsToken;
                tokenData.Tokens[TokenType.Flurry] = platformData.flurryId;
                tokenData.Tokens[TokenType.Unity] = platformData.unityAdsUnits;
            // Positions 0, 1 and 2 map to banner, interstitial and rewarded; a shorter list leaves
            // the rest empty, so two ids leave rewarded empty.
            tokenData.Tokens[TokenType.AdMob_Banner] = platformData.admobUnits.Length > 0 ? platformData.admobUnits[0] : string.Empty;
            tokenData.Tokens[TokenType.AdMob_Interstitial] = platformData.admobUnits.Length > 1 ? platformData.admobUnits[1] : string.Empty;
            tokenData.Tokens[TokenType.AdMob_Rewarded] = platformData.admobUnits.Length > 2 ? platformData.admobUnits[2] : string.Empty;

                tokenInformation.Data.Add(tokenData);

                // Sets PlatformType from PlatformName, which the object initializer has already
                // filled.
                tokenData.DeterminePlatform();
            }

            return tokenInformation;
        }

        public void WriteToLocalTokenStorage() {
        }

        public static SerializationWrap ReadFromLocalStorage() {

            // Null when no asset exists at the path or the asset is not a SerializationWrap.
            return Resources.Load(DordevelIDChecker.LocalTokenStoragePath) as SerializationWrap;
        }
    }
}
