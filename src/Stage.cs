/*
 * While the game runs, moves BG down at RiseSpeed. It hands over once when BG's local y reaches
 * -Height, and destroys the stage 20 units lower. A hand-over counts the stage, then picks the
 * next challenge stage or the pass panel, a level pass with unlock, or a random stage.
 */
using UnityEngine;

/// <summary>
/// 一段场景：游戏进行时BG以上升速度下移
/// BG下移Height后交接下一段，移出屏幕后销毁
/// </summary>
public class Stage : MonoBehaviour
{
    public GameObject BG;
    //第一段35，其余25
    public float Height = 25;
    private bool handedOn;

    void Start()
    {
        //归入EnemyGroup，游戏初始化时一并清除
        transform.SetParent(GameCtrl.EnemyGroup);
    }

    void Update()
    {
        if (!GameCtrl.Bo_GameStart)
        {
            return;
        }
        BG.transform.localPosition += Vector3.down * GameCtrl.RiseSpeed * Time.deltaTime;
        // With Height 25, the hand-over fires at local y -25 and the stage is destroyed below -45.
        if (BG.transform.localPosition.y < -Height - 20)
        {
            Destroy(gameObject);
        }
        else if (!handedOn && BG.transform.localPosition.y <= -Height)
        {
            handedOn = true;
            HandOn();
        }
    }

    void HandOn()
    {
        GameCtrl.StageNum++;
        if (GameManager.CurrentGameMode == GameManager.LevelModeEnum.ChallengeMode)
        {
            // Challenge mode advances through the configured stages; a false result from
            // CreateStage means the level has none left.
            GameCtrl.CurrentStageIndex++;
            if (!GameCtrl.instance.CreateStage(GameCtrl.CurrentStageIndex))
            {
                //挑战关卡爬完
                GameCtrl.Bo_GameStart = false;
                GameScene.instance.ChallengePassLevelPanelShow();
            }
            return;
        }
        //关卡、疯狂模式：越过的段数达到该关的段数即过关
        GameManager.CrossCount++;
        // E.g. with a 4-stage level, the hand-over that raises CrossCount to 4 passes the level;
        // endless mode never passes.
        if (GameManager.CurrentGameMode != GameManager.LevelModeEnum.EndLessMode
            && GameManager.CrossCount >= LevelsConfig.mInstance.GetSelectLevelLength(GameManager.CurrentSelectLevelIndex))
        {
            GameManager.HasPassLevel = true;
            if (GameManager.CurrentGameMode == GameManager.LevelModeEnum.LevelMode)
            {
                // Unlocks the next index in the store for the current mode, either level or crazy.
                GameManager.SetUnlockLevel(GameManager.CurrentSelectLevelIndex + 1);
            }
            else
            {
                GameManager.SetCrazyUnlockLevel(GameManager.CurrentSelectLevelIndex + 1);
            }
            GameCtrl.instance.PassLevel();
            return;
        }
        GameCtrl.instance.CreatStage(GameCtrl.instance.GetRandomStageID());
    }
}
