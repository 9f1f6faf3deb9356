/*
 * Plain data record holding an id, a completion flag, an application name, a second id and a list
 * of TokenData.
 */
using System.Collections.Generic;

namespace IDCheckerInternalDordevel {
    public class TokenInformation {

        public string Id;
        public bool IsCompleted;
        public string ApplicationName;
        public string AmplitudeID;
        public List<TokenData> Data;
    }
}
