/*
 * Level-select button. Each frame the lock sprite follows the saved unlock flag, and clicking an
 * unlocked item records mode and level, then opens Game. Subclasses change the flag and mode
 * through the virtual members.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 关卡模式选关按钮
/// 按解锁状态显示锁图，点击已解锁的关卡进入游戏
/// </summary>
public class LevelItemClick : MonoBehaviour
{
    public int LevelItemIndex;
    public Text LevelText;
    public Image LockImage;

    public void SetLevelItemName(int num)
    {
        LevelText.text = num.ToString();
    }

    protected virtual bool IsUnlock()
    {
        return GameManager.GetUnlockLevel(LevelItemIndex) == "1";
    }

    protected virtual void Update()
    {
        LockImage.sprite = IsUnlock() ? SelectLevelScene.Instance.UnLockImage : SelectLevelScene.Instance.LockImage;
    }

    public virtual void Click()
    {
        if (!IsUnlock()) return;
        GameManager.CurrentGameMode = GameManager.LevelModeEnum.LevelMode;
        Play();
    }

    protected void Play()
    {
        GameManager.CurrentSelectLevelIndex = LevelItemIndex;
        // Stage.HandOn adds one to CrossCount per hand-over and compares it with the level's stage
        // count.
        GameManager.CrossCount = -1;
        SceneManager.instance.ChangeTo(SceneManager.SceneName.Game);
    }
}
