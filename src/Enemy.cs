using UnityEngine;

/// <summary>
/// 障碍物，切分成碎块时移除
/// </summary>
public class Enemy : MonoBehaviour
{
}
