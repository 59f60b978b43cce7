/*
 * Result and start panel that sets a heading from the current mode and HasPassLevel, shows the
 * score and starts endless, level, crazy or challenge play. Each enable branches on whether
 * Objs[1] is active. When it is, a higher score is saved as the record, the menu is moved back to
 * the origin and an interstitial may show. When it is not, the ad button and scroll view are
 * hidden. OnDisable turns Objs[1] back on, so the next enable takes the first branch unless
 * something turns it off in between. Title ads use their own daily counter and timer, polled every
 * frame.
 */
using Selrelia.Tools.UI;
using System;
using DG.Tweening;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class TitleScene : SceneCtrl {
    public static TitleScene instance = null;

    public Text GameTitle;
    public GameObject[] Objs;
    public Sprite[] BgmSprite;
    public GameObject ShopBtn;
    public GameObject ShareBtn;

    public GameObject TitleMenu;
    public GameObject TitleScrollRect;

    public LevelActiveUI levelActiveUI;

    //游戏分数
    public Text titelScoreTxt;

    //记录破纪录
    public static bool IsRecordBreaking = false;

    public List<Stage> levesList = new List<Stage>();
    public List<int> levesId = new List<int>();

    public GameObject BtnObj;
    public GameObject PriceObj;
    public Text BtnText;


    private bool _own;
    private int _id;
    //观看广告
    public GameObject WatchAdBtn;
    public Text WatchAdText;
    public Text LeftTimeText;

    private void Awake() {
        // The share and shop buttons are hidden each time the panel wakes.
        instance = this;
        ShareBtn.SetActive(false);
        ShopBtn.SetActive(false);
    }

    private void ShowGoldTip() {
    }

    public void CheckBtn(int id)
    {
    }

    public void Select()
    {
    }

    /// <summary>
    /// 观看广告
    /// </summary>
    public void WatchAdBtnClick()
    {
        // Gold is drawn as 10 to 19 before the ad plays. The title count is checked both before
        // asking for the ad and again when the reward arrives.
        int addCoin = UnityEngine.Random.Range(10, 20);
        if (GameManager.WatchTitleAdCountEveryDay <= 5)
        {
            TJAds.Param param = new TJAds.Param();
            param.cbi.Add(TJ.DevKit.EventType.发放奖励, () =>
            {
                if (GameManager.WatchTitleAdCountEveryDay <= 5)
                {
                    GameManager.Gold += addCoin;
                    GameManager.WatchTitleAdCountEveryDay += 1;
                    TimeManage.SignTitleNow();
                    TimeManage.SetTitleMinuteTargetTime();

                    // RefeshWatchAdShow can zero the count when CheckTitleReceiveEnable is true,
                    // so the five-ad check below reads the value after that reset.
                    RefeshWatchAdShow();

                    if (GameManager.WatchTitleAdCountEveryDay >= 5)
                    {
                        WatchAdBtn.SetActive(false);
                    }
                    else
                    {
                        WatchAdBtnShow();
                    }
                    TJSDKBase.Instance.ShowToast("恭喜您获得" + addCoin + "金币");
                }
            });
            param.cbi.Add(TJ.DevKit.EventType.没有广告, () =>
            {
            });

            TJAds.ShowReward(param);
        }
    }

    public void WatchAdBtnShow()
    {
        WatchAdBtn.gameObject.SetActive(true);
    }

    public void RefeshWatchAdShow()
    {

        // Title ads keep a counter separate from the skin shop's WatchAdCountEveryDay, and the
        // label is cleared instead of showing a count.
        if (TimeManage.CheckTitleReceiveEnable())
        {
            GameManager.WatchTitleAdCountEveryDay = 0;
        }

        if (GameManager.WatchTitleAdCountEveryDay < 5)
        {
            WatchAdBtnShow();
        }
        else
        {
            WatchAdBtn.gameObject.SetActive(false);

        }
        WatchAdText.text = "";
    }

    public void CheckEnableWatchAdBtn()
    {

        // Called from Update on every frame. While TitleLeftTime is positive and fewer than five
        // title ads were watched, the button is locked and the seconds left are shown.
        if (TimeManage.TitleLeftTime() > 0 && GameManager.WatchTitleAdCountEveryDay < 5)
        {
            LeftTimeText.gameObject.SetActive(true);
            WatchAdBtn.GetComponent<Button>().interactable = false;
            LeftTimeText.text = "还剩" + TimeManage.TitleLeftTime() + "秒";
        }
        else
        {
            WatchAdBtn.GetComponent<Button>().interactable = true;
            LeftTimeText.gameObject.SetActive(false);
        }



    }
    void Update()
    {
        CheckEnableWatchAdBtn();
    }

    void OnEnable()
    {
        // Crazy and level modes pick the game-over or next-level-unlocked heading from
        // HasPassLevel. Endless mode always shows game over, and other modes keep the previous
        // heading.
        if (GameManager.CurrentGameMode == GameManager.LevelModeEnum.CrzayMode)
        {
           
            if (!GameManager.HasPassLevel)
            {
                GameTitle.text = "游戏结束";
            }
            else
            {
                GameTitle.text = "下一关已经解锁";
            }

            
        }

        if (GameManager.CurrentGameMode == GameManager.LevelModeEnum.LevelMode)
        {
           
            if (!GameManager.HasPassLevel)
            {
                GameTitle.text = "游戏结束";
            }
            else
            {
                GameTitle.text = "下一关已经解锁";
            }

            
        }


        if (GameManager.CurrentGameMode == GameManager.LevelModeEnum.EndLessMode)
        {
            GameTitle.text = "游戏结束";
        }

        //记录破纪录

        if (GameManager.Score > GameManager.ScoreRecord)
        {
            // The flag is set before ScoreRecord is raised below, so it still reports a new best
            // after the record is saved.
            IsRecordBreaking = true;
        }
        else
        {
            IsRecordBreaking = false;
        }

        titelScoreTxt.text = "得分：" + GameManager.Score.ToString();


        // The record is saved only when Objs[1] is active. For example, Score 120 against
        // ScoreRecord 100 sets IsRecordBreaking and then stores 120.
        if (Objs[1].activeSelf)
        {
            if (GameManager.Score>GameManager.ScoreRecord)
            {
                GameManager.ScoreRecord = GameManager.Score;
            }
        }

        RefeshWatchAdShow();

        // With Objs[1] active, TitleMenu returns to the origin, Commit.instance.CommitShow runs,
        // and an interstitial shows unless GameManager.IsNoAD is true.
        if (Objs[1].activeSelf)
        {
            Debug.Log("游戏结束，显示插屏");
            TitleMenu.transform.localPosition = new Vector2(0, 0);
            Commit.instance.CommitShow();

            if (!GameManager.IsNoAD())
            {
                TJAds.ShowNormal(new TJAds.Param());
            }

            PushIconPanel.Instance.PushClick();
        }
        if (!Objs[1].activeSelf)
        {

            // These hides override what RefeshWatchAdShow just set.
            WatchAdBtn.gameObject.SetActive(false);
            TitleScrollRect.gameObject.SetActive(false);
            PushIconPanel.Instance.PushClick();
        }

        Debug.Log("----TitleScene--------OnEnable--------");
    }

    void OnDisable()
    {

        
            // The push icon is closed only in the inactive case, then Objs[1] is turned back on
            // for the next enable.
            if (!Objs[1].activeSelf)
            {
                PushIconPanel.Instance.PushIconClose();
            }
            Objs[1].SetActive(true);
    }

    /// <summary>
    /// 转到主菜单场景
    /// </summary>
    public void ChangeToGame()
    {
        // ChangeToGame and EndLessModeBtnClick apply the same endless setup: rise speed 2.2,
        // HasPassLevel cleared and mode set, then the Game scene.
        GameCtrl.RiseSpeed = 2.2f;
        GameManager.HasPassLevel = false;
        GameManager.CurrentGameMode = GameManager.LevelModeEnum.EndLessMode;
        SceneManager.instance.ChangeTo(SceneManager.SceneName.Game);

        TJSDKBase.Instance.AnalyzeEvent("endless_pattern");
    }

    /// <summary>
    /// 气球选择
    /// </summary>
    public void OpenSkinShop()
    {
        SceneManager.instance.OpenScene(SceneManager.SceneName.SkinShop);
        PushIconPanel.Instance.PushIconClose();
    
    }

    /// <summary>
    /// 游戏说明
    /// </summary>
    public void OpenExplanation()
    {
        SceneManager.instance.OpenScene(SceneManager.SceneName.Explanation);
        PushIconPanel.Instance.PushIconClose();

        TJSDKBase.Instance.AnalyzeEvent("new_menu");
    }

    public void OpenGoldShop()
    {
        
        SceneManager.instance.OpenScene(SceneManager.SceneName.GoldShop);
        TJSDKBase.Instance.AnalyzeEvent("shop_menu");


    }
    /// <summary>
    /// 打开礼包
    /// </summary>
    public void OpenGift()
    {
        SceneManager.instance.OpenScene(SceneManager.SceneName.Gift);

        PushIconPanel.Instance.PushIconClose();

        TJSDKBase.Instance.AnalyzeEvent("gift_menu");
    }

    /// <summary>
    /// 打开音乐开关
    /// </summary>
    public void BgmSwitch()
    {
        AudioManager.MusicSwitch = !AudioManager.MusicSwitch;
        if (AudioManager.MusicSwitch)
        {
            // Sprite 0 marks music on and sprite 1 marks it off. The BgmBtn child is found by name
            // on each toggle.
            gameObject.transform.Find("BgmBtn").GetComponent<Image>().sprite = BgmSprite[0];
        }
        else
        {
            gameObject.transform.Find("BgmBtn").GetComponent<Image>().sprite = BgmSprite[1];
        }
        Debug.Log("声音是否打开" + AudioManager.MusicSwitch);
    }

    public void ShareGame()
    {
        Debug.Log("开始分享");
        TJSDKBase.Instance.AnalyzeEvent("link_menu");
    }

   

    public void EndLessModeBtnClick()
    {
         GameCtrl.RiseSpeed = 2.2f;
        GameManager.HasPassLevel = false;
        GameManager.CurrentGameMode = GameManager.LevelModeEnum.EndLessMode;
        SceneManager.instance.ChangeTo(SceneManager.SceneName.Game);

        TJSDKBase.Instance.AnalyzeEvent("endless_pattern");
    }

    public void LevelModeBtnClick()
    {
        // The level and crazy buttons only set rise speed (2.2 and 4.0) and clear HasPassLevel
        // before opening their select panel; they do not set the game mode.
        GameCtrl.RiseSpeed = 2.2f;
        GameManager.HasPassLevel = false;
        SceneManager.instance.OpenScene(SceneManager.SceneName.SelectLevelPanel);

       
        TJSDKBase.Instance.AnalyzeEvent("level_pattern");
    }

    public void CrazyModeBtnClick() {
        GameCtrl.RiseSpeed = 4.0f;
        GameManager.HasPassLevel = false;
        SceneManager.instance.OpenScene(SceneManager.SceneName.SelectCrazyPanel);

        TJSDKBase.Instance.AnalyzeEvent("crazy_pattern");
    }

    public void ChallengeModeBtnClick()
    {
        // Progress, level index and the selected challenge index are reset before LoadLevels reads
        // CurrentSelectLevelIndex, and the two entry flags are set after ChangeTo.
        GameCtrl.instance.LoadLoading();
        GameCtrl.RiseSpeed = 2.2f;
        GameManager.HasPassLevel = false;
        GameManager.HasPlayParticle = false;
        GameManager.CurrentGameMode = GameManager.LevelModeEnum.ChallengeMode;
        GameManager.LevelProgress = 0;
        MonoSingleMode<RiseProgressControler>.mInstance.SetRiseProgressBeginPosition();
        MonoSingleMode<LevelsConfig>.mInstance.ResetLevelIndex();
        GameManager.CurrentSelectLevelIndex = GameManager.GetCurrentSelectLevelIndexPrefs();
        SceneManager.instance.ChangeTo(SceneManager.SceneName.Game);
        GameManager.HasEnterStageBeginLocalPositionFlag = true;
        GameManager.FirstEnterChallengeLevelFlag = true;

        TJSDKBase.Instance.AnalyzeEvent("challenge_pattern");
        TJSDKBase.Instance.AnalyzeStartLevel("ChallengeLevel" + GameManager.CurrentSelectLevelIndex);
        LoadLevels();
        int i = 0;
        // The int tween only counts from 0 to 1 over 4 seconds, acting as a timer before
        // Bo_GameStart is set.
        DOTween.To(() => i, x => i = x, 1, 4f).OnComplete(() =>
        {
            GameCtrl.Bo_GameStart = true;
        });
    }

    public void LoadLevels()
    {
        levesList.Clear();
        levesId.Clear();
        // Fills up to four stage slots. When GetLevel returns -3 and the rise speed is positive,
        // the game stops and the all-passed panel shows. A -2 stops loading, a -1 skips the slot,
        // and any other value creates a stage.
        for (int i = 0; i < 4; i++)
        {
            Debug.Log("处在挑战模式");
            int level = MonoSingleMode<LevelsConfig>.mInstance.GetLevel(GameManager.CurrentSelectLevelIndex);
            if (level == -3 && GameCtrl.instance.GetRiseSpeed() > 0)
            {


                GameCtrl.instance.StopGameSpeed();

                GameScene.instance.ChallengePassAllLevelPanelShow();
                Debug.Log("挑战模式通过所有关了");
                return;
            }
            else if (level == -2)
            {
                Debug.Log("挑战模式通过了所有的关卡");
                return;
            }
            else if (level == -1)
            {
                continue;
            }
            int pLength = GameCtrl.instance.PrefStage.Length;
            // Out-of-range levels are replaced at random. With 10 prefabs, a level above 8 becomes
            // 1 to 8, because the top of Random.Range is left out, and index 9 is kept for the
            // fourth slot.
            if (level > pLength - 2)
            {
                level = UnityEngine.Random.Range(1, (pLength - 1));
            }
            // Only the first slot passes true to CreateStage, and the fourth always uses the last
            // prefab whatever GetLevel returned.
            if (i == 0)
            {
                GameCtrl.instance.CreateStage(level, true);
            }
            else
            {
                if (i == 3)
                {
                    level = pLength - 1;
                }
                GameCtrl.instance.CreateStage(level, false);
            }
            levesId.Add(level);

        }
        GameCtrl.CurrentStageIndex = -1;
    }

    public void LoadLevelsById()
    {
        // Returns at once when levesList is empty, leaving the existing stages in place.
        if (levesList.Count <= 0)
        {
            return;
        }
        // The ids are copied first because levesId is cleared and refilled during the rebuild.
        List<int> ids = new List<int>();
        for (int x = 0; x < levesId.Count; x++)
        {
            ids.Add(levesId[x]);
        }
        for (int x = 0; x < levesList.Count; x++)
        {
            if (levesList[x] != null)
            {
                Debug.Log("场景名：" + x + "--------" + levesList[x].gameObject.name);
                // DestroyImmediate removes the old stages before the new ones are created below.
                DestroyImmediate(levesList[x].gameObject);
            }
        }
        levesId.Clear();
        levesList.Clear();

        int localCount = ids.Count;

        Debug.Log("剩余：" + ids.Count);
        // stageY is set back to 28 so each rebuild starts CreateStage from the same value.
        GameCtrl.instance.stageY = 28.0f;
        for (int i = 0; i < ids.Count; i++)
        {

            int level = ids[i];
            Debug.Log("处在挑战模式" + ids[i]);
            if (level == -1)
            {
                continue;
            }
            int pLength = GameCtrl.instance.PrefStage.Length;
            if (level > pLength - 2)
            {
                level = UnityEngine.Random.Range(1, (pLength - 1));
            }
            // The last saved id is always swapped for the last prefab, as in the fourth slot of
            // LoadLevels, and here every stage is created with false.
            if (i == (localCount - 1))
            {
                level = pLength - 1;
            }

            GameCtrl.instance.CreateStage(level, false);

            levesId.Add(level);
        }
        GameCtrl.CurrentStageIndex = -1;
        int z = 0;
        DOTween.To(() => z, x => z = x, 1, 4f).OnComplete(() =>
        {
            GameCtrl.Bo_GameStart = true;
        });

    }

}
