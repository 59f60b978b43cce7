/// <summary>
/// 疯狂模式选关按钮，解锁状态与关卡模式分开保存
/// </summary>
public class CrazyItemClick : LevelItemClick
{
    /// <summary>
    /// Only the saved string "1" counts as unlocked for this item's index.
    /// </summary>
    protected override bool IsUnlock()
    {
        return GameManager.GetCrazyUnlockLevel(LevelItemIndex) == "1";
    }

    protected override void Update()
    {
        LockImage.sprite = IsUnlock() ? SelectCrazyScene.Instance.UnLockImage : SelectCrazyScene.Instance.LockImage;
    }

    /// <summary>
    /// The mode is set before Play switches to the Game screen; locked items ignore clicks.
    /// </summary>
    public override void Click()
    {
        if (!IsUnlock()) return;
        GameManager.CurrentGameMode = GameManager.LevelModeEnum.CrzayMode;
        Play();
    }
}
