/*
 * Rotates native ads between DordevelAds and Admob, keeping only the networks that report support,
 * and starts their loads during construction. Show fills the given icon and label from the next
 * network in turn that has an ad loaded. Within the minimal interval since the last show, it
 * returns the previous action without touching the UI. OnUpdate forwards to each kept network's
 * OnUpdateNative.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace Dordevel
{
    public class DordevelNativeWrapper
    {
        /// <summary>
        /// Minimum number of seconds between shows, compared with Time.time. The constructor
        /// replaces the default of 15.
        /// </summary>
        private readonly int NativeMinimalShowRate = 15;

        /// <summary>
        /// Index into _networksQueue, taken modulo its length. It advances on every show and every
        /// skipped network, so rotation resumes after the last network used.
        /// </summary>
        private int _currentNetwork;
        private readonly AdNetwork[] _networksQueue;

        private Action _lastReturnedAction;
        private readonly Dictionary<AdNetwork, NetworkSingleton> _networkWrappers = new Dictionary<AdNetwork, NetworkSingleton>();
        /// <summary>
        /// float.MinValue makes the first Show pass the interval check.
        /// </summary>
        private float _lastTimeShown = float.MinValue;

        public DordevelNativeWrapper(int nativeMinimalShowRate)
        {
            NativeMinimalShowRate = nativeMinimalShowRate;

            var networksQueue = new[] {
                                          AdNetwork.DordevelAds, AdNetwork.Admob
                                      };
            foreach (var network in networksQueue)
            {
                if (this._networkWrappers.ContainsKey(network))
                {
                    continue;
                }

                var networkWrapper = NetworksFactory.GetWrapperFor(network);
                networkWrapper.GetNative().OnInitNative();
                // OnInitNative runs even for unsupported networks. These are then left out of the
                // dictionary but stay in the queue, and Show passes over them.
                if (!networkWrapper.GetNative().IsSupported())
                {
                    continue;
                }

                this._networkWrappers.Add(network, networkWrapper);
            }

            this._networksQueue = networksQueue;

            this._currentNetwork = 0;
            this.Load();
        }

        private void Load()
        {
            foreach (var wrapper in this._networkWrappers)
            {
                if (!wrapper.Value.GetNative().IsSupported())
                {
                    continue;
                }

                Debug.Log("Begin load native: " + wrapper.Key);
                wrapper.Value.GetNative().LoadNative();
            }
        }

        /// <summary>
        ///     Shows a native ad in the given icon and label
        /// </summary>
        /// <param name="icon">
        ///     Native icon
        /// </param>
        /// <param name="label">
        ///     Native label
        /// </param>
        /// <returns>
        ///     Action of the shown native, or null if none was loaded
        /// </returns>
        public Action Show(Image icon, Text label)
        {
            // Example: with a rate of 15 and a show at 100 s, every call before 115 s returns the
            // cached action.
            if(Time.time < (_lastTimeShown + NativeMinimalShowRate))
                return _lastReturnedAction;

            // Makes at most one pass over the queue. With queue [DordevelAds, Admob] and
            // _currentNetwork at 1, Admob is tried first, then DordevelAds at index 2.
            for (var attemptCounter = 0; attemptCounter < _networksQueue.Length; attemptCounter++)
            {
                var currentNetwork = _networksQueue[_currentNetwork % _networksQueue.Length];
                foreach (var wrapper in _networkWrappers)
                {
                    if (currentNetwork != wrapper.Key)
                    {
                        continue;
                    }

                    if (!wrapper.Value.GetNative().IsSupported())
                    {
                        continue;
                    }
                    if (!wrapper.Value.GetNative().IsNativeLoaded())
                    {
                        continue;
                    }
                    Debug.Log("Show native: " + currentNetwork);
                    // Moving past the network just shown makes the next show start with the other
                    // network.
                    _currentNetwork++;
                    _lastTimeShown = Time.time;
                   _lastReturnedAction =  wrapper.Value.GetNative().ShowNative(icon, label);
                    return _lastReturnedAction;
                }
                // No kept wrapper for this network had an ad loaded, so the next network is tried.
                _currentNetwork++;
            }

            // Returns null when no network has an ad loaded. _lastTimeShown is left unchanged, so
            // the next call tries again at once.
            return null;
        }

        public void OnUpdate()
        {
            foreach (var wrapper in _networkWrappers)
            {
                wrapper.Value.GetNative().OnUpdateNative();
            }
        }
    }
}
