/*
 * Level select panel that numbers each child of LevelItemFatherGameObject from 1 on Start and
 * stores the child's zero-based index in its CrazyItemClick. It closes the push icon on every
 * enable and closes itself through SceneManager.
 */
using UnityEngine;

public class SelectCrazyScene : SceneCtrl
{
    /// <summary>
    /// 关卡像素生成父物体
    /// </summary>
    public Transform LevelItemFatherGameObject;

    public static SelectCrazyScene Instance;

    public Sprite LockImage;
    public Sprite UnLockImage;

    void Awake()
    {
        Debug.Log("-----SelectLevelScene---Awake-------");
        Instance = this;
    }

    void Start()
    {
        // Every child needs a CrazyItemClick; the third child, for example, gets the name number 3
        // and index 2.
        for (int i = 0; i < LevelItemFatherGameObject.childCount; i++)
        {
            CrazyItemClick lvc = LevelItemFatherGameObject.GetChild(i).GetComponent<CrazyItemClick>();
            lvc.SetLevelItemName(i + 1);
            lvc.LevelItemIndex = i;
        }
    }

    void Update()
    {
     
    }

    private void OnEnable()
    {
        PushIconPanel.Instance.PushIconClose();
    }

    /// <summary>
    /// 场景返回按钮事件
    /// </summary>
    public void BackBtnClick()
    {
        SceneManager.instance.CloseScene(SceneManager.SceneName.SelectCrazyPanel);
    }
}
