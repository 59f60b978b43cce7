/*
 * Tracks two independent ad-reward limits in PlayerPrefs, one under plain keys and one under Title
 * keys. Sign stores today's local midnight as seconds since 1970, and a later day counts as new
 * because its midnight is larger. The minute timer stores now plus 60, and LeftTime counts down to
 * it, never below 0. Missing keys read as 0, so a first run allows a reward at once.
 */
using System;
using UnityEngine;

/// <summary>
/// 看广告领金币的限制，皮肤商城与主界面分开计
/// 每天重新计数，每次领取后等待一分钟
/// </summary>
public static class TimeManage
{
    const int WaitSeconds = 60;

    public static void SignNow()
    {
        Sign("SignDay");
    }

    public static void SignTitleNow()
    {
        Sign("SignTitleDay");
    }

    //新的一天可以重新领取
    public static bool CheckReceiveEnable()
    {
        return IsNewDay("SignDay");
    }

    public static bool CheckTitleReceiveEnable()
    {
        return IsNewDay("SignTitleDay");
    }

    public static void SetMinuteTargetTime()
    {
        PlayerPrefs.SetInt("MinuteTargetTime", Now() + WaitSeconds);
    }

    public static void SetTitleMinuteTargetTime()
    {
        PlayerPrefs.SetInt("TitleMinuteTargetTime", Now() + WaitSeconds);
    }

    //距离下次可以看广告的秒数
    public static int LeftTime()
    {
        return Mathf.Max(0, PlayerPrefs.GetInt("MinuteTargetTime", 0) - Now());
    }

    public static int TitleLeftTime()
    {
        return Mathf.Max(0, PlayerPrefs.GetInt("TitleMinuteTargetTime", 0) - Now());
    }

    static int Now()
    {
        return MyFunction.ConvertDateTimeInt(DateTime.Now);
    }

    static void Sign(string key)
    {
        PlayerPrefs.SetInt(key, MyFunction.ConvertDateTimeInt(DateTime.Today));
    }

    static bool IsNewDay(string key)
    {
        return MyFunction.ConvertDateTimeInt(DateTime.Today) > PlayerPrefs.GetInt(key, 0);
    }
}
