/*
 * Keeps one interstitial handler per ad network in a fixed priority order: DordevelAds, then
 * UnityAds, then Admob. Each handler is initialized during construction. Load starts loading on
 * every network at once, IsLoaded reports whether any network is ready, and Show displays the
 * first ready network in priority order. A lower network is used only when every higher one is not
 * ready.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Dordevel
{
    public class DordevelInterstitialWrapper
    {
        private readonly Dictionary<AdNetwork, NetworkSingleton> networkWrappers = new Dictionary<AdNetwork, NetworkSingleton>();
        private readonly AdNetwork[] networksQueue;

        public DordevelInterstitialWrapper()
        {
            var networksQueue = new[] {
                                          AdNetwork.DordevelAds, AdNetwork.UnityAds, AdNetwork.Admob
                                      };
            foreach (var network in networksQueue)
            {
                // Skips repeated entries so each network is initialized and stored once;
                // Dictionary.Add would throw on a duplicate key.
                if (this.networkWrappers.ContainsKey(network))
                {
                    continue;
                }
                var networkWrapper = NetworksFactory.GetWrapperFor(network);
                networkWrapper.GetInterstitial().OnInitInterstitial();
                this.networkWrappers.Add(network, networkWrapper);
            }
            this.networksQueue = networksQueue;
        }

        public bool IsLoaded
        {
            get
            {
                // Returns true at the first ready network. It returns false only when none is
                // ready or no wrappers exist.
                var isLoaded = false;
                foreach (var wrapper in this.networkWrappers)
                {
                    isLoaded |= wrapper.Value.GetInterstitial().IsInterstitialReady();
                    if (isLoaded)
                    {
                        return true;
                    }
                }

                return isLoaded;
            }
        }

        public void Load()
        {
            foreach (var wrapper in this.networkWrappers)
            {
                wrapper.Value.GetInterstitial().OnBeginLoadInterstitial();
            }
        }

        public void Show()
        {
            // When no network is ready, Show returns without showing anything or starting a load.
            if (!this.IsLoaded)
            {
                return;
            }

            foreach (var network in this.networksQueue)
            {
                // Stops at the first network that shows. For example, if DordevelAds is not ready
                // but UnityAds and Admob both are, only UnityAds is shown.
                if (this.TryShowNetwork(network))
                {
                    break;
                }
            }
        }

        private bool TryShowNetwork(AdNetwork network)
        {
            Debug.Log("Try show " + network + " interstitial");
            foreach (var wrapper in this.networkWrappers)
            {
                // Linear search for the matching key. A network not ready, or missing from the
                // dictionary, counts as not shown.
                if (wrapper.Key != network)
                {
                    continue;
                }
                if (!wrapper.Value.GetInterstitial().IsInterstitialReady())
                {
                    return false;
                }
                Debug.Log("Show " + network + " interstitial");
                wrapper.Value.GetInterstitial().ShowInterstitial();
                return true;
            }

            return false;
        }
    }
}
