/*
 * Per-network rewarded-ad contract; init takes completion and close callbacks, followed by
 * loading, readiness checks and showing.
 */
using System;

namespace Dordevel
{
    public interface INetworkRewarded
    {
        void OnInitRewarded(Action onComplete, Action onClose);
        void OnBeginLoadRewarded();
        bool IsRewardedReady();
        void ShowRewarded();
        bool IsRewardedEnabled();
    }
}
