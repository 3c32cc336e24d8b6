/// <summary>
/// Movement patterns given to moving floors and monsters through their moveDirction field.
/// </summary>
public enum MoveDirection
{
    right,
    left,
    leftRight,
    up,
    down,
    upDown,
    leftDown_RightUp,
    leftUp_RightDown,
    leftDown,
    leftUp,
    rightDown,
    rightUp,
    rotate,
    onlyVanish,
}
