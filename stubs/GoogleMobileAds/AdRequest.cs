// Stand-in for Google Mobile Ads (GoogleMobileAds.Api.AdRequest): an ad request built by its
// Builder. Test devices and extras only matter to the ad server, which is absent, so the request
// carries nothing.
namespace GoogleMobileAds.Api
{
    public class AdRequest
    {
        public class Builder
        {
            public Builder AddTestDevice(string deviceId)
            {
                return this;
            }

            public Builder AddExtra(string key, string value)
            {
                return this;
            }

            public AdRequest Build()
            {
                return new AdRequest();
            }
        }
    }
}
