/*
 * Keeps one rewarded handler per ad network in a fixed priority order: UnityAds, then Admob. Each
 * handler is initialized during construction with this wrapper's own completion and close
 * handlers. Load starts loading on every network at once, IsLoaded reports whether any network is
 * ready, and Show keeps the game's callbacks and displays the first ready network in priority
 * order. A network may report completion and closing off the main thread, so the reports are
 * queued, and OnUpdate, which DordevelPlugin.Update calls every frame, runs the game's callbacks.
 * IsShowing holds from Show until the close has reached the game.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Dordevel
{
    public class DordevelRewardedWrapper
    {
        private readonly Dictionary<AdNetwork, NetworkSingleton> networkWrappers = new Dictionary<AdNetwork, NetworkSingleton>();
        private readonly AdNetwork[] networksQueue;
        private readonly Queue<Action> callbacks = new Queue<Action>();

        private Action onComplete;
        private Action onClose;
        private bool isShowing;

        public DordevelRewardedWrapper()
        {
            var networksQueue = new[] {
                                          AdNetwork.UnityAds, AdNetwork.Admob
                                      };
            foreach (var network in networksQueue)
            {
                var networkWrapper = NetworksFactory.GetWrapperFor(network);
                networkWrapper.GetRewarded().OnInitRewarded(this.OnNetworkComplete, this.OnNetworkClose);
                this.networkWrappers.Add(network, networkWrapper);
            }
            this.networksQueue = networksQueue;
        }

        public bool IsLoaded
        {
            get
            {
                foreach (var wrapper in this.networkWrappers)
                {
                    if (wrapper.Value.GetRewarded().IsRewardedReady())
                    {
                        return true;
                    }
                }

                return false;
            }
        }

        public bool IsShowing
        {
            get
            {
                return this.isShowing;
            }
        }

        public void Load()
        {
            foreach (var wrapper in this.networkWrappers)
            {
                wrapper.Value.GetRewarded().OnBeginLoadRewarded();
            }
        }

        public void Show(Action onComplete, Action onClose)
        {
            // One ad at a time: a second Show before the close has reached the game is ignored.
            if (this.isShowing || !this.IsLoaded)
            {
                return;
            }

            lock (this.callbacks)
            {
                this.onComplete = onComplete;
                this.onClose = onClose;
            }
            this.isShowing = true;

            foreach (var network in this.networksQueue)
            {
                if (this.TryShowNetwork(network))
                {
                    return;
                }
            }
        }

        private bool TryShowNetwork(AdNetwork network)
        {
            var wrapper = this.networkWrappers[network];
            if (!wrapper.GetRewarded().IsRewardedReady())
            {
                return false;
            }
            Debug.Log("Show " + network + " rewarded");
            wrapper.GetRewarded().ShowRewarded();
            return true;
        }

        /// <summary>
        /// Runs the queued callbacks of the shown ad, in the order the network reported them.
        /// </summary>
        public void OnUpdate()
        {
            while (true)
            {
                Action callback;
                lock (this.callbacks)
                {
                    if (this.callbacks.Count == 0)
                    {
                        return;
                    }
                    callback = this.callbacks.Dequeue();
                }
                callback();
            }
        }

        private void OnNetworkComplete()
        {
            lock (this.callbacks)
            {
                this.callbacks.Enqueue(this.onComplete);
            }
        }

        private void OnNetworkClose()
        {
            lock (this.callbacks)
            {
                var onClose = this.onClose;
                this.callbacks.Enqueue(() =>
                {
                    this.isShowing = false;
                    if (onClose != null)
                    {
                        onClose();
                    }
                });
            }
        }
    }
}
