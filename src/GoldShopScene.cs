/*
 * Sells gold packs through the SDK's Android payment call. Each result callback grants gold and
 * shows a toast. While ads are on and not removed, the background is taller and lowered to fit the
 * remove-ad row. The larger packs and the remove-ad purchase switch to the compact layout and drop
 * the banner. The 60-gold pack can be bought once, tracked by the presence of a PlayerPrefs key.
 */
using UnityEngine;
using UnityEngine.UI;

public class GoldShopScene : SceneCtrl
{
    public Text LimitText;
    public Image bg;
    public GameObject romaveAdGo;

    public void ShowRomaveAdGo()
    {
        romaveAdGo.SetActive(true);
    }

    private void OnEnable()
    {
        // Only the key's existence counts, not its value: 1/1 once bought, 0/1 before.
        LimitText.text = string.Format("每日限购{0}/1", PlayerPrefs.HasKey("GoldShopBuy1") ? 1 : 0);

        // Two layouts: with the remove-ad row, the background sits at y -0.7 with height 8.2;
        // without it, centered with height 6.8.
        if (TJCfg.adOpen && !GameManager.IsNoAD())
        {
            bg.rectTransform.localPosition = new Vector3(0, -0.7f, 0);
            bg.rectTransform.sizeDelta = new Vector2(5.87f, 8.2f);
            ShowRomaveAdGo();
        }
        else
        {
            bg.rectTransform.localPosition = Vector3.zero;
            bg.rectTransform.sizeDelta = new Vector2(5.87f, 6.8f);
            romaveAdGo.SetActive(false);
        }
    }

    public void Buy1()
    {
        // Once the key exists, the method returns before any payment request is made.
        if (PlayerPrefs.HasKey("GoldShopBuy1")) return;
        // Every state change happens inside the ok callback, so nothing is granted until the SDK
        // reports the result.
        TJSDKBase.Instance.PayAndroid("1", "60金币", "60金币", ok =>
        {
            if (ok)
            {
                // Writes the key before refreshing the label, so the label reads the new 1/1
                // state.
                PlayerPrefs.SetInt("GoldShopBuy1", 0);
                LimitText.text = string.Format("每日限购{0}/1", PlayerPrefs.HasKey("GoldShopBuy1") ? 1 : 0);
                GameManager.Gold += 60;
                TJSDKBase.Instance.ShowToast("60金币购买成功");
            }
            else
            {
                TJSDKBase.Instance.ShowToast("60金币购买失败");
            }
        });
    }

    public void Buy6()
    {
        TJSDKBase.Instance.PayAndroid("6", "90金币", "90金币", ok =>
        {
            if (ok)
            {
                GameManager.Gold += 90;
                TJSDKBase.Instance.ShowToast("90金币购买成功");
                // With ads enabled, this pack also removes ads, restores the compact layout, hides
                // the remove-ad row and drops the banner.
                if (TJCfg.adOpen)
                {
                    GameManager.RemoveAD();
                    bg.rectTransform.localPosition = Vector3.zero;
                    bg.rectTransform.sizeDelta = new Vector2(5.87f, 6.8f);
                    romaveAdGo.SetActive(false);
                    TJAds.RemoveBanner(new TJAds.Param());
                    TJSDKBase.Instance.ShowToast("90金币购买成功,进入vip纯净版");
                }
                else
                {
                    TJSDKBase.Instance.ShowToast("90金币购买成功");
                }
            }
            else
            {
                TJSDKBase.Instance.ShowToast("90金币购买失败");
            }
        });
    }

    public void Buy12()
    {
        TJSDKBase.Instance.PayAndroid("12", "210金币", "210金币", ok =>
        {
            if (ok)
            {
                GameManager.Gold += 210;
                // Same ad removal and layout switch as Buy6. This success path shows one toast,
                // chosen by the ad setting.
                if (TJCfg.adOpen)
                {
                    GameManager.RemoveAD();
                    bg.rectTransform.localPosition = Vector3.zero;
                    bg.rectTransform.sizeDelta = new Vector2(5.87f, 6.8f);
                    romaveAdGo.SetActive(false);
                    TJAds.RemoveBanner(new TJAds.Param());
                    TJSDKBase.Instance.ShowToast("210金币购买成功,进入vip纯净版");
                }
                else
                {
                    TJSDKBase.Instance.ShowToast("210金币购买成功");
                }
            }
            else
            {
                TJSDKBase.Instance.ShowToast("210金币购买失败");
            }
        });
    }

    public void Buy18()
    {
        TJSDKBase.Instance.PayAndroid("18", "360金币", "360金币", ok =>
        {
            if (ok)
            {
                GameManager.Gold += 360;
                TJSDKBase.Instance.ShowToast("360金币购买成功");
                if (TJCfg.adOpen)
                {
                    GameManager.RemoveAD();
                    bg.rectTransform.localPosition = Vector3.zero;
                    bg.rectTransform.sizeDelta = new Vector2(5.87f, 6.8f);
                    romaveAdGo.SetActive(false);
                    TJAds.RemoveBanner(new TJAds.Param());
                    TJSDKBase.Instance.ShowToast("360金币购买成功,进入vip纯净版");
                }
                else
                {
                    TJSDKBase.Instance.ShowToast("360金币购买成功");
                }
            }
            else
            {
                TJSDKBase.Instance.ShowToast("360金币购买失败");
            }
        });
    }

    public void BuyRemoveAd()
    {
        TJSDKBase.Instance.PayAndroid("3", "移除广告", "移除广告", ok =>
        {
            if (ok)
            {
                // Successful payment removes ads and applies the same compact layout and banner
                // removal as the larger packs.
                GameManager.RemoveAD();
                TJSDKBase.Instance.ShowToast("购买成功");
                bg.rectTransform.localPosition = Vector3.zero;
                bg.rectTransform.sizeDelta = new Vector2(5.87f, 6.8f);
                romaveAdGo.SetActive(false);
                TJAds.RemoveBanner(new TJAds.Param());
            }
            else
            {
                TJSDKBase.Instance.ShowToast("购买失败");
            }
        });
    }

    public void Close()
    {
        SceneManager.instance.CloseScene(SceneManager.SceneName.GoldShop);
    }
}
