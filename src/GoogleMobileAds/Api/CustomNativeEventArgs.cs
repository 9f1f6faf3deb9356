/*
 * Event data that carries a loaded custom native template ad through nativeAd.
 */
using System;

namespace GoogleMobileAds.Api
{
    public class CustomNativeEventArgs : EventArgs
    {
        public CustomNativeTemplateAd nativeAd { get; set;}
    }
}
