/*
 * Bootstraps the game and keeps persistent player data. Awake sets input and frame-rate limits,
 * then initialises settings before localisation, because localisation reads the loaded settings.
 * Start runs first-launch and once-per-day checks and opens the title scene. Score lives in memory
 * while gold, best score, skin and unlock flags persist in PlayerPrefs, and their setters raise
 * CheckDataEvent so listeners refresh. The daily check compares an int timestamp for today's
 * midnight with the last stored one.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using Object = UnityEngine.Object;

public class GameManager : MonoBehaviour
{
    public static GameManager instance;
    public GameObject GameObj;
    public GameObject GUI_FPS;
    public enum DataType
    {
        Score,
        ScoreRecord,
        Gold,
    }
    /// <summary>
    /// Raised with the changed field after Score, ScoreRecord or Gold is set; null while no one
    /// listens.
    /// </summary>
    public static Action<DataType> CheckDataEvent;

    public static int _score;
    private string timeURL = "http://cgi.im.qq.com/cgi-bin/cgi_svrtime";
    public static int Score
    {
        get
        {
            return _score;
        }

        set
        {
            _score = value;
            if (CheckDataEvent != null) CheckDataEvent(DataType.Score);
        }
    }   

    public static int BalloonSkinID//皮肤选择ID
    {
        get
        {
            return PlayerPrefs.GetInt("BalloonSkinID", 0);
        }

        set
        {
            PlayerPrefs.SetInt("BalloonSkinID", value);
            // Setting the skin needs a live Balloon.instance to refresh the visible skin.
            Balloon.instance.CheckSkin();
        }
    }
    public static int ScoreRecord
    {
        get
        {
            return PlayerPrefs.GetInt("ScoreRecord", 0);
        }

        set
        {
            PlayerPrefs.SetInt("ScoreRecord", value);
            if (CheckDataEvent != null) CheckDataEvent(DataType.ScoreRecord);
        }
    }
    public static int Gold
    {
        get
        {
            return PlayerPrefs.GetInt("Gold", 0);
        }

        set
        {
            PlayerPrefs.SetInt("Gold", value);
            if (CheckDataEvent != null) CheckDataEvent(DataType.Gold);
        }
    }

    public static int WatchAdCountEveryDay
    {
        get
        {
            return PlayerPrefs.GetInt("WatchAdCountEveryDay", 0);
        }

        set
        {
            PlayerPrefs.SetInt("WatchAdCountEveryDay", value);
        }
    }

    public static int WatchTitleAdCountEveryDay
    {
        get
        {
            return PlayerPrefs.GetInt("WatchTitleAdCountEveryDay", 0);
        }

        set
        {
            PlayerPrefs.SetInt("WatchTitleAdCountEveryDay", value);
        }
    }

    public enum LevelModeEnum
    {
        EndLessMode,
        LevelMode,
        CrzayMode,
        ChallengeMode
    }
    public static LevelModeEnum CurrentGameMode;

    public static int CurrentSelectLevelIndex;
    public static bool HasPassLevel;
    public static bool HasPlayParticle;
    public static int CrossCount = -1;

    public static float LevelProgress;
    public static bool HasEnterStageBeginLocalPositionFlag;
    public static bool FirstEnterChallengeLevelFlag;
    private int year;
    private int month;
    private int day;
    private int hour;
    private int min;
    private int sec;
    void Awake()
    {
        instance = this;
        Input.multiTouchEnabled = false;//禁止多点触屏
        Application.targetFrameRate = 60;

        //数据初始化
        DataManager.Init();
        LanguageManager.Init();

        #region
        // Stored as the string "true" or "false"; IsNoAD compares exactly with "true".
        if (!PlayerPrefs.HasKey("IsAdRemove"))
        {
            PlayerPrefs.SetString("IsAdRemove", "false");
        }
        #endregion
    }

    void Start()
    {
        CheckCommonEvents();

        GameObj.SetActive(true);
        SceneManager.instance.OpenScene(SceneManager.SceneName.Title);
    }

    public static void RemoveAD()
    {
        PlayerPrefs.SetString("IsAdRemove", "true");
    }

    public static bool IsNoAD()
    {
        return PlayerPrefs.GetString("IsAdRemove").Equals("true");
    }


    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            Debug.Log("退出游戏");
            // The Escape key, which is also the Android back button, quits the app.
            TJApp.Quit();
            
        }
           
    }

    void CheckCommonEvents()
    {
        if (!PlayerPrefs.HasKey("FirstGame"))
        {
            FirstGame();
        }

        
        CheckDailyInit();
        
    }

    void CheckDailyInit(bool local = true)
    {
        StartCoroutine(GetTime(local));        
    }

    IEnumerator GetTime(bool local)
    {
        if (!local)
        {
            // Online time is fetched only when local is false; a request error falls back to the
            // device clock.
            WWW www = new WWW(timeURL);

            // 等待下载完成
            while (!www.isDone)
            {
                yield return www;
            }

            if (www.error == null)
            {
                SplitTime(www.text);
            }
            else
            {
                // The hh format is 12-hour, but only year, month and day feed the daily check, so
                // the hour does not change the result.
                SplitTime(DateTime.Now.ToString("yyyy-MM-dd hh:mm:ss"));
            }
        }
        else
        {
            SplitTime(DateTime.Now.ToString("yyyy-MM-dd hh:mm:ss"));
        }

        // Midnight of the parsed date becomes an int timestamp; when it is larger than the stored
        // one, DailyInit runs and the new value is saved, so it runs once per new day.
        int _i = MyFunction.ConvertDateTimeInt(new DateTime(year, month, day, 0, 0, 0));
        if (_i > PlayerPrefs.GetInt("DailyInit", 0))
        {            
            DailyInit();
            PlayerPrefs.SetInt("DailyInit", _i);
        }
    }

    void SplitTime(string dateTime)
    {
        // The separators -, space and : all become |, so a yyyy-MM-dd hh:mm:ss string splits into
        // six numeric fields in that order; a string with fewer fields throws on indexing.
        dateTime = dateTime.Replace("-", "|");
        dateTime = dateTime.Replace(" ", "|");
        dateTime = dateTime.Replace(":", "|");
        string[] nums = dateTime.Split('|');

        year = int.Parse(nums[0]);
        month = int.Parse(nums[1]);
        day = int.Parse(nums[2]);
        hour = int.Parse(nums[3]);
        min = int.Parse(nums[4]);
        sec = int.Parse(nums[5]);
    }

    void FirstGame()
    {
        // Marks skin 0 with 0 and records that the first launch has been handled, so this runs
        // once.
        PlayerPrefs.SetInt("BalloonSkin0", 0);
        PlayerPrefs.SetInt("FirstGame", 1);
    }

    void DailyInit()
    {
        // Deleting the key makes GoldShopBuy1 read as unset again after each new day.
        PlayerPrefs.DeleteKey("GoldShopBuy1");
    }

    //解锁关卡索引 0 排除
    public static string GetUnlockLevel(int index)
    {
        // Index 0 is written as unlocked on every query, so the first level is always available;
        // other indices read "0" until SetUnlockLevel stores "1".
        if (index == 0)
        {
            PlayerPrefs.SetString("UnlockLevel" + index, "1");//0与1解锁状态位1
        }
        return PlayerPrefs.GetString("UnlockLevel" + index, "0");
    }
    //解锁随机模式关卡索引 0 排除
    public static string GetCrazyUnlockLevel(int index)
    {
        // Same rule for the crazy-mode unlock keys.
        if (index == 0)
        {
            PlayerPrefs.SetString("CrazyUnlockLevel" + index, "1");//0与1解锁状态位1
        }
        return PlayerPrefs.GetString("CrazyUnlockLevel" + index, "0");
    }

    public static void SetUnlockLevel(int index)
    {
        PlayerPrefs.SetString("UnlockLevel" + index, "1");
    }

    public static void SetCrazyUnlockLevel(int index)
    {
        PlayerPrefs.SetString("CrazyUnlockLevel" + index, "1");
    }

    public static void SetCurrentSelectLevelIndexPrefs(int index)//缓存当前关卡索引
    {
        PlayerPrefs.SetInt("CurrentSelectLevelIndexPrefs", index);
    }

    public static int GetCurrentSelectLevelIndexPrefs()//获取当前关卡索引
    {
        // Returns 0 when no index was cached.
        return PlayerPrefs.GetInt("CurrentSelectLevelIndexPrefs");
    }
}
