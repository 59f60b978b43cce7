/*
 * Marks a skin cell as locked while PlayerPrefs lacks the key "BalloonSkin"+ID and as chosen while
 * GameManager.BalloonSkinID equals ID, refreshing on each enable and each Check call.
 */
using System;
using UnityEngine;

/// <summary>
/// 皮肤商城中的气球皮肤，显示是否拥有、是否正在使用
/// </summary>
public class UIBalloonSkin : MonoBehaviour
{
    /// <summary>
    /// Invoking it refreshes every cell that has woken and not yet been destroyed, even an inactive
    /// one; the empty starting delegate keeps it non-null.
    /// </summary>
    public static Action Check = delegate { };

    public int ID;
    //未拥有时显示
    public GameObject LockObj;
    //正在使用时显示
    public GameObject ChosenObj;

    protected virtual void Awake()
    {
        Check += Refresh;
    }

    protected virtual void OnDestroy()
    {
        Check -= Refresh;
    }

    void OnEnable()
    {
        Refresh();
    }

    public void Refresh()
    {
        LockObj.SetActive(!PlayerPrefs.HasKey("BalloonSkin" + ID));
        ChosenObj.SetActive(GameManager.BalloonSkinID == ID);
    }
}
