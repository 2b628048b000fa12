using UnityEngine;

/// <summary>
/// Each value is the placement's slot number at the ad network, so changing one requests another
/// slot.
/// </summary>
public enum AdsPos
{
    /// <summary>
    /// 免費秘書-945837699
    /// </summary>
    FreeSecretary=945837699,
    /// <summary>
    /// 商店廣告-945837696
    /// </summary>
    FreeItem=945837696,
    /// <summary>
    /// 每日簽到-945837702
    /// </summary>
    DailySign=945837702,
    /// <summary>
    /// 三倍奖励-945837701
    /// </summary>
    TripleReward=945837701,
    /// <summary>
    /// 免费员工-945837697
    /// </summary>
    FreeEmployee=945837697,
    /// <summary>
    /// Banner-945837704
    /// </summary>
    Banner=945837704,
}
