using UnityEngine;
using UnityEngine.UI;
using System;

public class LanguageManager : MonoBehaviour
{
    public enum LanguageType
    {
        中文,
        英语,
        自适配,
    }

    public static LanguageType type;

    public static LanguageType Type
    {
        get { return type; }
        set
        {
            type = value;
            if (ChangeLanguage != null) ChangeLanguage();
        }
    }

    public static int LanguageID
    {
        get { return (int)Type; }
    }

    public static string[][] Array;
    public static Action ChangeLanguage;

    public static void Init()
    {
        if (!DataManager.mGameSettings.Localization) return;

        LoadTextAsset();
        CheckLanguage();//检测语言类型
    }

    static void LoadTextAsset()
    {
        TextAsset ta = Resources.Load("Language") as TextAsset;

#if UNITY_EDITOR_OSX

			string[] lines = ta.text.Split(new string[]{"\r"},System.StringSplitOptions.None);

#else
        string[] lines = ta.text.Split("\n"[0]);
#endif

        Array = new string[lines.Length][];

        for (int i = 0; i < lines.Length; i++)
        {
            Array[i] = lines[i].Replace("\\n", "\n").Split('\t');
        }
    }
    static void CheckLanguage()
    {
        //默认语言
        if (DataManager.mGameSettings.LanguageType != LanguageType.自适配)
        {
            Type = DataManager.mGameSettings.LanguageType;
            return;
        }
        //系统检测的语言
        switch (Application.systemLanguage)
        {
            case SystemLanguage.ChineseSimplified:
            case SystemLanguage.ChineseTraditional:
            case SystemLanguage.Chinese:
                Type = LanguageType.中文;
                break;
            case SystemLanguage.English:
                Type = LanguageType.英语;
                break;
            default:
                Type = LanguageType.中文;
                break;
        }
    }

    /// <summary>
    /// 返回文字对应的ID
    /// </summary>
    /// <param name="_str"></param>
    /// <returns></returns>
    public static int GetTextID(string _str)
    {
        int arrayLen = (Array.GetLength(0) - 1);
        for (int i = 0; i < arrayLen; i++)
        {
            if (_str == Array[i][0])
            {
                return i;
            }
        }
        Debug.Log("本地化索引匹配错误：" + _str);
        return -1;
    }

    public void CheckLanguageCtrl()
    {
        Debug.Log("----------初始化本地化设置----------");
        LoadTextAsset();
        Text[] texts = GetComponentsInChildren<Text>(true);
        int num_Text;
        foreach (Text t in texts)
        {
            if (t.gameObject.GetComponent<ShowGameData>() == null && !int.TryParse(t.text, out num_Text))
            {
                if (t.gameObject.GetComponent<LanguageCtrl>() == null)
                {
                    t.gameObject.AddComponent<LanguageCtrl>();
                }

                LanguageCtrl _ctrl = t.gameObject.GetComponent<LanguageCtrl>();
                //储存ID
                _ctrl.ID = GetTextID(_ctrl.gameObject.GetComponent<Text>().text);
            }
        }
        Debug.Log("----------本地化设置结束----------");
    }

    public void RemoveLanguageCtrl()
    {
        Text[] texts = GetComponentsInChildren<Text>(true);
        foreach (Text t in texts)
        {
            LanguageCtrl _ctrl = t.gameObject.GetComponent<LanguageCtrl>();
            if (_ctrl != null)
            {
                DestroyImmediate(_ctrl);
            }
        }
        Debug.Log("移除本地化");
    }
}
