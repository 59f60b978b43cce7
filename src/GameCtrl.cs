/*
 * Drives a climbing run: it loads stage prefabs, spawns or activates stage instances, adds score
 * over time while the run is active, and handles game over, revive and level pass. GameStart,
 * GameOver and GameInit are reached through static Action events that each enabled instance
 * subscribes to. Stage bookkeeping is shared state: StageIDList records spawned prefab ids,
 * StageNum counts stages, and TitleScene.instance.levesList holds pre-created inactive stages that
 * CreateStage(int) activates by index. A revive replays the last recorded stage, while a full
 * reset clears the history and spawns stage 0.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System;
using DG.Tweening;
using UnityEngine.UI;

public class GameCtrl : MonoBehaviour
{
    /// <summary>
    /// Static, so StopGameSpeed and RecoveryReGameSpeed change it for every reader. Scoring pauses
    /// while it is 0, and 2.2 is the value restored.
    /// </summary>
    public static float RiseSpeed = 2.2f;
    public static GameCtrl instance;

    public static Transform EnemyGroup;
    /// <summary>
    /// true makes the next GameInit a full reset; false makes it rebuild the run after a revive.
    /// </summary>
    public static bool Bo_GameRevive=true;

    public Stage[] PrefStage;
    private float score;
    public static Stage CurrentStage;
    public Stage CURSTAGE;
    public static int StageNum;
    public static int CurrentStageIndex;
    public static bool Bo_GameStart;

    public static Action GameInitEvent;
    public static Action GameStartEvent;
    public static Action GameOverEvent;

    public Vector2 screenPosY;

    public GameObject loadingObj;

    private List<int> StageIDList = new List<int>();

    private List<int> TotalIDList = new List<int>();
    public float stageY = 28;
    void Awake()
    {
        // Prefabs named Stage0 through Stage16 under Resources/Prefab fill the 17 slots by index.
        PrefStage = new Stage[17];
        for (int i = 0; i < 17; i++)
        {
            PrefStage[i] = Resources.Load<Stage>("Prefab/Stage" + i);
        }
        instance = this;
        GameInit();
        // World position of the top-centre screen edge; assigning the Vector3 to a Vector2 keeps x
        // and y.
        screenPosY = Camera.main.ScreenToWorldPoint(new Vector3(Screen.width / 2, Screen.height, 0));
    }

    private void OnEnable()
    {
        GameStartEvent += GameStart;
        GameOverEvent += GameOver;
        GameInitEvent += GameInit;
    }

    private void OnDisable()
    {
        GameStartEvent -= GameStart;
        GameOverEvent -= GameOver;
        GameInitEvent -= GameInit;
    }

    void Update()
    {
        if (Bo_GameStart)
        {
            if (RiseSpeed > 0)
            {
                // Ten points per second: after 3.5 s of running, score is 35 and GameManager.Score
                // receives 35.
                score += Time.deltaTime * 10;
                GameManager.Score = (int)score;
            }
        }
    }

    public enum EnemyStyle
    {
        Sleep,
        Obstacle,
        Awake
    }

    void GameInit()
    {
        // A fresh EnemyGroup replaces the old one on every init, so enemies from the previous run
        // are destroyed with it.
        if (EnemyGroup != null)
        {
            Destroy(EnemyGroup.gameObject);
        }
        EnemyGroup = new GameObject("EnemyGroup").transform;
        EnemyGroup.SetParent(transform);

        if (!Bo_GameRevive)
        {
            if (CurrentStage != null)
            {
                // While the current stage background is still above local y -10, the stage is
                // rolled back: its id is dropped and the level index is decremented, so the replay
                // repeats that stage.
                if (CurrentStage.BG.transform.localPosition.y > -10)
                {
                    StageNum--;
                    StageIDList.RemoveAt(StageIDList.Count - 1);
                    LevelsConfig.CurrentLevelIndex--;
                    Debug.Log("-LevelsConfig.CurrentLevelIndex:" + LevelsConfig.CurrentLevelIndex);
                    LevelsConfig.mInstance.SetCurrentLevelIndex(LevelsConfig.CurrentLevelIndex);
                    RiseProgressControler.mInstance.ReviveReSetMoreHalfPositionProgress();
                }
            }
            StageNum--;

            RiseProgressControler.mInstance.ReviveReSetLessHalfPositionProgress();
            // CreateStage(0) returns true when a pre-created stage exists at index 0 and activates
            // it; otherwise the last recorded stage id is spawned again.
            if (!CreateStage(0))
            {
                //非挑战模式：重新生成复活的那一段并继续
                CreatStage(StageIDList[StageIDList.Count - 1]);
                Bo_GameStart = true;
            }
        }
        else
        {
            // Full reset: score, revive flag, stage count and id history start over, and stage 0
            // is spawned.
            score = 0;
            Bo_GameRevive = true;
            StageNum = 0;

            StageIDList.Clear();
            CreatStage(0);
        }
    }

    public void GameStart()
    {        
        GameManager.Score = 0;
        //挑战模式在加载界面之后开始
        Bo_GameStart = GameManager.CurrentGameMode != GameManager.LevelModeEnum.ChallengeMode;
    }

    void GameOver()
    {
        Bo_GameStart = false;
        RiseProgressControler.mInstance.StopProgress();
        StartCoroutine(IE_GameOver());        
    }

    IEnumerator IE_GameOver()
    {
        yield return new WaitForSeconds(1.5f);
        if (Bo_GameRevive)
        {
            // && binds tighter than ||, so revive is offered when more than one stage was reached,
            // or on the first stage once its background has dropped below local y -10.
            if (CurrentStage.BG.transform.localPosition.y < -10 && StageNum == 1 || StageNum > 1)
            {
                // With ads on, the revive screen takes over; without them, the run resets and
                // returns to the title.
                if (TJCfg.adOpen)
                {
                    SceneManager.instance.OpenScene(SceneManager.SceneName.Revive);
                }
                else
                {
                    Bo_GameRevive = true;
                    GameInitEvent.Invoke();
                    SceneManager.instance.ChangeTo(SceneManager.SceneName.Title, null);
                }
                
                yield break;
            }
        }
        // No revive: reset the flag, return to the title, report a challenge failure, and destroy
        // every pre-created stage before GameInit spawns stage 0.
        Bo_GameRevive = true;
        SceneManager.instance.ChangeTo(SceneManager.SceneName.Title, null);
        if (GameManager.CurrentGameMode == GameManager.LevelModeEnum.ChallengeMode)
        {
            TJSDKBase.Instance.AnalyzeFailLevel("ChallengeLevel" + GameManager.CurrentSelectLevelIndex);
        }

        for (int i = 0; i < TitleScene.instance.levesList.Count; i++)
        {
            if (TitleScene.instance.levesList[i] != null)
            {
                Debug.Log("场景名：" + i + "--------" + TitleScene.instance.levesList[i].gameObject.name);
                DestroyImmediate(TitleScene.instance.levesList[i].gameObject);
            }
        }

        TitleScene.instance.levesList.Clear();
        GameInitEvent.Invoke();
    }
    public int GetRandomStageID()
    {
        // The pool of ids 1 to Length-1 is refilled only when empty, and each call removes the id
        // it returns, so no id repeats until the pool runs out.
        if (TotalIDList.Count == 0)
        {
            for (int i = 1; i < PrefStage.Length; i++)
            {
                TotalIDList.Add(i);
            }
        }
        int _randomIndex = UnityEngine.Random.Range(0, TotalIDList.Count);
        // The pick is pulled below the last index. With 4 ids left, a roll of 3 becomes 2, so the
        // pool's last id is not returned while more than one remains. With one id left, the index
        // becomes -1 and is raised to 0.
        if(_randomIndex>=TotalIDList.Count-1)
        {
            _randomIndex = TotalIDList.Count - 2;
            Debug.Log("-----最后一关----------");
        }
        if (_randomIndex < 0)
        {
            _randomIndex = 0;
        }
        Debug.Log(_randomIndex + "关卡ID");
        int _id = TotalIDList[_randomIndex];
        TotalIDList.RemoveAt(_randomIndex);
        return _id;
    }

    public void LoadLoading()
    {
        loadingObj.SetActive(true);
    }

    public void CreatStage(int id)
    {
        // Each spawn is recorded so a revive can respawn the latest id; the stage is placed at y
        // 10.
        StageIDList.Add(id);
        CurrentStage = Instantiate(PrefStage[id],
            new Vector3(0, 10, 0),
            Quaternion.identity);
        CURSTAGE = CurrentStage;
    }

    public void CreateStage(int index, bool isFirst)
    {
        StageIDList.Add(index);

        Stage stage;
        if (isFirst)
        {
            // The first stage sits at y 28 and each later call adds 25, so the third call places a
            // stage at y 78. Stages start inactive in levesList until CreateStage(int) activates
            // them.
            stageY = 28;
            stage = Instantiate(PrefStage[index],
           new Vector3(0, stageY, 0),
           Quaternion.identity);
        }
        else
        {
            stageY += 25;
            stage = Instantiate(PrefStage[index],
           new Vector3(0, stageY, 0),
           Quaternion.identity);
        }

        stage.gameObject.SetActive(false);
       
        TitleScene.instance.levesList.Add(stage);
    }

    public bool CreateStage(int levelIndex)
    {
        // Activates a pre-created stage, moves it to spawn height y 10 and starts the run; returns
        // false when the index is past the list. For any index above 0, the first entry of levesId
        // is removed.
        if (levelIndex < TitleScene.instance.levesList.Count && TitleScene.instance.levesList != null)
        {
            CurrentStage = TitleScene.instance.levesList[levelIndex];
            CURSTAGE = CurrentStage;
            Bo_GameStart = true;

            CurrentStage.gameObject.SetActive(true);
            CurrentStage.transform.position = new Vector3(0, 10, 0);

            if ((levelIndex - 1) >= 0)
            {
                TitleScene.instance.levesId.RemoveAt(0);//第一关没用
            }
            return true;
        }
        return false;
    }

    public void PassLevel()
    {
        Bo_GameStart = false;
        StartCoroutine(IE_GamePassLevelInit());
    }

    IEnumerator IE_GamePassLevelInit()
    {
        // After a brief delay, resets the run as a full GameInit does, returns to the title, then
        // spawns stage 0.
        yield return new WaitForSeconds(0.01f);
        if (EnemyGroup != null)
        {
            Destroy(EnemyGroup.gameObject);
        }
        EnemyGroup = new GameObject("EnemyGroup").transform;
        EnemyGroup.SetParent(transform);
        score = 0;
        Bo_GameRevive = true;
        StageNum = 0;
        StageIDList.Clear();
        SceneManager.instance.ChangeTo(SceneManager.SceneName.Title, null);
        CreatStage(0);
    }

    public void StopGameSpeed()
    {
        // A speed of 0 also freezes scoring in Update.
        RiseSpeed = 0;
    }

    public void RecoveryReGameSpeed()
    {
        RiseSpeed = 2.2f;
    }

    public float GetRiseSpeed()
    {
        return RiseSpeed;
    }

    public void DelayShowInster()
    {
        // After 0.5 s, an interstitial is shown unless ads were removed.
        StartCoroutine(MyFunction.DelayDo(() =>
        {
            if (!GameManager.IsNoAD())
            {
                Debug.Log("延时展示cp");
                TJAds.ShowNormal(new TJAds.Param());
            }
        },0.5f));
    }
    void OnDestroy()
    {
        this.PrefStage = null;
    }
}
