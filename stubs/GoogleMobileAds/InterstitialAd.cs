// Stand-in for the Google Mobile Ads interstitial: no network, a request loads with the next frame
// and Show prints one line.
using System;
using UnityEngine;

namespace GoogleMobileAds.Api
{
    public class InterstitialAd
    {
        private readonly string adUnitId;
        private bool loaded;

        public InterstitialAd(string adUnitId)
        {
            this.adUnitId = adUnitId;
        }

        /// <summary>
        /// Never fails and raises no load events, unlike the plugin, whose InterstitialAd has
        /// OnAdLoaded and OnAdFailedToLoad.
        /// </summary>
        public void LoadAd(AdRequest request)
        {
            Engine.FrameStarted += Arrive;
        }

        void Arrive()
        {
            Engine.FrameStarted -= Arrive;
            loaded = true;
        }

        public void Destroy()
        {
            Engine.FrameStarted -= Arrive;
            loaded = false;
        }

        public bool IsLoaded()
        {
            return loaded;
        }

        public void Show()
        {
            Console.WriteLine("Interstitial ad shown (" + adUnitId + ")");
            loaded = false;
        }
    }

    public class AdRequest
    {
        public class Builder
        {
            public AdRequest Build()
            {
                return new AdRequest();
            }
        }
    }
}
