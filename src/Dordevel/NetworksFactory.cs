/*
 * Creates at most one wrapper per ad network on first request and caches it in a static field, so
 * later calls return the same object and keep its state.
 */
namespace Dordevel
{
    public static class NetworksFactory
    {
        static DummyNetwork instanceDummyNetwork;
        static AdmobNetwork instanceAdmobNetwork;
        static DordevelNetwork instanceDordevelAds;
        static UnityNetwork instanceUnityAds;

        public static NetworkSingleton GetWrapperFor(AdNetwork network)
        {
            switch (network)
            {
                case AdNetwork.Admob:
                    return instanceAdmobNetwork != null ? instanceAdmobNetwork : (instanceAdmobNetwork = new AdmobNetwork());
                case AdNetwork.DordevelAds:
                    return instanceDordevelAds != null ? instanceDordevelAds : (instanceDordevelAds = new DordevelNetwork());
                case AdNetwork.UnityAds:
                    return instanceUnityAds != null ? instanceUnityAds : (instanceUnityAds = new UnityNetwork());
                default:
                    // Unknown enum values get the shared dummy, which the NetworkSingleton
                    // fallbacks also use.
                    return GetDummy();
            }
        }

        public static NetworkSingleton GetDummy()
        {
            return instanceDummyNetwork != null ? instanceDummyNetwork : (instanceDummyNetwork = new DummyNetwork());
        }
    }
}
