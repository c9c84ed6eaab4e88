/*
 * Keeps one interstitial ad loaded and shows it on some scene starts. Each Start first requests a
 * fresh ad, then uses a launch counter kept in SavedData to decide whether to call ShowAd.
 */
using GoogleMobileAds.Api;
using UnityEngine;

public class AdmobAdManager : MonoBehaviour
{
    private InterstitialAd interstitial;

    public void Start()
    {
        LoadAd();

        // The counter goes 0, 1, 2, 3 over successive starts. When it reads 3, the ad is shown and
        // the count resets to 0, so every fourth start tries to show an ad.
        if (SavedData.GetAdCount() >= 3)
        {
            ShowAd();
            SavedData.SaveAdCount(0);
        }
        else
        {
            SavedData.SaveAdCount((SavedData.GetAdCount()) + 1);
        }
    }

    public void LoadAd()
    {

        string iOSID = "YOUR_ADMOB_INTERSTITIAL_AD_UNIT_ID";

        string adUnitId = iOSID;

        // Create an empty ad request.
        interstitial = new InterstitialAd(adUnitId);
        AdRequest request = new AdRequest.Builder().Build();
        // Load the interstitial with the request.
        interstitial.LoadAd(request);
    }



    private void ShowAd()
    {
        // Show is skipped when the ad has not finished loading, but the counter has already been
        // reset by then.
        if (interstitial.IsLoaded())
        {
            interstitial.Show();
        }
    }
}
