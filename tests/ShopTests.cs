/*
 * Drives the skin shop, gold shop and gift screens through scripted steps and then checks gold,
 * owned skins, ad limits and labels. Play.Do runs step strings such as "click X", "type X value"
 * or "wait N" in order. Results are read back from GameManager statics, PlayerPrefs keys, scene
 * singletons and the last toast that TJSDKBase recorded. Where a test keeps the string that
 * Play.Start returns, it later passes that string back to Play.Start to relaunch and check what
 * carries over.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class ShopTests
{
    static string Toast => TJSDKBase.Instance.LastToast;

    [Fact]
    public void SkinsAreBoughtForSixtyGoldAndChosen()
    {
        Play.Start();
        Play.Do("click SkinShopBtn", "click Skin3");
        Assert.Equal("购买", SkinShopScene.instance.BtnText.text);
        // With no gold, the first buy attempt only animates the price and grants nothing.
        Play.Do("click SelectBtn");
        Assert.True(DG.Tweening.DOTween.IsTweening(SkinShopScene.instance.PriceObj.transform));
        Assert.False(PlayerPrefs.HasKey("BalloonSkin3"));
        // 100 gold covers the 60-gold price, which leaves 100 - 60 = 40 after the next click.
        GameManager.Gold = 100;
        Play.Do("wait 1", "click SelectBtn");
        Assert.Equal(40, GameManager.Gold);
        Assert.Equal(3, GameManager.BalloonSkinID);
        Assert.Equal("skin3", Balloon.instance.Skin.sprite.name);
        Assert.False(SkinShopScene.instance.BtnObj.activeSelf);
        Assert.False(GameObject.Find("Skin3").transform.Find("Lock").gameObject.activeSelf);
        // Skin0 is owned from the first run, so it offers selection and hides the price, and
        // choosing it leaves gold at 40.
        Play.Do("click Skin0");
        Assert.Equal("选择", SkinShopScene.instance.BtnText.text);
        Assert.False(SkinShopScene.instance.PriceObj.activeSelf);
        Play.Do("click SelectBtn");
        Assert.Equal(0, GameManager.BalloonSkinID);
        Assert.Equal(40, GameManager.Gold);
        Play.Do("click SkinShopCloseBtn");
        Assert.False(Play.IsOpen(SceneManager.SceneName.SkinShop));
        Play.Clean();
    }

    [Fact]
    public void AnAdGivesTenToNineteenGoldThenAWait()
    {
        Play.Start();
        Play.Do("click SkinShopBtn", "click ShopWatchAdBtn");
        // The reward is random, and gold starts at zero, so the total equals the reward.
        Assert.InRange(GameManager.Gold, 10, 19);
        Assert.Equal("恭喜获得" + GameManager.Gold + "金币", Toast);
        Assert.Equal("看广告获得金币(1/5)", SkinShopScene.instance.WatchAdText.text);
        Assert.False(SkinShopScene.instance.WatchAdBtn.GetComponent<Button>().interactable);
        Assert.Matches("还剩(59|60)秒", SkinShopScene.instance.LeftTimeText.text);
        Play.Do("click ShopWatchAdBtn");
        Assert.InRange(GameManager.Gold, 10, 19);
        // Relaunching resets gold to zero, and with no reward ready the click only shows a toast.
        Play.Start();
        TJAds.RewardReady = false;
        Play.Do("click SkinShopBtn", "click ShopWatchAdBtn");
        Assert.Equal("暂无广告，请稍后尝试", Toast);
        Assert.Equal(0, GameManager.Gold);
        Play.Clean();
    }

    [Fact]
    public void AdsAreLimitedToFiveADayApartOnTitleAndShop()
    {
        string prefs = Play.Start();
        // Five shop ads mark the shop counter as used up for today, so the shop's ad button is
        // hidden while the title keeps its own counter and wait.
        GameManager.WatchAdCountEveryDay = 5;
        TimeManage.SignNow();
        Play.Do("click SkinShopBtn");
        Assert.False(SkinShopScene.instance.WatchAdBtn.activeSelf);
        TitleScene.instance.WatchAdBtnClick();
        Assert.Equal(1, GameManager.WatchTitleAdCountEveryDay);
        Assert.InRange(TimeManage.TitleLeftTime(), 59, 60);
        Assert.Equal(0, TimeManage.LeftTime());
        // Moving the sign day back by one day makes the relaunch treat it as a new day, so the
        // shop count resets to 0/5.
        PlayerPrefs.SetInt("SignDay", MyFunction.ConvertDateTimeInt(DateTime.Today.AddDays(-1)));
        Play.Start(prefs);
        Play.Do("click SkinShopBtn");
        Assert.Equal("看广告获得金币(0/5)", SkinShopScene.instance.WatchAdText.text);
        Assert.True(SkinShopScene.instance.WatchAdBtn.GetComponent<Button>().interactable);
        PlayerPrefs.SetInt("TitleMinuteTargetTime", 0);
        Assert.Equal(0, TimeManage.TitleLeftTime());
        Play.Clean();
    }

    [Fact]
    public void EveryPurchaseIsAnsweredUnpaid()
    {
        Play.Start();
        Play.Do("click GoldShopBtn");
        Assert.Equal("每日限购0/1", Play.Find<Text>("LimitText").text);
        // This is the background height before any purchase; the next test sees 6.8 once ads have
        // been removed.
        Assert.Equal(8.2f, Play.Find<Image>("Bg").rectTransform.sizeDelta.y);
        foreach (string buy in new[] { "Buy1Btn", "Buy6Btn", "Buy12Btn", "Buy18Btn", "RemoveAdBtn" })
        {
            Play.Do("click " + buy);
            // PayResult is not set in this test, so every purchase, ad removal included, ends in a
            // failure toast and changes nothing.
            Assert.EndsWith("失败", Toast);
        }
        Assert.Equal(0, GameManager.Gold);
        Assert.False(GameManager.IsNoAD());
        Play.Do("click GoldShopCloseBtn");
        Assert.False(Play.IsOpen(SceneManager.SceneName.GoldShop));
        Play.Clean();
    }

    [Fact]
    public void APaidPurchaseCountsOnceADayAndRemovesAds()
    {
        string prefs = Play.Start();
        TJSDKBase.PayResult = true;
        // Buy1 is clicked twice but counts once, giving 60 gold and a 1/1 daily limit.
        Play.Do("click GoldShopBtn", "click Buy1Btn", "click Buy1Btn");
        Assert.Equal(60, GameManager.Gold);
        Assert.Equal("每日限购1/1", Play.Find<Text>("LimitText").text);
        Play.Do("click Buy6Btn");
        // Buy6 adds 90 to reach 150, and it also turns on the no-ads flag, which hides the
        // remove-ads button.
        Assert.Equal(150, GameManager.Gold);
        Assert.True(GameManager.IsNoAD());
        Assert.False(Play.Find<Transform>("Bg").parent.Find("RemoveAdBtn").gameObject.activeSelf);
        // Clearing DailyInit before the relaunch resets the daily limit to 0/1, while gold
        // persists.
        PlayerPrefs.SetInt("DailyInit", 0);
        Play.Start(prefs);
        Assert.Equal(150, GameManager.Gold);
        Play.Do("click GoldShopBtn");
        Assert.Equal("每日限购0/1", Play.Find<Text>("LimitText").text);
        Assert.Equal(6.8f, Play.Find<Image>("Bg").rectTransform.sizeDelta.y);
    }

    [Fact]
    public void AGiftCodeGivesItsSkinAndTenGoldOnce()
    {
        Play.Start();
        Play.Do("click GiftBtn", "type CodeInput BBLLA0001", "click SureBtn");
        Assert.Equal("恭喜", Play.Find<Text>("Tip").text);
        Assert.Equal(10, GameManager.Gold);
        Assert.True(PlayerPrefs.HasKey("BalloonSkin9"));
        Assert.Equal(9, GameManager.BalloonSkinID);
        // Once a code has been redeemed, a second code is rejected and gold does not change.
        Play.Do("type CodeInput BBLLA0002", "click SureBtn");
        Assert.Equal("请输入正确的兑换码", Play.Find<Text>("Tip").text);
        Assert.Equal(10, GameManager.Gold);
        Play.Do("click GiftCloseBtn");
        Assert.False(Play.IsOpen(SceneManager.SceneName.Gift));
        Play.Clean();
    }

    [Fact]
    public void GiftCodesAreCheckedByFamilyLengthAndRange()
    {
        Play.Start();
        Play.Do("click GiftBtn");
        // Each code differs from an accepted one in its number, its digit count or its letter
        // prefix, and each must be rejected.
        foreach (string code in new[] { "BBLLA0000", "BBLLA5001", "BBLLAabcd", "BBLLA00001", "XXXXX0001", "BBFTN50001", "BBFTH0001" })
        {
            Play.Do("type CodeInput " + code, "click SureBtn");
            Assert.Equal("请输入正确的兑换码", Play.Find<Text>("Tip").text);
        }
        Assert.Equal(0, GameManager.Gold);
        Play.Do("type CodeInput BBFTN50000", "click SureBtn");
        Assert.Equal(13, GameManager.BalloonSkinID);
        Assert.Equal(10, GameManager.Gold);
        Play.Clean();
    }
}
