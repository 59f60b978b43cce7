/*
 * In challenge mode, while the game runs and isn't stopped, adds RiseSpeed per second to
 * GameManager.LevelProgress. It also notes the progress where the current and previous stages
 * began. On revive, MoreHalf moves the restart mark back a stage, then LessHalf resets progress to
 * the mark and resumes.
 */
using Selrelia.Tools.UI;
using UnityEngine;

/// <summary>
/// 挑战模式爬升进度
/// GameManager.LevelProgress 随场景上升的距离增长
/// </summary>
public class RiseProgressControler : MonoSingleMode<RiseProgressControler>
{
    private bool stop;
    private Stage stage;
    //当前与上一段场景开始时的进度
    private float stageBegin;
    private float lastStageBegin;

    void Update()
    {
        if (stop || !GameCtrl.Bo_GameStart || GameManager.CurrentGameMode != GameManager.LevelModeEnum.ChallengeMode)
        {
            return;
        }
        // A stage change is noticed on the first frame with the new stage, before that frame's
        // progress is added.
        if (stage != GameCtrl.CurrentStage)
        {
            stage = GameCtrl.CurrentStage;
            lastStageBegin = stageBegin;
            stageBegin = GameManager.LevelProgress;
        }
        GameManager.LevelProgress += GameCtrl.RiseSpeed * Time.deltaTime;
    }

    public void SetRiseProgressBeginPosition()
    {
        stop = false;
        stage = GameCtrl.CurrentStage;
        stageBegin = lastStageBegin = GameManager.LevelProgress;
    }

    public void StopProgress()
    {
        stop = true;
    }

    //复活时刚进入当前段：退回上一段重新开始
    public void ReviveReSetMoreHalfPositionProgress()
    {
        stageBegin = lastStageBegin;
    }

    //复活：进度回到重新开始的那一段的起点
    public void ReviveReSetLessHalfPositionProgress()
    {
        GameManager.LevelProgress = stageBegin;
        stop = false;
    }
}
