/*
 * Forwards the game's analytics calls, made through the Analyzer overrides, to the Umeng SDK as
 * level, pay, buy, use and custom events. Init starts the SDK with the app key and channel and
 * sets its logging, so it should run before the other calls. Several methods, Init among them,
 * skip the SDK inside the Unity editor, while others call it everywhere. Reward and spend amounts
 * are rounded to whole numbers and sent with the device identifier as string maps.
 */
using UnityEngine;
using Umeng;
using System.Collections.Generic;
using AetherSDK.Scripts.Runtime.Utility;

public class UmengAnalyzer : Analyzer
{
    /// <summary>
    /// Channel id given to the SDK at start; if left null it is sent as an empty string.
    /// </summary>
    public string channel;
    private string appId = "YOUR_UMENG_APP_KEY";

    /// <summary>
    /// Passed to SetLogEnabled during Init; false keeps SDK logging off.
    /// </summary>
    private bool isLogEnable = false;
    public override void Init()
    {
        if (!Application.isEditor)
        {
            Debug.LogWarning("Umeng init begin ");
            Umeng.Analytics.StartWithAppKeyAndChannelId(appId, channel ?? "");
            Umeng.Analytics.SetLogEnabled(isLogEnable);
            Debug.LogWarning("Umeng init completed ");
        }
    }

    /// <summary>
    /// Records the charge as a GA pay with source AppStore, carrying the cash amount and the
    /// virtual currency it buys.
    /// </summary>
    public override void OnChargeRequest(string orderId, string iapId, double currencyAmount, string currencyType,
        double virtualCurrencyAmount, string paymentType)
    {
        Umeng.GA.Pay(currencyAmount, Umeng.GA.PaySource.AppStore, virtualCurrencyAmount);
    }

    public override void OnChargeSuccess(string orderId)
    {
        Umeng.Analytics.Event("OnChargeSuccess");
    }

    /// <summary>
    /// Sends an OnReward event whose attributes are all strings; the amount goes through float and
    /// RoundToInt, so 12.6 becomes "13".
    /// </summary>
    public override void OnReward(double virtualCurrencyAmount, RewardReason reason, string unit = "")
    {
        if (!Application.isEditor)
        {
            var values = new Dictionary<string, string>();
            values.Add("reason", reason.ToString());
            values.Add("amount", Mathf.RoundToInt((float) virtualCurrencyAmount).ToString());
            values.Add("unit", unit);
            // The device identifier from Unity marks which player the event belongs to.
            values.Add("user", SystemInfo.deviceUniqueIdentifier);
            Umeng.Analytics.Event("OnReward", values);
        }
    }

    /// <summary>
    /// Builds the same four attributes as OnReward under the event name OnSpend.
    /// </summary>
    public override void OnSpend(double virtualCurrencyAmount, SpendReason reason, string unit = "")
    {
        if (!Application.isEditor)
        {
            var values = new Dictionary<string, string>();
            values.Add("reason", reason.ToString());
            values.Add("amount", Mathf.RoundToInt((float) virtualCurrencyAmount).ToString());
            values.Add("unit", unit);
            values.Add("user", SystemInfo.deviceUniqueIdentifier);
            Umeng.Analytics.Event("OnSpend", values);
        }
    }

    public override void OnPurchase(string iapId)
    {
        Umeng.Analytics.Event("OnPurchase", iapId);
    }

    public override void OnPurchaseSuccess(string iapId)
    {
        Umeng.Analytics.Event("OnPurchaseSuccess", iapId);
    }
    /// <summary>
    /// A purchase with virtual currency goes to GA.Buy with the item count and unit price.
    /// </summary>
    public override void OnPurchase(string item, int itemNumber, double priceInVirtualCurrency)
    {
        Umeng.GA.Buy(item, itemNumber, priceInVirtualCurrency);
    }

    public override void OnPurchaseSuccess(string item, int itemNumber, double priceInVirtualCurrency)
    {
        Umeng.Analytics.Event("OnPurchaseSuccess", item);
    }

    public override void OnUse(string item, int itemNumber)
    {
        // Reported with a price of 0.
        Umeng.GA.Use(item, itemNumber,0);
    }


    /// <summary>
    /// Level begin, completion and failure map to GA's StartLevel, FinishLevel and FailLevel, keyed
    /// by missionId.
    /// </summary>
    public override void OnBegin(string missionId)
    {
        if (!Application.isEditor)
        {
            Umeng.GA.StartLevel(missionId);
        }
    }

    public override void OnCompleted(string missionId)
    {
        if (!Application.isEditor)
        {
            Umeng.GA.FinishLevel(missionId);
        }
    }

    public override void OnFailed(string missionId, string cause)
    {
        if (!Application.isEditor)
        {
            Umeng.GA.FailLevel(missionId);
        }
    }

    /// <summary>
    /// The SDK takes a string map, so each value is converted with ToString while keys copy over
    /// unchanged.
    /// </summary>
    public override void OnEvent(string actionId, Dictionary<string, object> parameters)
    {
        if (!Application.isEditor)
        {
            var v = new Dictionary<string, string>();
            foreach (var kv in parameters)
            {
                v.Add(kv.Key, kv.Value.ToString());
            }

            Umeng.Analytics.Event(actionId, v);
        }
    }

    public override void OnEvent(string actionId)
    {
        if (!Application.isEditor)
        {
            Umeng.Analytics.Event(actionId);
        }
    }

    public override void OnQuit()
    {
        if (!Application.isEditor)
        {
            Umeng.Analytics.Event("OnQuit");
        }
    }

    public override void OnJoinTournament(string id)
    {
        Umeng.Analytics.Event("OnJoinTournament", id);
    }

    public override void OnCompleteTournament(string id)
    {
        Umeng.Analytics.Event("OnCompleteTournament", id);
    }

    public override void OnAdPlay(string id)
    {
        Umeng.Analytics.Event("OnAdPlay", id);
    }

    public override void OnAdClicked(string id)
    {
        Umeng.Analytics.Event("OnAdClicked", id);
    }

    public override void OnAdComplete(string id)
    {
        Umeng.Analytics.Event("OnAdComplete", id);
    }


    public override void OnLogin()
    {
        Umeng.Analytics.Event("OnLogin");
    }


    public override void OnLogout()
    {
        Umeng.Analytics.Event("OnLogout");
    }

    /// <summary>
    /// Position and platform are joined into the event name, so "menu" and "wx" give
    /// "OnSharemenu_wx" and the defaults give "OnShare_".
    /// </summary>
    public override void OnShare(string sharePos = "", string platform = "")
    {
        Umeng.Analytics.Event("OnShare" + sharePos + "_" + platform);
    }

    public override void OnSharedSuccess(string sharePos = "", string platform = "")
    {
        Umeng.Analytics.Event("OnSharedSuccess" + sharePos + "_" + platform);
    }

    public override void OnSharedFailed(string sharePos = "", string platform = "")
    {
        Umeng.Analytics.Event("OnSharedFailed" + sharePos + "_" + platform);
    }

    /// <summary>
    /// The button id becomes part of the event name, as "OnBtn_" plus the id.
    /// </summary>
    public override void OnBtn(string btnId)
    {
        if (!Application.isEditor)
        {
            Umeng.Analytics.Event("OnBtn_" + btnId);
        }
    }

    public override void OnBtnFirstTime(string btnId)
    {
        if (!Application.isEditor)
        {
            Umeng.Analytics.Event("OnBtnFirstTime_" + btnId);
        }
    }
}
