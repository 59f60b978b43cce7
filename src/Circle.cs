using UnityEngine;

/// <summary>
/// 玩家拖动的圆，吸走靠近的碎块
/// </summary>
public class Circle : MonoBehaviour
{
    public TargetJoint2D Tjoint;
}
