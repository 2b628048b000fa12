// Stand-in for the ad network (AdsManager). No ad is shown here: a banner is logged as shown; a
// rewarded ad counts as watched to the end, so its reward runs. Each ad played is recorded in
// Played. IsAdsReady answers IsReady, true unless a test sets it.
using System;
using System.Collections.Generic;
using UnityEngine;

public class AdsManager : MonoBehaviour
{
    public static AdsManager inst;
    public bool IsReady = true;
    public List<AdsPos> Played = new List<AdsPos>();

    void Awake()
    {
        inst = this;
    }

    public bool IsAdsReady(AdsPos pos) => IsReady;

    public void PlayAds(AdsPos pos, Action onRewarded = null)
    {
        Played.Add(pos);
        Debug.Log(pos == AdsPos.Banner ? "Ad banner shown" : $"Ad {pos} watched");
        onRewarded?.Invoke();
    }
}
