/*
 * Loads challenge levels from the LevelsConfig text asset, one comma-separated list of stage
 * prefab IDs per non-blank line, and hands them out one stage at a time. The static
 * CurrentLevelIndex is one cursor shared by all levels: GetLevel reads at it and advances it, and
 * the reset methods set it to 0. EnterNextLevel also advances and saves the selected level.
 */
using System.Collections.Generic;
using Selrelia.Tools.UI;
using UnityEngine;

/// <summary>
/// 挑战模式关卡配置
/// Resources/LevelsConfig.txt 每行一关，为该关各段场景的预制体ID
/// </summary>
public class LevelsConfig : MonoSingleMode<LevelsConfig>
{
    //当前关卡下一段场景的索引
    public static int CurrentLevelIndex;

    public List<List<int>> Levels = new List<List<int>>();

    protected override void Awake()
    {
        base.Awake();
        TextAsset ta = Resources.Load("LevelsConfig") as TextAsset;
        foreach (string line in ta.text.Split('\n'))
        {
            if (line.Trim().Length == 0) continue;
            List<int> level = new List<int>();
            foreach (string id in line.Split(','))
            {
                // int.Parse accepts surrounding whitespace, so a trailing \r from Windows line
                // endings still parses.
                level.Add(int.Parse(id));
            }
            Levels.Add(level);
        }
    }

    public void SetCurrentLevelIndex(int index)
    {
        CurrentLevelIndex = index;
    }

    //挑战开始
    public void ResetLevelIndex()
    {
        CurrentLevelIndex = 0;
    }

    //未进入下一关就返回主页
    public void ResetLevel()
    {
        ResetLevelIndex();
    }

    //过关，保存的挑战关卡前进一关
    public void EnterNextLevel()
    {
        CurrentLevelIndex = 0;
        GameManager.CurrentSelectLevelIndex++;
        GameManager.SetCurrentSelectLevelIndexPrefs(GameManager.CurrentSelectLevelIndex);
    }

    //关卡的场景段数，全部通关后按最后一关计
    public int GetSelectLevelLength(int level)
    {
        // The index is clamped to the last level; e.g. with 3 levels, level 5 returns the count of
        // Levels[2].
        return Levels[Mathf.Min(level, Levels.Count - 1)].Count;
    }

    /// <summary>
    /// 关卡的下一段场景ID
    /// -1 该关已没有场景，-3 所有关卡都已通过
    /// </summary>
    public int GetLevel(int level)
    {
        if (level >= Levels.Count)
        {
            return -3;
        }
        if (CurrentLevelIndex >= Levels[level].Count)
        {
            return -1;
        }
        // E.g. for level [3,7]: the cursor at 0 returns 3 and moves to 1, then 7, then -1.
        return Levels[level][CurrentLevelIndex++];
    }
}
