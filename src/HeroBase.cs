/*
 * Base hero component that holds the movement and jump settings shown in the Inspector and a small
 * state machine. Subclasses override ChangeState to react to state changes. Each real change first
 * records a respawn point if the hero was running or standing.
 */
using UnityEngine;

public class HeroBase : MonoBehaviour
{
    [Header ("英雄当前状态")]
    public HeroState curState;
    [Header ("X轴移动速度 :")]
    public float moveSpeedX = 1.5f;
    [Header ("Y轴下落速度限制 :")]
    public float moveSpeedY = -6f;
    [Header ("Y轴最小起跳速度限制 :")]
    public float moveMinSpeedY = 1f;
    [Header ("Y轴最大起跳速度限制 :")]
    public float moveMaxSpeedY = 3f;
    [Header ("单跳Y轴速度 :")]
    public float jumpSingleSpeedY = 11f;
    [Header ("连跳Y轴速度 :")]
    public float jumpCombSpeedY = 11f;
    [Header ("小跳Y轴速度 :")]
    public float jumpSmallSpeedY = 8f;
    [Header ("连跳次数限制 :")]
    public int jumpNumLimit = 2;
    [Header ("重力指数 :")]
    public float gravity = 2.5f;
    [Header ("连跳是否翻滚 :")]
    public bool isJumpCombRoll = true;
    [Header ("连跳是否翻滚 :")]
    public float hideTimeForDie = 0.3f;

    #region 状态机
    public enum HeroState
    {
        stand,
        run,
        jump,
        drop,
        die
    }

    protected HeroState CurState {
        get { return curState; }
        // Setting the same state does nothing. When leaving run or stand, safePos becomes the
        // current position offset by (-0.8, 0.5, 0). The new state is stored before ChangeState is
        // called.
        set { 
            if (value != curState) {
                if (this.curState == HeroState.run || this.curState == HeroState.stand) {
                    safePos = transform.position + new Vector3(-0.8f, .5f, 0);
                }
                this.curState = value;
                ChangeState(this.curState);
            }
        }
    }
    /// <summary>
    /// Jumps made so far, for subclasses to check against jumpNumLimit.
    /// </summary>
    protected int jumpCount = 0;

    /// <summary>
    /// 状态机监听
    /// </summary>
    /// <param name="curState"></param>
    protected virtual void ChangeState(HeroState curState)
    {

    }
    #endregion 


    /// <summary>
    /// Last respawn point, refreshed each time the state changes away from run or stand.
    /// </summary>
    protected Vector3 safePos;
}
