/*
 * A skin cell refreshed by CheckBalloonSkinTitleItem instead of Check, because its overrides
 * replace the base Awake and OnDestroy without calling them.
 */
using System;

/// <summary>
/// 主界面气球列表中的皮肤
/// </summary>
public class UIBalloonSkinTitleItem : UIBalloonSkin
{
    public static Action CheckBalloonSkinTitleItem = delegate { };

    protected override void Awake()
    {
        CheckBalloonSkinTitleItem += Refresh;
    }

    protected override void OnDestroy()
    {
        CheckBalloonSkinTitleItem -= Refresh;
    }
}
