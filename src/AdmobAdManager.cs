/*
 * Keeps one interstitial ad loaded and shows it on some scene starts. Each Start requests a fresh
 * ad while none is loaded, then uses a launch counter kept in SavedData to decide whether to call
 * ShowAd.
 */
using GoogleMobileAds.Api;
using UnityEngine;

public class AdmobAdManager : MonoBehaviour
{
    private static InterstitialAd interstitial;

    public void Start()
    {
        if (interstitial == null || !interstitial.IsLoaded())
        {
            LoadAd();
        }

        // The counter goes 0, 1, 2, 3 over successive starts. When it reads 3, the ad is shown and
        // the count resets to 0, so every fourth start shows an ad, or the next start that finds it
        // loaded.
        if (SavedData.GetAdCount() >= 3)
        {
            ShowAd();
        }
        else
        {
            SavedData.SaveAdCount(SavedData.GetAdCount() + 1);
        }
    }

    public void LoadAd()
    {

        string adUnitId = "YOUR_ADMOB_INTERSTITIAL_AD_UNIT_ID";

        // Release the previous ad, then create an empty ad request.
        if (interstitial != null)
        {
            interstitial.Destroy();
        }
        interstitial = new InterstitialAd(adUnitId);
        AdRequest request = new AdRequest.Builder().Build();
        // Load the interstitial with the request.
        interstitial.LoadAd(request);
    }



    private void ShowAd()
    {
        // Show is skipped when the ad has not finished loading; the counter then stays at 3.
        if (interstitial.IsLoaded())
        {
            interstitial.Show();
            SavedData.SaveAdCount(0);
        }
    }
}
