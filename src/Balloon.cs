/*
 * Shows the balloon with the sprite at GameManager.BalloonSkinID from Skins. It hides that sprite
 * when GameCtrl raises game over and shows it again on game init. The handlers are attached only
 * while the component is enabled.
 */
using UnityEngine;

/// <summary>
/// 气球：游戏结束时爆掉，游戏初始化时复原
/// </summary>
public class Balloon : MonoBehaviour
{
    public static Balloon instance;
    public SpriteRenderer Skin;
    public Sprite[] Skins;

    void Awake()
    {
        instance = this;
        CheckSkin();
    }

    void OnEnable()
    {
        GameCtrl.GameOverEvent += Pop;
        GameCtrl.GameInitEvent += Whole;
    }

    void OnDisable()
    {
        GameCtrl.GameOverEvent -= Pop;
        GameCtrl.GameInitEvent -= Whole;
    }

    public void CheckSkin()
    {
        Skin.sprite = Skins[GameManager.BalloonSkinID];
    }

    void Pop()
    {
        Skin.enabled = false;
    }

    void Whole()
    {
        Skin.enabled = true;
    }
}
