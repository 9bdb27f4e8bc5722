using System;
using UnityEngine;
using UnityEngine.Advertisements;

/// <summary>Shows the ads: rewarded videos through AdShow, and banners and interstitials unless no-ads was bought.</summary>
public class UnityAdsAndAdmob : MonoBehaviour
{
    public static UnityAdsAndAdmob _ins;
    public static bool isNoAds;

    void Awake()
    {
        _ins = this;
        isNoAds = PlayerPrefs.GetInt("NoAds") == 1;
    }

    /// <summary>Answers 1 when the video was watched to the end, 0 when skipped or failed.</summary>
    public void ShowRewardVedio(Action<int> callback)
    {
        AdShow.ShowAd(() => callback(1), () => callback(0), () => callback(0), null);
    }

    public static void ShowBanner()
    {
        if (!isNoAds) Debug.Log("[ad] banner");
    }

    public static void ShowInterstitial()
    {
        if (!isNoAds) Advertisement.Show("video", new ShowOptions());
    }

    public static void ShowCommon()
    {
        ShowInterstitial();
    }

    public static void NoAdsForPanel()
    {
        GameController._instance.purchaser.DoIapPurchase(9, (result) =>
        {
            if (result == 1) NoADSSeting();
        });
    }

    public static void NoADSSeting()
    {
        isNoAds = true;
        PlayerPrefs.SetInt("NoAds", 1);
        Debug.Log("[ad] no ads from now on");
    }
}
