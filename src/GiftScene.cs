/*
 * Redeems typed gift codes for balloon skins. Eight static flags, each stored in PlayerPrefs as 1
 * or 0, record which rewards are claimed. Sure reads the input field and takes the first branch
 * whose length, five-character prefix and unclaimed flag all match. It then parses the remaining
 * digits, and if the number is in range it grants the skin, selects it, adds 10 gold, sets the
 * flag and refreshes the skin UI. Every other outcome, including an already claimed reward, ends
 * with an error tip.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class GiftScene : SceneCtrl
{
    public Text Tip;

    /// <summary>
    /// Cleared on enable and set by EndEdit, but Sure overwrites it from the input field before any
    /// check.
    /// </summary>
    private string code;

    public InputField inputText;

    /// <summary>
    /// All eight reward properties share this pattern. The getter is true only when the stored int
    /// is exactly 1, so a missing key reads as false. The setter writes 1 or 0.
    /// </summary>
    public static bool HasGetBlueReward
    {
        get
        {
            return PlayerPrefs.GetInt("HasGetBlueReward", 0) == 1;
        }
        set
        {
            if (value) PlayerPrefs.SetInt("HasGetBlueReward", 1);
            else PlayerPrefs.SetInt("HasGetBlueReward", 0);
        }
    }

    public static bool HasGetRedReward
    {
        get
        {
            return PlayerPrefs.GetInt("HasGetRedReward", 0) == 1;
        }
        set
        {
            if (value) PlayerPrefs.SetInt("HasGetRedReward", 1);
            else PlayerPrefs.SetInt("HasGetRedReward", 0);
        }
    }

    public static bool HasGetValentineReward
    {
        get
        {
            return PlayerPrefs.GetInt("HasGetValentineReward", 0) == 1;
        }
        set
        {
            if (value) PlayerPrefs.SetInt("HasGetValentineReward", 1);
            else PlayerPrefs.SetInt("HasGetValentineReward", 0);
        }
    }

    public static bool HasGetYellowReward
    {
        get
        {
            return PlayerPrefs.GetInt("HasGetYellowReward", 0) == 1;
        }
        set
        {
            if (value) PlayerPrefs.SetInt("HasGetYellowReward", 1);
            else PlayerPrefs.SetInt("HasGetYellowReward", 0);
        }
    }

    public static bool HasGetDragonReward
    {
        get
        {
            return PlayerPrefs.GetInt("HasGetDragonReward", 0) == 1;
        }
        set
        {
            if (value) PlayerPrefs.SetInt("HasGetDragonReward", 1);
            else PlayerPrefs.SetInt("HasGetDragonReward", 0);
        }
    }

    public static bool HasGetFootBallReward
    {
        get
        {
            return PlayerPrefs.GetInt("HasGetFootBallReward", 0) == 1;
        }
        set
        {
            if (value) PlayerPrefs.SetInt("HasGetFootBallReward", 1);
            else PlayerPrefs.SetInt("HasGetFootBallReward", 0);
        }
    }

    /// <summary>
    /// Claimed through the ten-character branch, whose five digits allow values up to 50000.
    /// </summary>
    public static bool HasGet_4399Reward
    {
        get
        {
            return PlayerPrefs.GetInt("HasGet_4399Reward", 0) == 1;
        }
        set
        {
            if (value) PlayerPrefs.SetInt("HasGet_4399Reward", 1);
            else PlayerPrefs.SetInt("HasGet_4399Reward", 0);
        }
    }

    public static bool HasGetHaoYouReward
    {
        get
        {
            return PlayerPrefs.GetInt("HasGetHaoYouReward", 0) == 1;
        }
        set
        {
            if (value) PlayerPrefs.SetInt("HasGetHaoYouReward", 1);
            else PlayerPrefs.SetInt("HasGetHaoYouReward", 0);
        }
    }

    private void OnEnable()
    {
        // Clears any tip left from the last visit, so a reopened panel starts blank.
        code = string.Empty;
        Tip.text = string.Empty;
    }

    public void EndEdit(string _s)
    {
        code = _s;
    }

    public void Sure()
    {
        // Reading the field directly makes the check independent of whether EndEdit fired.
        code = inputText.text;
        Debug.Log("inputText.text" + inputText.text);
        // Branches are tested in order. A branch whose flag is already set is skipped, so its code
        // falls through to the final error. Example: "BBLLA0042" has length 9 and the right
        // prefix; Remove(0,5) leaves "0042", which parses to 42, inside 1..5000, so the reward is
        // granted.
        if (this.code.Length == 9 && this.code.StartsWith("BBLLA") && !HasGetBlueReward)
        {
            try
            {
                // Dropping the prefix leaves four characters. Leading zeros parse fine, and any
                // non-numeric text throws FormatException.
                int num = int.Parse(this.code.Remove(0, 5));
                Debug.Log("_i" + num);
                // Zero is excluded, so "BBLLA0000" parses but shows the error tip.
                if (num > 0 && num <= 5000)
                {
                    this.Tip.text = "恭喜";
                    // Builds the per-skin key by concatenation, for example BalloonSkin9, then
                    // selects that same ID. Each branch uses its own ID: 9, 7, 2, 12, 11, 27, 13
                    // or 14.
                    PlayerPrefs.SetInt("BalloonSkin" + 9, 0);
                    GameManager.BalloonSkinID = 9;
                    GameManager.Gold += 10;
                    // Setting the flag makes any later code with this prefix skip the branch and
                    // reach the generic error.
                    HasGetBlueReward = true;
                    // The UI refresh runs after the PlayerPrefs key, the selected skin and the
                    // gold have all changed.
                    UIBalloonSkinTitleItem.CheckBalloonSkinTitleItem();
                    UIBalloonSkin.Check();
                }
                else
                {
                    this.Tip.text = "请输入正确的兑换码";
                }
            }
            catch (Exception ex)
            {
                Debug.Log(ex.GetType().ToString());
                if (ex.GetType() == typeof(FormatException))
                {
                    this.Tip.text = "请输入正确的兑换码";
                }
            }
        }
        else if (this.code.Length == 9 && this.code.StartsWith("BBLLB") && !HasGetRedReward)
        {
            try
            {
                int num = int.Parse(this.code.Remove(0, 5));
                if (num > 0 && num <= 5000)
                {
                    this.Tip.text = "恭喜";
                    PlayerPrefs.SetInt("BalloonSkin" + 7, 0);
                    GameManager.BalloonSkinID = 7;
                    GameManager.Gold += 10;
                    HasGetRedReward = true;
                    UIBalloonSkinTitleItem.CheckBalloonSkinTitleItem();
                    UIBalloonSkin.Check();
                }
                else
                {
                    this.Tip.text = "请输入正确的兑换码..";
                }
            }
            catch (Exception ex)
            {
                Debug.Log(ex.GetType().ToString());
                if (ex.GetType() == typeof(FormatException))
                {
                    this.Tip.text = "请输入正确的兑换码";
                }
            }
        }
        else if (this.code.Length == 9 && this.code.StartsWith("BBLLC") && !HasGetYellowReward)
        {
            try
            {
                int num = int.Parse(this.code.Remove(0, 5));
                if (num > 0 && num <= 5000)
                {
                    this.Tip.text = "恭喜";
                    PlayerPrefs.SetInt("BalloonSkin" + 2, 0);
                    GameManager.BalloonSkinID = 2;
                    GameManager.Gold += 10;
                    HasGetYellowReward = true;
                    UIBalloonSkinTitleItem.CheckBalloonSkinTitleItem();
                    UIBalloonSkin.Check();
                }
                else
                {
                    this.Tip.text = "请输入正确的兑换码";
                }
            }
            catch (Exception ex)
            {
                Debug.Log(ex.GetType().ToString());
                if (ex.GetType() == typeof(FormatException))
                {
                    this.Tip.text = "请输入正确的兑换码";
                }
            }
        }
        else if (this.code.Length == 9 && this.code.StartsWith("BBZLA") && !HasGetDragonReward)
        {
            try
            {
                int num = int.Parse(this.code.Remove(0, 5));
                if (num > 0 && num <= 5000)
                {
                    this.Tip.text = "恭喜";
                    PlayerPrefs.SetInt("BalloonSkin" + 12, 0);
                    GameManager.BalloonSkinID = 12;
                    GameManager.Gold += 10;
                    HasGetDragonReward = true;
                    UIBalloonSkinTitleItem.CheckBalloonSkinTitleItem();
                    UIBalloonSkin.Check();
                }
                else
                {
                    this.Tip.text = "请输入正确的兑换码";
                }
            }
            catch (Exception ex)
            {
                Debug.Log(ex.GetType().ToString());
                if (ex.GetType() == typeof(FormatException))
                {
                    this.Tip.text = "请输入正确的兑换码";
                }
            }
        }
        else if (this.code.Length == 9 && this.code.StartsWith("BBZLB") && !HasGetFootBallReward)
        {
            try
            {
                int num = int.Parse(this.code.Remove(0, 5));
                if (num > 0 && num <= 5000)
                {
                    this.Tip.text = "恭喜";
                    PlayerPrefs.SetInt("BalloonSkin" + 11, 0);
                    GameManager.BalloonSkinID = 11;
                    GameManager.Gold += 10;
                    HasGetFootBallReward = true;
                    UIBalloonSkinTitleItem.CheckBalloonSkinTitleItem();
                    UIBalloonSkin.Check();
                }
                else
                {
                    this.Tip.text = "请输入正确的兑换码..";
                }
            }
            catch (Exception ex)
            {
                Debug.Log(ex.GetType().ToString());
                if (ex.GetType() == typeof(FormatException))
                {
                    this.Tip.text = "请输入正确的兑换码";
                }
            }
        }
        else if (this.code.Length == 9 && code.StartsWith("BHQQF") && !HasGetValentineReward)
        {
            try
            {
                int num = int.Parse(this.code.Remove(0, 5));
                if (num > 0 && num <= 5000)
                {
                    this.Tip.text = "恭喜";
                    PlayerPrefs.SetInt("BalloonSkin" + 27, 0);
                    GameManager.BalloonSkinID = 27;
                    GameManager.Gold += 10;
                    HasGetValentineReward = true;
                    UIBalloonSkinTitleItem.CheckBalloonSkinTitleItem();
                    UIBalloonSkin.Check();
                }
                else
                {
                    this.Tip.text = "请输入正确的兑换码..";
                }
            }
            catch (Exception ex)
            {
                Debug.Log(ex.GetType().ToString());
                if (ex.GetType() == typeof(FormatException))
                {
                    this.Tip.text = "请输入正确的兑换码";
                }
            }
        }
        else if (this.code.Length == 10 && this.code.StartsWith("BBFTN") && !HasGet_4399Reward)
        {
            try
            {
                int num = int.Parse(this.code.Remove(0, 5));
                if (num > 0 && num <= 50000)
                {
                    this.Tip.text = "恭喜";
                    PlayerPrefs.SetInt("BalloonSkin" + 13, 0);
                    GameManager.BalloonSkinID = 13;
                    GameManager.Gold += 10;
                    HasGet_4399Reward = true;
                    UIBalloonSkinTitleItem.CheckBalloonSkinTitleItem();
                    UIBalloonSkin.Check();
                }
                else
                {
                    this.Tip.text = "请输入正确的兑换码";
                }
            }
            catch (Exception ex)
            {
                Debug.Log(ex.GetType().ToString());
                if (ex.GetType() == typeof(FormatException))
                {
                    this.Tip.text = "请输入正确的兑换码";
                }
            }
        }
        else if (this.code.Length == 10 && this.code.StartsWith("BBFTH") && !HasGetHaoYouReward)
        {
            try
            {
                int num = int.Parse(this.code.Remove(0, 5));
                if (num > 0 && num <= 50000)
                {
                    this.Tip.text = "恭喜";
                    PlayerPrefs.SetInt("BalloonSkin" + 14, 0);
                    GameManager.BalloonSkinID = 14;
                    GameManager.Gold += 10;
                    HasGetHaoYouReward = true;
                    UIBalloonSkinTitleItem.CheckBalloonSkinTitleItem();
                    UIBalloonSkin.Check();
                }
                else
                {
                    this.Tip.text = "请输入正确的兑换码";
                }
            }
            catch (Exception ex)
            {
                Debug.Log(ex.GetType().ToString());
                if (ex.GetType() == typeof(FormatException))
                {
                    this.Tip.text = "请输入正确的兑换码";
                }
            }
        }
        else
        {
            // Reached when no branch matches on length, prefix or unclaimed flag.
            Tip.text = "请输入正确的兑换码";
        }
    }

    public void Close()
    {
        // Closing goes through SceneManager instead of deactivating this object directly.
        SceneManager.instance.CloseScene(SceneManager.SceneName.Gift);
    }
}
