/*
 * Level select panel that numbers each child of LevelItemFatherGameObject from 1 on Start and
 * stores the child's zero-based index in its LevelItemClick. It closes the push icon on every
 * enable, and its back button closes it through SceneManager.
 */
using UnityEngine;
/// <summary>
/// 选择关卡面板
/// </summary>
public class SelectLevelScene : SceneCtrl
{
    /// <summary>
    /// 关卡像素生成父物体
    /// </summary>
    public Transform LevelItemFatherGameObject;

    public static SelectLevelScene Instance;

    public Sprite LockImage;
    public Sprite UnLockImage;

    void Awake()
    {
        Instance = this;
    }

    void Start()
    {
        // Every child needs a LevelItemClick; the first child, for example, gets the name number 1
        // and index 0.
        for (int i = 0; i < LevelItemFatherGameObject.childCount; i++)
        {
            LevelItemClick lvc = LevelItemFatherGameObject.GetChild(i).GetComponent<LevelItemClick>();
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

    private void OnDisable()
    {
       
    }

    /// <summary>
    /// 场景返回按钮事件
    /// </summary>
    public void BackBtnClick()
    {
        SceneManager.instance.CloseScene(SceneManager.SceneName.SelectLevelPanel);
    }
}
