/*
 * Base class for the ad networks. Each getter returns the network itself cast to the requested
 * interface, and if the network lacks that interface it returns the shared dummy's implementation,
 * so the result is never null.
 */
namespace Dordevel {
    public class NetworkSingleton {
        public INetworkInterstitial GetInterstitial() {
            return this as INetworkInterstitial ?? NetworksFactory.GetDummy().GetInterstitial();
        }

        public INetworkRewarded GetRewarded() {
            return this as INetworkRewarded ?? NetworksFactory.GetDummy().GetRewarded();
        }

        public INetworkNative GetNative() {
            return this as INetworkNative ?? NetworksFactory.GetDummy().GetNative();
        }
    }
}
