/*
 * Reasons passed with a spend to AnalyzeManager.OnSpend and each Analyzer.
 */
using UnityEngine;

public enum SpendReason
{
    UpgradeHP,
    UpgradeDamage,
    UpgradeExtraCoin,
    UpgradeOffice,
    HireEmployee,
    PurchaseSecretary,
    ReplayLevel,
}
