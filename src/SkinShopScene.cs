/*
 * Skin shop panel where the player selects an owned skin or buys one for 60 gold, and earns 10 to
 * 19 gold per rewarded ad, up to five ads per count. CheckBtn records the chosen id and whether it
 * is owned. Select acts on that record, then calls CheckBtn again to refresh the button. Ownership
 * is the presence of a PlayerPrefs key made of BalloonSkin plus the id. Update polls the ad timer
 * every frame to lock the ad button and show the seconds left.
 */
using Selrelia.Tools.UI;
using DG.Tweening;
using System;
using UnityEngine;
using UnityEngine.UI;

public class SkinShopScene : SceneCtrl
{
    public static SkinShopScene instance;

    public GameObject BtnObj;
    public GameObject PriceObj;
    public Text BtnText;

    private bool _own;
    private int _id;

    //观看广告
    public GameObject WatchAdBtn;
    public Text WatchAdText;
    public Text LeftTimeText;

    public override void OpenScene()
    {
        CG.DOKill(false);
        CG.alpha = 0;
        gameObject.SetActive(true);
        // Same fade as the base panel, but it starts 0.1 s later.
        CG.DOFade(1, 0.2f).SetEase(Ease.Linear).SetUpdate(true).SetDelay(0.1f);
    }
    void Awake()
    {
        instance = this;
    }

    void OnEnable()
    {
        BtnObj.SetActive(false);
        RefeshWatchAdShow();
        UIBalloonSkin.Check.Invoke();
    }

    private void ShowGoldTip()
    {
        if (!DOTween.IsTweening(PriceObj.transform))
        {
            // Four yoyo loops grow the price by 15% and back twice, ending at the original scale.
            // The IsTweening guard stops a repeated tap from starting from an already enlarged
            // scale.
            PriceObj.transform.DOScale(PriceObj.transform.localScale * 1.15f, 0.12f).SetLoops(4, LoopType.Yoyo);
        }
    }

    /// <summary>
    /// Shows the price only for unowned skins, and hides the button when id is already the active
    /// skin.
    /// </summary>
    public void CheckBtn(int id)
    {
        _id = id;
        _own = PlayerPrefs.HasKey("BalloonSkin" + id);
        //显示提示
        BtnText.text = _own ? "选择" : "购买";
        PriceObj.SetActive(!_own);

        Debug.Log("GameManager.BalloonSkinID" + GameManager.BalloonSkinID);
        Debug.Log("id" + id);

        //当前非已选中
        BtnObj.SetActive(!(GameManager.BalloonSkinID == id));

      
    }

    public void Select()
    {
        if (_own)
        {
            GameManager.BalloonSkinID = _id;
           
        }
        else 
        {

            //判断金币是否足够
            if (GameManager.Gold >= 60)
            {
                GameManager.Gold -= 60;
                // Only the key's presence marks ownership; CheckBtn never reads the stored 0.
                PlayerPrefs.SetInt("BalloonSkin" + _id, 0);
                GameManager.BalloonSkinID = _id;
                UIBalloonSkin.Check.Invoke();

                // An exception from refreshing the title items is caught and logged, so the
                // purchase already saved above still stands.
                try
                {
                    //刷新气球商城
                    if (UIBalloonSkinTitleItem.CheckBalloonSkinTitleItem != null)
                    {
                        UIBalloonSkinTitleItem.CheckBalloonSkinTitleItem();
                        Debug.Log("刷新了气球");
                    }
                }
                catch
                {
                    Debug.Log("刷新出现了异常");
                }

            }

            else 
            {

                ShowGoldTip();
            
            }
        }

        // Running CheckBtn again hides the button after a select or a successful buy, because the
        // id is now the active skin.
        CheckBtn(_id);
    }

    //关闭界面
    public void Close()
    {
        SceneManager.instance.CloseScene(SceneManager.SceneName.SkinShop);
    }

    /// <summary>
    /// 观看广告
    /// </summary>
    public void WatchAdBtnClick()
    {
        // Unity's integer Random.Range leaves out the upper bound, so the reward is 10 to 19 gold,
        // fixed before the ad plays.
        int addCoin = UnityEngine.Random.Range(10, 20);

        TJAds.Param param = new TJAds.Param();
        param.cbi.Add(TJ.DevKit.EventType.发放奖励, () =>
        {
            // The count is checked again inside the reward callback. After a grant, the time is
            // recorded through TimeManage, and the button is hidden once five ads are reached.
            if (GameManager.WatchAdCountEveryDay <= 5)
            {
                GameManager.Gold += addCoin;
                TJSDKBase.Instance.ShowToast("恭喜获得" + addCoin + "金币");
                GameManager.WatchAdCountEveryDay += 1;
                TimeManage.SignNow();
                TimeManage.SetMinuteTargetTime();

                RefeshWatchAdShow();
                if (GameManager.WatchAdCountEveryDay >= 5)
                {
                    WatchAdBtn.SetActive(false);
                }
                else
                {
                    WatchAdBtnShow();
                }

            }


        });
        param.cbi.Add(TJ.DevKit.EventType.没有广告, () =>
        {
            TJSDKBase.Instance.ShowToast("暂无广告，请稍后尝试");

        });

        TJAds.ShowReward(param);



    }

    public void WatchAdBtnShow()
    {
        WatchAdBtn.SetActive(true);
    }

    public void RefeshWatchAdShow()
    {
        // When TimeManage.CheckReceiveEnable is true, the count is reset to zero before the button
        // and the n/5 label are refreshed.
        if (TimeManage.CheckReceiveEnable())
        {
            GameManager.WatchAdCountEveryDay = 0;
        }

        if (GameManager.WatchAdCountEveryDay < 5)
        {
            WatchAdBtnShow();
        }
        else
        {
            WatchAdBtn.SetActive(false);
        }
        WatchAdText.text = "看广告获得金币(" + GameManager.WatchAdCountEveryDay.ToString() + "/5)";
    }

    public void CheckEnableWatchAdBtn()
    {

        // While LeftTime is positive and ads remain, the button stays visible but cannot be
        // clicked, and the seconds left are shown.
        if (TimeManage.LeftTime() > 0 && GameManager.WatchAdCountEveryDay < 5)
        {
            LeftTimeText.gameObject.SetActive(true);
            WatchAdBtn.GetComponent<Button>().interactable = false;
            LeftTimeText.text = "还剩" + TimeManage.LeftTime() + "秒";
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
}
