/*
 * Editor-authored settings asset: FPS display, localisation flag and language, and per-level knife
 * count, difficulty and boss flag.
 */
using System.Collections.Generic;
using UnityEngine;

public class GameSettings : ScriptableObject
{
    [System.Serializable]
    public class LvData
    {
        public int KnifeCount;
        public int Difficulty;
        public bool IsBoss;
    }

    public bool ShowFPS;

    public bool Localization;
    public LanguageManager.LanguageType LanguageType;

    public List<LvData> LvDataList;
}
