// Stand-in for the game's ad script and the Google Mobile Ads SDK behind it: no network and no ad
// is shown. Requests and shows are recorded and printed; a rewarded video is ready once requested,
// and showing it counts as watched, which revives the ball (ReviveWhenWatchVideo on "Player").
using System;
using System.Collections.Generic;
using UnityEngine;

public class GoogleMobileAdsScript : MonoBehaviour
{
    public List<string> calls = new List<string>();
    bool rewardReady;

    void Record(string call)
    {
        calls.Add(call);
        Console.WriteLine("Ads: " + call);
    }

    public void RequestBanner() => Record("RequestBanner");

    public void RequestInterstitial() => Record("RequestInterstitial");

    public void ShowInterstitial() => Record("ShowInterstitial");

    public void RequestRewardBasedVideo()
    {
        Record("RequestRewardBasedVideo");
        rewardReady = true;
    }

    public bool isHaveReward() => rewardReady;

    public void ShowRewardBasedVideo()
    {
        Record("ShowRewardBasedVideo");
        if (rewardReady)
        {
            rewardReady = false;
            GameObject.Find("Player").SendMessage("ReviveWhenWatchVideo");
        }
    }
}
