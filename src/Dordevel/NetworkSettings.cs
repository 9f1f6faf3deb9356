/*
 * Keeps a per-network on/off flag for each ad placement in a four-slot array indexed by the
 * AdPlacement value. The constructor fills it with a preset for the given network. Empty is one
 * shared, lazily created all-off instance.
 */
using System.Linq;

namespace Dordevel {
	public class NetworkSettings {
        private static NetworkSettings _empty;
        private bool[] _enabled;

		public NetworkSettings() {
			// Four slots, so any AdPlacement whose integer value is outside 0–3 makes the lookups
			// below throw IndexOutOfRangeException.
			_enabled = new bool[] { false, false, false, false };
        }

        public NetworkSettings(AdNetwork network) {
            switch(network) {
                case AdNetwork.Admob:
                    // Enables the placements at indices 0 and 2. UnityAds enables only index 1,
                    // and DordevelAds enables indices 0 and 3.
                    _enabled = new bool[] { true, false, true, false };
                    break;
                case AdNetwork.UnityAds:
                    _enabled = new bool[] { false, true, false, false };
                    break;
                case AdNetwork.DordevelAds:
                    _enabled = new bool[] { true, false, false, true };
                    break;
                default:
                    _enabled = new bool[] { false, false, false, false };
                    break;
            }
        }

        public static NetworkSettings Empty {
            get {
                // Every caller gets the same instance, so a SetPlacement call on Empty changes it
                // for all of them.
                if(_empty == null) { _empty = new NetworkSettings(); }
                return _empty; 
            }
        }

        public bool IsEnabledForPlacement(AdPlacement placement) {
            return _enabled[(int)placement];
        }

        public bool IsEnabled() {
            // True when at least one slot is set. A default or unknown network is all false, so it
            // reports false.
            return _enabled
                .Where(v => v == true)
                .Count() > 0;
        }

        public void SetPlacement(AdPlacement placement, bool enabled) {
            _enabled[(int)placement] = enabled;
        }
    }
}
