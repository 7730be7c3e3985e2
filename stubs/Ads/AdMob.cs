// Stand-in for the game's AdMob ad service: no ad network here, so each ad is printed and a rewarded video counts as watched to its end.
using System;
using UnityEngine;

public class AdMob : MonoBehaviour
{
    public static AdMob Instance;

    // Raised when a rewarded video has been watched to its end.
    public static event Action OnRewardedVideoShown;

    void Awake()
    {
        Instance = this;
    }

    public void ShowVideoBanner()
    {
        Debug.Log("AdMob: rewarded video shown to its end");
        OnRewardedVideoShown?.Invoke();
    }

    public void ShowInterstitial()
    {
        Debug.Log("AdMob: interstitial shown");
    }

    public void ShowInterstitialBanner()
    {
        Debug.Log("AdMob: interstitial banner shown");
    }
}
