/*
 * Native-ad contract for one network: init, load, update, check support and loading, then
 * ShowNative takes an Image and a Text and returns an Action.
 */
using GoogleMobileAds;
using GoogleMobileAds.Api;
using GoogleMobileAds.Common;
using System;
using UnityEngine;

namespace Dordevel
{
    public interface INetworkNative
    {
        void OnInitNative();
        void LoadNative();
        bool IsSupported();
        void OnUpdateNative();
        bool IsNativeLoaded();
        Action ShowNative(UnityEngine.UI.Image icon, UnityEngine.UI.Text label);
    }
}
