/*
 * Sets only the local x of a RectTransform, keeping its y and z.
 */
using UnityEngine;

public static class DateSetting
{
    public static void SetLocalPositionX(RectTransform rect, float x)
    {
        Vector3 position = rect.localPosition;
        position.x = x;
        rect.localPosition = position;
    }
}
