/*
 * Holds one SceneCtrl per SceneName, indexed by the enum's value, and opens or closes them on
 * request. ChangeTo closes every other open screen, opens the target, then records it in
 * CurrentScene and runs the optional callback last. Every enum member needs a non-null slot, since
 * ChangeTo visits each one.
 */
using System;
using UnityEngine;

/// <summary>
/// 场景管理器
/// 打开、关闭与切换各个界面
/// </summary>
public class SceneManager : MonoBehaviour
{
    public static SceneManager instance;

    public enum SceneName
    {
        Title,
        Game,
        Revive,
        SkinShop,
        GoldShop,
        Gift,
        Explanation,
        SelectLevelPanel,
        SelectCrazyPanel,
    }

    public static SceneName CurrentScene;

    /// <summary>
    /// 各界面，按SceneName顺序
    /// </summary>
    public SceneCtrl[] Scenes;

    void Awake()
    {
        instance = this;
    }

    public void OpenScene(SceneName name)
    {
        Scenes[(int)name].OpenScene();
    }

    public void CloseScene(SceneName name)
    {
        Scenes[(int)name].CloseScene();
    }

    /// <summary>
    /// 关闭打开的界面，打开新界面并设为当前界面
    /// 当前界面在打开之后才改变，新界面的OnEnable仍能读到之前的界面
    /// </summary>
    public void ChangeTo(SceneName name, Action callback = null)
    {
        for (int i = 0; i < Scenes.Length; i++)
        {
            if (i != (int)name && Scenes[i].gameObject.activeSelf)
            {
                Scenes[i].CloseScene();
            }
        }
        OpenScene(name);
        CurrentScene = name;
        if (callback != null) callback();
    }
}
