/*
 * Lists the kinds a daily reward can take: coin, star or girl.
 */
using UnityEngine;

public enum DailyRewardType
{
    Coin,
    Star,
    Girl,
}
