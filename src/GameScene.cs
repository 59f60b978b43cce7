/*
 * Runs the in-game HUD. On enable it shows the challenge progress slider only in challenge mode,
 * subscribes to the game-over flash, and starts a coroutine that waits for the Title scene before
 * raising the start event. It shows a top banner when ads are not removed. Dragging moves the
 * player circle indirectly by retargeting its joint from the touch offset, with overshoot and
 * clamped bounds. Update recomputes slider progress and the level labels every frame. The two home
 * buttons reset shared GameCtrl and GameManager state, raise the init event, hide every challenge
 * panel and switch to Title.
 */
using DG.Tweening;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class GameScene : SceneCtrl
{
    /// <summary>
    /// The circle is never positioned directly. Drag moves its Tjoint target, and its position at
    /// drag start anchors the touch offset.
    /// </summary>
    public Circle TargetCircle;
    public Image WhiteShine;
    public GameObject ScoreObj;
    public Slider LevelSliderProgress;
    public Text LeftText;
    public Text RightText;
    /// <summary>
    /// Circle world position captured in BeginDrag. Drag adds the touch movement since then to this
    /// point.
    /// </summary>
    private Vector3 StartV3;
    /// <summary>
    /// World point of the touch at drag start. Subtracting it in Drag turns the current touch into
    /// a relative offset.
    /// </summary>
    private Vector3 StartTouchV3;
    /// <summary>
    /// Assigned in Awake so other scripts can reach the live scene through GameScene.instance.
    /// </summary>
    public static GameScene instance;
    /// <summary>
    /// Index 0 is the music-on sprite and index 1 the music-off sprite, both in Awake and in
    /// BgmSwitch.
    /// </summary>
    public Sprite[] BgmSprite;
    private Vector2 targetPos = new Vector2();

    public GameObject ChallengePassLevelPanel;
    public GameObject ChallengePassFinishPanel;
    public GameObject ChallengePassAllLevelPanel;
    public GameObject Hand;
    private Vector3 HandOrgPosition;

    /// <summary>
    /// Infinite yoyo tween kept so ChallengePassFinishPanelShow can pause and restart the same
    /// instance.
    /// </summary>
    private Tweener HandTween;

    private void Awake()
    {
        GameScene.instance = this;
        if (AudioManager.MusicSwitch == true)
        {
            // Matches the button sprite to the stored music switch before the first frame.
            transform.Find("BgmBtn").GetComponent<Image>().sprite = BgmSprite[0];
        }
        else
        {
            transform.Find("BgmBtn").GetComponent<Image>().sprite = BgmSprite[1];
        }

        Debug.Log("----TitleScene--------Awake--------");
    }

    private void Start()
    {
        HandOrgPosition = Hand.transform.position;
        // Moves the hand's local X to 3 over 3 seconds and back again, with endless loops (-1).
        HandTween = Hand.transform.GetComponent<RectTransform>().DOLocalMoveX(3, 3).SetLoops(-1, LoopType.Yoyo);
        // Auto-kill is off, so Pause and Restart still act on a live tween rather than a killed
        // one.
        HandTween.SetAutoKill(false);
    }

    private void OnEnable()
    {
        if (GameManager.CurrentGameMode == GameManager.LevelModeEnum.ChallengeMode)
            LevelSliderProgress.gameObject.SetActive(true);
        else
            LevelSliderProgress.gameObject.SetActive(false);
        // Resets the slider to full on each enable. Update overwrites it from LevelProgress on the
        // next frame.
        LevelSliderProgress.value = 1;
        // Paired with the unsubscribe in OnDisable, so repeated enable and disable cycles don't
        // stack GameOver handlers.
        GameCtrl.GameOverEvent += GameOver;
        StartCoroutine(IE_EnterGame());
        Debug.Log("展示banner");
        // The banner and the push-icon close happen only for players who have not removed ads.
        if (!GameManager.IsNoAD())
        {
            TJAds.ShowBanner(new TJAds.Param()
            {
                place = TJAds.Place.Top
            });
            PushIconPanel.Instance.PushIconClose();
        }
    }

    public void BgmSwitch()
    {
        AudioManager.MusicSwitch = !AudioManager.MusicSwitch;
        if (AudioManager.MusicSwitch == true)
        {
            transform.Find("BgmBtn").GetComponent<Image>().sprite = BgmSprite[0];
        }
        else
        {
            transform.Find("BgmBtn").GetComponent<Image>().sprite = BgmSprite[1];
        }
        Debug.Log("声音是否打开" + AudioManager.MusicSwitch);
    }

    IEnumerator IE_EnterGame()
    {
        // The FirstStart counter rises on each entry but stops at 2, so it separates the first
        // start, the second start and all later ones.
        if (PlayerPrefs.GetInt("FirstStart", 0) < 2)
        {
            PlayerPrefs.SetInt("FirstStart", PlayerPrefs.GetInt("FirstStart") + 1);
        }
        // Polls every 0.2 s until SceneManager reports Title as current, then waits one more 0.2 s
        // before starting.
        while (SceneManager.CurrentScene != SceneManager.SceneName.Title)
        {
            yield return new WaitForSeconds(0.2f);
        }
        yield return new WaitForSeconds(0.2f);
        // The guard keeps the start event from firing again if a game is already running.
        if (!GameCtrl.Bo_GameStart)
            GameCtrl.GameStartEvent.Invoke();
        ScoreObj.SetActive(true);
    }

    private void OnDisable()
    {
        GameCtrl.GameOverEvent -= GameOver;
        ScoreObj.SetActive(false);
    }

    private void GameOver()
    {
        WhiteShine.enabled = true;
        // Fades the enabled image to alpha 0.3 over 0.5 s and back, since two yoyo loops mean out
        // and return. It then disables the image.
        WhiteShine.DOFade(0.3f, 0.5f).SetLoops(2, LoopType.Yoyo).OnComplete(() => WhiteShine.enabled = false);
    }

    public void PointDown()
    {
    }

    // 拖拽开始
    public void BeginDrag()
    {
        StartV3 = TargetCircle.transform.position;
        StartTouchV3 = Camera.main.ScreenToWorldPoint(Input.mousePosition);
    }

    // 拖拽过程
    public void Drag()
    {
        if (!GameCtrl.Bo_GameStart)
        {
            return;
        }

        // The circle's start point is shifted by the touch delta, and the z value is dropped on
        // conversion to Vector2. Example: circle at (1,0) at drag start, touch moved from (0,0) to
        // (0.5,0), so WorldPoint is (1.5,0).
        Vector2 WorldPoint = StartV3 + Camera.main.ScreenToWorldPoint(Input.mousePosition) - StartTouchV3;
        // Overshoots by 60% of the gap between the finger point and the circle's current position.
        // Continuing the example with the circle still at (1,0): (1.5,0)+0.6*(0.5,0) gives
        // (1.8,0), so a lagging circle is pulled harder.
        targetPos = WorldPoint + (WorldPoint - (Vector2)TargetCircle.transform.position) * 0.6f;
        // Keeps the joint target inside x ±3.6 and y ±6.38 world units, whatever the overshoot.
        targetPos.x = Mathf.Clamp(targetPos.x, -3.6f, 3.6f);
        targetPos.y = Mathf.Clamp(targetPos.y, -6.38f, 6.38f);
        TargetCircle.Tjoint.target = targetPos;
    }

    // 拖拽结束
    public void EndDrag()
    {
    }

    public void ChallengePassAllLevelPanelShow()
    {
        ChallengePassAllLevelPanel.SetActive(true);
    }

    public void ChallengePassAllLevelPanelHide()
    {
        ChallengePassAllLevelPanel.SetActive(false);
    }

    public void ChallengePassLevelPanelShow()
    {
        ParticleSystemControler.mInstance.Play();
        ChallengePassLevelPanel.SetActive(true);
        // Slides the panel to local Y 0 over 1.5 s, then may show an interstitial, then holds for
        // 1 s by tweening to the same Y. It then rises to Y 15 over 1.5 s and opens the finish
        // panel.
        ChallengePassLevelPanel.transform.GetComponent<RectTransform>().DOLocalMoveY(0, 1.5f).OnComplete(() =>
        {
            if (!GameManager.IsNoAD()) TJAds.ShowNormal(new TJAds.Param());
            ChallengePassLevelPanel.transform.GetComponent<RectTransform>().DOLocalMoveY(0, 1f).OnComplete(() =>
            {
                ChallengePassLevelPanel.transform.GetComponent<RectTransform>().DOLocalMoveY(15, 1.5f).OnComplete(() =>
                {
                    // Passing true selects the bool overload, which only activates the panel and
                    // leaves the hand tween untouched.
                    ChallengePassFinishPanelShow(true);
                });
            });
        });
    }

    public void ChallengePassLevelPanelHide()
    {
        ChallengePassLevelPanel.SetActive(false);
    }

    public void ChallengePassFinishPanelShow(bool isok = true)
    {
        ChallengePassFinishPanel.SetActive(true);
    }

    /// <summary>
    /// Pauses the hand, snaps its local X to 0 and shows the panel. Restart(true) then replays the
    /// yoyo from its start, including any delay.
    /// </summary>
    public void ChallengePassFinishPanelShow()
    {
        HandTween.Pause();
        DateSetting.SetLocalPositionX(Hand.transform.GetComponent<RectTransform>(), 0);
        ChallengePassFinishPanel.SetActive(true);
        HandTween.Restart(true);
    }

    public void ChallengePassFinishPanelHide()
    {
        ChallengePassFinishPanel.SetActive(false);
    }

    public void GoBackHomeBtn()
    {
        Debug.Log("GoBackHomeBtn点击");

        // Clears game state before the init event, so listeners see a stopped game. This button
        // resets the current level, unlike HomeBtnClick.
        GameCtrl.Bo_GameRevive = true;
        GameCtrl.Bo_GameStart = false;
        LevelsConfig.mInstance.ResetLevel();
        GameCtrl.instance.RecoveryReGameSpeed();
        GameManager.LevelProgress = 0;
        RiseProgressControler.mInstance.SetRiseProgressBeginPosition();

        // Raised after all state is reset; the panels are then hidden and the scene switches to
        // Title.
        GameCtrl.GameInitEvent();

        this.ChallengePassLevelPanelHide();
        this.ChallengePassFinishPanelHide();
        this.ChallengePassAllLevelPanelHide();

        SceneManager.instance.ChangeTo(SceneManager.SceneName.Title);
    }

    public void HomeBtnClick()
    {
        Debug.Log("HomeBtnClick点击");

        GameCtrl.Bo_GameRevive = true;
        GameCtrl.Bo_GameStart = false;

        // This path advances to the next level and sets CrossCount to -1, where GoBackHomeBtn
        // calls ResetLevel instead.
        LevelsConfig.mInstance.EnterNextLevel();

        GameManager.CrossCount = -1;
        GameManager.LevelProgress = 0;
        RiseProgressControler.mInstance.SetRiseProgressBeginPosition();
        GameCtrl.instance.RecoveryReGameSpeed();
        GameCtrl.GameInitEvent();



        this.ChallengePassLevelPanelHide();
        this.ChallengePassFinishPanelHide();
        this.ChallengePassAllLevelPanelHide();

        SceneManager.instance.ChangeTo(SceneManager.SceneName.Title);
    }

    public void ChallengePassFinishPanelClick()
    {
    }

    private void Update()
    {
        if (GameManager.FirstEnterChallengeLevelFlag == true)
        {
            // Progress is LevelProgress over the selected level's length times 25, with 35 added
            // on the first challenge entry. Example: a length of 4 gives a divisor of 135 on first
            // entry and 100 otherwise.
            LevelSliderProgress.value = GameManager.LevelProgress / (LevelsConfig.mInstance.GetSelectLevelLength(GameManager.CurrentSelectLevelIndex) * 25 + 35);
        }
        else
        {
            LevelSliderProgress.value = GameManager.LevelProgress / (LevelsConfig.mInstance.GetSelectLevelLength(GameManager.CurrentSelectLevelIndex) * 25);
        }

        // Shows 1-based current and next level numbers: index 0 displays "1" and "2".
        LeftText.text = (GameManager.CurrentSelectLevelIndex + 1).ToString();
        RightText.text = (GameManager.CurrentSelectLevelIndex + 2).ToString();
    }
}
