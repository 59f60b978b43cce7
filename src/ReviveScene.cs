/*
 * Shows a 9.9-second revive countdown after game over. Update drains the timer, fills the ring and
 * pops in the No button after about 2 seconds. At zero it calls TimeOver. Continue revives through
 * a rewarded ad on Android, and immediately on platforms other than iPhone and Android. It resets
 * the revive flag, reloads levels and rebuilds stage 0. No and TimeOver return to Title and report
 * a challenge-mode failure.
 */
using DG.Tweening;
using System;
using TJ.DevKit;
using UnityEngine;
using UnityEngine.UI;

public class ReviveScene : SceneCtrl
{
    public Text TimeText;
    public Image TimeCircle;
    public GameObject NoObj;

    public Image continueImg;

    private float LeftTime;
    private bool HasWatchAd;

    private void OnEnable()
    {
        // Resets on every enable. DOKill stops any scale tween still running before the No button
        // is hidden at scale 0.
        LeftTime = 9.9f;
        HasWatchAd = false;
        NoObj.transform.DOKill();
        NoObj.transform.localScale = Vector3.zero;
    }

    private void Update()
    {
        if (LeftTime > 0)
        {
            LeftTime -= Time.deltaTime;
            TimeCircle.fillAmount = LeftTime / 9.9f;
            // Fires once LeftTime drops under 8, about 1.9 s in, while the scale is still exactly
            // 0. After the pop starts the scale leaves 0, so it is not retriggered.
            if (NoObj.transform.localScale.x == 0 && LeftTime < 8)
            {
                NoObj.transform.DOScale(Vector3.one * 0.01f, 0.2f).SetEase(Ease.OutBack);
            }
        }
        else
        {
            // Runs on every frame while LeftTime is at or below zero, since nothing here raises it
            // again.
            TimeOver();
        }
        // Shows whole seconds rounded up: 9.9 displays 10 and 0.5 displays 1.
        TimeText.text = ((int)LeftTime + 1).ToString();
    }

    public void Continue()
    {
        HasWatchAd = true;
        Debug.Log("游戏结束，看广告可以继续");
        // HasWatchAd ends up reflecting rewarded-ad readiness. When it is true, TimeOver does not
        // return to Title.
        if (TJSDKBase.Instance.IsIncentReady())
        {
            HasWatchAd = true;
        }
        else
        {
            HasWatchAd = false;
        }

        GameCtrl.instance.LoadLoading();
        switch (Application.platform)
        {
            // On iPhone, Continue only loads the loading screen and logs the analytics event.
            case RuntimePlatform.IPhonePlayer:
                break;
            case RuntimePlatform.Android:

                TJAds.Param param = new TJAds.Param();
                // The revive runs only when the SDK raises the reward event. A missing ad instead
                // shows a toast.
                param.cbi.Add(TJ.DevKit.EventType.发放奖励, () =>
                  {
                      GameCtrl.Bo_GameRevive = false;
                      SceneManager.instance.CloseScene(SceneManager.SceneName.Revive);
                      TitleScene.instance.LoadLevelsById();
                      GameCtrl.GameInitEvent();
                      GameCtrl.CurrentStageIndex = 0;
                      GameCtrl.instance.CreateStage(0);
                  });
                param.cbi.Add(TJ.DevKit.EventType.没有广告, () =>
                {
                    TJSDKBase.Instance.ShowToast("暂无广告，请稍后尝试");
                });
                param.extraAd = false;
                TJAds.ShowReward(param);
                break;

            default:
                GameCtrl.Bo_GameRevive = false;
                TitleScene.instance.LoadLevelsById();
                GameCtrl.GameInitEvent();
                GameCtrl.CurrentStageIndex = 0;
                GameCtrl.instance.CreateStage(0);
                SceneManager.instance.CloseScene(SceneManager.SceneName.Revive);
                Debug.Log("游戏是否开始：" + GameCtrl.Bo_GameStart);
                break;
        }
        TJSDKBase.Instance.AnalyzeEvent("start_again");
    }

    public void No()
    {
        GameCtrl.GameInitEvent();
        SceneManager.instance.ChangeTo(SceneManager.SceneName.Title);
        TJSDKBase.Instance.AnalyzeEvent("start_over");
        if (GameManager.CurrentGameMode == GameManager.LevelModeEnum.ChallengeMode)
        {
            TJSDKBase.Instance.AnalyzeFailLevel("ChallengeLevel" + GameManager.CurrentSelectLevelIndex);
        }
    }

    public void TimeOver()
    {
        if (HasWatchAd)
        {
        }
        else
        {
            GameCtrl.GameInitEvent();
            SceneManager.instance.ChangeTo(SceneManager.SceneName.Title);
            if (GameManager.CurrentGameMode == GameManager.LevelModeEnum.ChallengeMode)
            {
                TJSDKBase.Instance.AnalyzeFailLevel("ChallengeLevel" + GameManager.CurrentSelectLevelIndex);
            }
        }
    }
}
