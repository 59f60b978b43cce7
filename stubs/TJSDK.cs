// Stand-in for the TJ ad, billing and analytics SDK (TJAds, TJSDKBase, TJCfg, TJApp, PushIconPanel, Commit): logs and records.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace TJ.DevKit
{
    public enum EventType
    {
        发放奖励, // reward granted
        没有广告  // no ad ready
    }
}

public static class TJCfg
{
    // This build shows ads.
    public static bool adOpen = true;
}

public static class TJApp
{
    public static void Quit()
    {
        Debug.Log("[sdk] quit");
        Application.Quit();
    }
}

public static class TJAds
{
    public enum Place { Top, Bottom }

    public class Param
    {
        public Place place = Place.Bottom;
        public Dictionary<TJ.DevKit.EventType, Action> cbi = new Dictionary<TJ.DevKit.EventType, Action>();
        public bool extraAd;
    }

    // Whether a reward ad is ready; only a test sets it false.
    public static bool RewardReady = true;

    public static void ShowNormal(Param param)
    {
        Debug.Log("[ad] interstitial");
    }

    public static void ShowBanner(Param param)
    {
        Debug.Log("[ad] banner at " + param.place);
    }

    public static void RemoveBanner(Param param)
    {
        Debug.Log("[ad] banner removed");
    }

    // The reward ad plays to its end and grants the reward, or reports that none is ready.
    public static void ShowReward(Param param)
    {
        var result = RewardReady ? TJ.DevKit.EventType.发放奖励 : TJ.DevKit.EventType.没有广告;
        Debug.Log("[ad] reward video: " + result);
        if (param.cbi.TryGetValue(result, out Action callback) && callback != null)
        {
            callback();
        }
    }
}

public class TJSDKBase
{
    static TJSDKBase instance;

    public static TJSDKBase Instance => instance ??= new TJSDKBase();

    // What a purchase answers; only a test sets it true.
    public static bool PayResult = false;

    public string LastToast { get; private set; }

    // Analytics events in order: a name, or "start_level X" / "fail_level X".
    public List<string> Events { get; } = new List<string>();

    public void ShowToast(string text)
    {
        LastToast = text;
        Debug.Log("[toast] " + text);
    }

    public void PayAndroid(string id, string name, string desc, Action<bool> callback)
    {
        Debug.Log("[pay] " + id + " " + name + ": " + (PayResult ? "paid" : "unpaid"));
        callback?.Invoke(PayResult);
    }

    public bool IsIncentReady() => TJAds.RewardReady;

    public void AnalyzeEvent(string name) => Record(name);

    public void AnalyzeStartLevel(string level) => Record("start_level " + level);

    public void AnalyzeFailLevel(string level) => Record("fail_level " + level);

    void Record(string entry)
    {
        Events.Add(entry);
        Debug.Log("[analytics] " + entry);
    }
}

// The SDK's cross-promotion icon.
public class PushIconPanel
{
    static PushIconPanel instance;

    public static PushIconPanel Instance => instance ??= new PushIconPanel();

    public void PushIconClose()
    {
        Debug.Log("[sdk] cross-promotion icon closed");
    }

    public void PushClick()
    {
        Debug.Log("[sdk] cross-promotion icon clicked");
    }
}

// The SDK's rate-us prompt.
public class Commit
{
    static Commit commit;

    public static Commit instance => commit ??= new Commit();

    public void CommitShow()
    {
        Debug.Log("[sdk] rate-us prompt");
    }
}
