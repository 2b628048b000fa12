/*
 * Designer-set numbers for office coin generation: the interval, coins per interval, per-office
 * cap, office count and base hire price.
 */
using UnityEngine;

public class CoinGenerateConfig : MonoBehaviour
{
    [Header("每隔多少秒生成1次")]
    public float generateInterval = 60;
    [Header("每次生成多少金币")]
    public int generateCoinNum = 10;
    [Header("最大累计金币数")]
    public int maxCoinsPerOffice = 100;
    [Header("最大等级")]
    public int maxLevel = 24;
    [Header("雇员基础价格")]
    public int baseHirePrice = 500;
}
