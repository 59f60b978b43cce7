using DG.Tweening;
using UnityEngine;

/// <summary>
/// 场景控制器
/// 主要控制场景的显示与隐藏
/// 包括开场动画和关场动画
/// </summary>
[RequireComponent(typeof(CanvasGroup))]
public class SceneCtrl : MonoBehaviour, ICanvasRaycastFilter
{
    /// <summary>
    /// 画布组组件
    /// 控制透明度和射线是否穿透
    /// </summary>
    [HideInInspector] public CanvasGroup cg;

    /// <summary>
    /// 是否射线通过判断
    /// 控制画布组射线是否穿过
    /// </summary>
    public bool IsRaycastLocationValid(Vector2 sp, Camera eventCamera)
    {
        // Raycasts only hit when alpha is exactly 1, so a panel mid-fade neither receives nor
        // blocks clicks.
        return CG.alpha == 1;
    }

    /// <summary>
    /// 画布组属性
    /// </summary>
    public CanvasGroup CG
    {
        get
        {//判空
            // Fetched lazily and added if missing, so CG is never null even before Awake.
            if (cg == null)
            {
                //获取自身
                cg = GetComponent<CanvasGroup>();
            }
            //如果还是空则添加
            if (cg == null)
            {
                cg = gameObject.AddComponent<CanvasGroup>();
            }
            //返回画布组
            return cg;
        }
    }

    /// <summary>
    /// 打开场景
    /// 显示且有渐显动画
    /// </summary>
    public virtual void OpenScene()
    {
        // Killing without completing means a pending CloseScene fade never fires its OnComplete,
        // which would otherwise deactivate the panel after it reopens.
        CG.DOKill(false);
        CG.alpha = 0;
        gameObject.SetActive(true);
        // SetUpdate(true) runs the fade on unscaled time, so it still plays when Time.timeScale is
        // 0.
        CG.DOFade(1, 0.2f).SetEase(Ease.Linear).SetUpdate(true);
    }

    /// <summary>
    /// 关闭场景
    /// 有渐隐动画且并将隐藏自身
    /// </summary>
    public virtual void CloseScene()
    {
        // The panel stays active until the fade ends, and only then is hidden.
        CG.DOFade(0, 0.2f).SetEase(Ease.Linear).SetUpdate(true).OnComplete(() => gameObject.SetActive(false));
    }
}
