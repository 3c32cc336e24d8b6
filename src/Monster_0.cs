using UnityEngine;

/// <summary>
/// Monster_0 动态障碍物
/// </summary>
public class Monster_0 : MonsterMoveBase
{
}
