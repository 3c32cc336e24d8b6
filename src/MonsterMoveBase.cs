/*
 * Drives obstacles that move in a configured direction while the hero is within range in x. Start
 * fixes the signs of the two speeds from moveDirction and remembers the start position. Update
 * gates movement on hero distance and calls CheckMove each active frame, which translates or
 * rotates the object and freezes it once it strays moveDictanceLimit from the start. The isAct
 * property calls the virtual StartMove hook each time the obstacle turns from inactive to active,
 * so subclasses can add behaviour at that moment.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

#region 移动基类

//和所有障碍物 : 算作障碍物的运动
public class MonsterMoveBase : MonoBehaviour
{
    /// <summary>
    /// Starts false, so the first activation fires StartMove.
    /// </summary>
    private bool _isAct = false;
    protected Transform hero;
    protected BoxCollider triggerBox;

    [Header("相对于自身或世界运动 :")]
    public Space space;
    /// <summary>
    /// Captured in Start; every range check, ping-pong turn and the limit clamp in CheckMove is
    /// measured from it.
    /// </summary>
    protected Vector3 initPos;
    /// <summary>
    /// Set only in CheckMove and reset by Monster_1.Revive.
    /// </summary>
    internal bool isLimit;

    [Header("X轴移动速度 :")][Range(0, 50)]
    public float moveSpeed = 2;//x轴
    [Header("Y轴移动速度 :")][Range(0, 50)]
    public float moveSpeedY = 1;//y轴

    [Header("旋转速度(仅单类运动可用) :")][Range(-100, 100)]
    public int rotateSpeed = 5;

    [Header("与英雄相距该距离开始移动 :")]
    public float actDistanceWithHero = 10;
    protected float stopDistanceWithHero = 1000;

    [Header("障碍移动方向 :")]
    public MoveDirection moveDirction = MoveDirection.right;

    [Header("移动距离上限 (斜向以X轴为准) :")]
    [Range(0, 50)]
    public float moveDictanceLimit = 3;

    /// <summary>
    /// StartMove runs before _isAct is updated, so inside the hook isAct still reads false.
    /// </summary>
    protected bool isAct
    {
        get
        {
            return _isAct;
        }
        set
        {
            if (_isAct != value)
            {
                if (!_isAct)
                    StartMove();
                _isAct = value;
            }
        }
    }

    //协同 子类重写
    protected virtual void StartMove()
    {}

    protected void Start()
    {
        gameObject.layer = 8;

        hero = HeroCtrl.instance.transform;
        if (hero == null)
        {
            hero = transform;
        }
        if (GetComponent<BoxCollider>())
        {
            triggerBox = GetComponent<BoxCollider>();
        }
        initPos = transform.position;
        // Inspector values are forced positive first, then the direction decides the sign:
        // leftRight starts moving left, leftUp_RightDown starts right and down, while upDown and
        // leftDown_RightUp start with both speeds positive.
        moveSpeed = Mathf.Abs(moveSpeed);
        moveSpeedY = Mathf.Abs(moveSpeedY);

        if (moveDirction == MoveDirection.leftRight || moveDirction == MoveDirection.left || moveDirction == MoveDirection.down|| moveDirction == MoveDirection.leftDown || moveDirction == MoveDirection.leftUp)
            moveSpeed = -Mathf.Abs(moveSpeed);
        if (moveDirction == MoveDirection.down || moveDirction == MoveDirection.leftDown || moveDirction == MoveDirection.rightDown || moveDirction == MoveDirection.leftUp_RightDown)
            moveSpeedY = -Mathf.Abs(moveSpeedY);
    }

    // Update is called once per frame
    void Update()
    {
        // Below y = -2 the obstacle is skipped entirely and isAct keeps its last value.
        if (transform.position.y < -2)
            return;
        // The active window is hero x strictly within actDistanceWithHero of the current x: an
        // obstacle at x = 20 with distance 10 moves while the hero is between 10 and 30. CheckMove
        // runs before isAct is set, so the first step comes before StartMove.
        if (hero.position.x > transform.position.x - actDistanceWithHero &&
            hero.position.x < transform.position.x + actDistanceWithHero)
        {
            CheckMove();
            isAct = true;
        }
        else
        {
            isAct = false;
        }
    }

    /// <summary>
    /// A zero moveSpeed returns before anything, so rotate-only obstacles also need a nonzero
    /// moveSpeed. Once the distance from initPos reaches the limit, isLimit stops all further
    /// movement until a revive puts the monster back and clears it.
    /// </summary>
    void CheckMove()
    {
        if (moveSpeed == 0)
            return;
        if (!isLimit)
        {
            // Distance is measured in 3D from initPos, so diagonal movement counts both axes.
            if (Vector3.Distance(transform.position, initPos) >= moveDictanceLimit)
            {
                // An overshoot is pulled back onto the limit along the current offset: initPos
                // (0,0,0), limit 3 and position (3.2,0,0) becomes (3,0,0).
                if (Vector3.Distance(transform.position, initPos) > moveDictanceLimit)
                    transform.position = Vector3.Normalize(transform.position - initPos) * moveDictanceLimit + initPos;
                isLimit = true;
                return;
            }
        }
        else
        {
            return;
        }
        if (moveDirction == MoveDirection.rotate)
        {
            // Rotates around Util.Vector3Back at 20 × rotateSpeed per second in the chosen space;
            // a negative rotateSpeed turns the other way.
            transform.Rotate(Util.Vector3Back * 20 * rotateSpeed * Time.deltaTime, space);
        }
        if (moveDirction == MoveDirection.left || moveDirction == MoveDirection.right || moveDirction == MoveDirection.leftRight)
        {
            if (moveDirction == MoveDirection.leftRight)
            {
                // Ping-pong turns at half the limit on each side: with limit 3 and initPos.x 0 the
                // speed flips to positive below -1.5 and to negative above 1.5, so the full limit
                // is never reached and isLimit stays false.
                if (transform.position.x + moveDictanceLimit / 2 < initPos.x)
                {
                    moveSpeed = Mathf.Abs(moveSpeed);
                    CheckSprite();
                }
                if (transform.position.x - moveDictanceLimit / 2 > initPos.x)
                {
                    moveSpeed = -Mathf.Abs(moveSpeed);
                    CheckSprite();
                }
            }
            // Translate uses space, so with Space.Self a rotated obstacle moves along its own
            // axes.
            transform.Translate(Util.Vector3Right * moveSpeed * Time.deltaTime, space);
        }
        if (moveDirction == MoveDirection.up || moveDirction == MoveDirection.down || moveDirction == MoveDirection.upDown)
        {
            if (moveDirction == MoveDirection.upDown)
            {
                // Same half-limit turning as the horizontal case, applied to y and moveSpeedY.
                if (transform.position.y + moveDictanceLimit / 2 < initPos.y)
                {
                    moveSpeedY = Mathf.Abs(moveSpeedY);
                    CheckSprite();
                }
                if (transform.position.y - moveDictanceLimit / 2 > initPos.y)
                {
                    moveSpeedY = -Mathf.Abs(moveSpeedY);
                    CheckSprite();
                }
            }
            transform.Translate(Util.Vector3Up * moveSpeedY * Time.deltaTime, space);
        }
        if (moveDirction == MoveDirection.leftDown || moveDirction == MoveDirection.leftUp || moveDirction == MoveDirection.rightDown || moveDirction == MoveDirection.rightUp || moveDirction == MoveDirection.leftDown_RightUp || moveDirction == MoveDirection.leftUp_RightDown)
        {
            if (moveDirction == MoveDirection.leftDown || moveDirction == MoveDirection.leftUp)
                moveSpeed = -Mathf.Abs(moveSpeed);
            else if (moveDirction == MoveDirection.leftDown || moveDirction == MoveDirection.rightDown)
                moveSpeedY = -Mathf.Abs(moveSpeedY);
            else if (moveDirction == MoveDirection.leftDown_RightUp || moveDirction == MoveDirection.leftUp_RightDown)
            {
                // Diagonal ping-pong turns on x only and sets both signs together, so the path
                // reverses along the same line.
                if (transform.position.x + moveDictanceLimit / 2 < initPos.x)
                {
                    moveSpeed = Mathf.Abs(moveSpeed);
                    if (moveDirction == MoveDirection.leftDown_RightUp)
                        moveSpeedY = Mathf.Abs(moveSpeedY);
                    if (moveDirction == MoveDirection.leftUp_RightDown)
                        moveSpeedY = -Mathf.Abs(moveSpeedY);
                    CheckSprite();
                }
                if (transform.position.x - moveDictanceLimit / 2 > initPos.x)
                {
                    moveSpeed = -Mathf.Abs(moveSpeed);
                    if (moveDirction == MoveDirection.leftDown_RightUp)
                        moveSpeedY = -Mathf.Abs(moveSpeedY);
                    if (moveDirction == MoveDirection.leftUp_RightDown)
                        moveSpeedY = Mathf.Abs(moveSpeedY);
                    CheckSprite();
                }
            }
            transform.Translate(Util.Vector3Right * moveSpeed * Time.deltaTime, space);
            transform.Translate(Util.Vector3Up * moveSpeedY * Time.deltaTime, space);
        }
    }


    void CheckSprite()
    {

    }

    private void OnTriggerEnter(Collider collider)
    {
        if (moveDirction == MoveDirection.onlyVanish)
            return;
    }

    IEnumerator WaitForChange()
    {
        triggerBox.enabled = false;
        yield return 1;
        triggerBox.enabled = true;
    }
}
#endregion
