/*
 * Helpers for whole seconds since 1970-01-01 (the fraction is truncated) and for a coroutine that
 * runs an action after a delay.
 */
using System;
using System.Collections;
using UnityEngine;

public static class MyFunction
{
    //1970年起的秒数
    public static int ConvertDateTimeInt(DateTime time)
    {
        return (int)(time - new DateTime(1970, 1, 1)).TotalSeconds;
    }

    //延时执行
    public static IEnumerator DelayDo(Action action, float delay)
    {
        yield return new WaitForSeconds(delay);
        action();
    }
}
