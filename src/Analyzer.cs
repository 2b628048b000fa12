/*
 * Declares, as MonoBehaviour components, the analytics hooks a service must implement: setup,
 * real-money charges, virtual-currency rewards and spends, item purchases and use, missions,
 * custom events, quitting, tournaments, ads, login and sharing. Because every member is abstract,
 * each concrete service must implement all of them, even the ones it ignores. AnalyzeManager calls
 * Init and forwards only eight of the others.
 */
using System.Collections.Generic;
using UnityEngine;

namespace AetherSDK.Scripts.Runtime.Utility
{
    /// <summary>
    /// One analytics service; AnalyzeManager initialises every Analyzer on its object and forwards
    /// the game's calls to each.
    /// </summary>
    public abstract class Analyzer : MonoBehaviour
    {
        /// <summary>
        /// Called from AnalyzeManager.Awake, before any call that AnalyzeManager forwards.
        /// </summary>
        public abstract void Init();
        public abstract void OnChargeRequest(string orderId, string iapId, double currencyAmount, string currencyType,
            double virtualCurrencyAmount, string paymentType);
        public abstract void OnChargeSuccess(string orderId);
        /// <summary>
        /// unit defaults to an empty string for direct callers; AnalyzeManager always supplies its
        /// own.
        /// </summary>
        public abstract void OnReward(double virtualCurrencyAmount, RewardReason reason, string unit = "");
        public abstract void OnSpend(double virtualCurrencyAmount, SpendReason reason, string unit = "");
        /// <summary>
        /// OnPurchase and OnPurchaseSuccess are overloaded: this form takes a store product id, and
        /// the form below takes an item bought with virtual currency, with a count and a unit
        /// price.
        /// </summary>
        public abstract void OnPurchase(string iapId);
        public abstract void OnPurchaseSuccess(string iapId);
        public abstract void OnPurchase(string item, int itemNumber, double priceInVirtualCurrency);
        public abstract void OnPurchaseSuccess(string item, int itemNumber, double priceInVirtualCurrency);
        public abstract void OnUse(string item, int itemNumber);
        public abstract void OnBegin(string missionId);
        public abstract void OnCompleted(string missionId);
        public abstract void OnFailed(string missionId, string cause);
        /// <summary>
        /// Two OnEvent forms exist, with and without a parameter dictionary; AnalyzeManager
        /// forwards only the one without parameters.
        /// </summary>
        public abstract void OnEvent(string actionId, Dictionary<string, object> parameters);
        public abstract void OnEvent(string actionId);
        public abstract void OnQuit();
        public abstract void OnJoinTournament(string id);
        public abstract void OnCompleteTournament(string id);
        public abstract void OnAdPlay(string id);
        public abstract void OnAdClicked(string id);
        public abstract void OnAdComplete(string id);
        public abstract void OnLogin();
        public abstract void OnLogout();
        /// <summary>
        /// The three sharing hooks default both the share position and the platform to empty
        /// strings.
        /// </summary>
        public abstract void OnShare(string sharePos = "", string platform = "");
        public abstract void OnSharedSuccess(string sharePos = "", string platform = "");
        public abstract void OnSharedFailed(string sharePos = "", string platform = "");
        public abstract void OnBtn(string btnId);
        public abstract void OnBtnFirstTime(string btnId);
    }
}
