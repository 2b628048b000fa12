// Stand-in for the ad network (AdsManager). No ad is shown here: a banner is logged as shown, and
// a rewarded ad is taken as watched to the end, so its reward runs, while IsReady is true (a test
// may set it false, as when the network has no ad to give).
using System;
using UnityEngine;

public class AdsManager : MonoBehaviour
{
    public static AdsManager inst;
    public bool IsReady = true;

    void Awake()
    {
        inst = this;
    }

    public bool IsAdsReady(AdsPos pos) => IsReady;

    public void PlayAds(AdsPos pos, Action onRewarded = null)
    {
        if (pos == AdsPos.Banner)
        {
            Debug.Log("Ad banner shown");
            return;
        }
        if (!IsAdsReady(pos))
        {
            Debug.LogWarning($"Ad {pos} not ready");
            return;
        }
        Debug.Log($"Ad {pos} watched");
        onRewarded?.Invoke();
    }
}
