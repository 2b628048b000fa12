/*
 * Reasons passed with a reward to AnalyzeManager.OnReward and each Analyzer.
 */
using UnityEngine;

public enum RewardReason
{
    PassStage,
    DailySign,
    OfficeEarn,
}
