/*
 * Holds shared game data and loads the GameSettings asset from Resources by name; Init must run
 * before anything reads mGameSettings.
 */
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using ICSharpCode.SharpZipLib.Zip;
using Newtonsoft.Json;

public class DataManager
{
    public static List<string[]> List_GameData = new List<string[]>();
    public static GameSettings mGameSettings;
    public static string Path = "Assets/Resources";
    public static string name = "GameSettings";

    public static void Init()
    {
        //单个资源配置文档
        mGameSettings = Resources.Load(name, typeof(GameSettings)) as GameSettings;
    }
}
