/*
 * Three unlock conditions; SpendCoin, value 0, is the default.
 */
using UnityEngine;

public enum UnlockCond
{
    SpendCoin,
    WatchAd,
    PassLevel,
}
