/*
 * Moves the player character by microphone loudness: each frame Update maps the volume to a
 * smoothed horizontal speed and a jump speed, using thresholds shifted by a sensitivity scrollbar,
 * then moves the CharacterController by moveDirection. GameEvent handlers subscribed in OnEnable
 * switch the hero between standing, running, dead and finished, and the ChangeState override swaps
 * the foot and eye sprites for each new state. Triggers raise finish or death and attach the hero
 * to moving floors, while Revive restores renderers, colliders and position. A coroutine shows an
 * ad after a long silence.
 */
using DG.Tweening;
using DG.Tweening.Plugins.Options;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class HeroCtrl : HeroBase {
    /// <summary>
    /// Update rewrites this every frame: true when the volume is above 1 or the run has ended.
    /// MovingListener polls it to detect silence.
    /// </summary>
    bool IsMove;
    /// <summary>
    /// Set once the idle ad is shown; nothing in this class clears it, so later passes of
    /// MovingListener stop at once.
    /// </summary>
    bool IsAdShow;
    CharacterController heroCtrller;
    bool isFinish = false, isArriveEnd = false, isOver = false;
    int guideStep;
    bool isReversed;
    bool isTouchDiePoint = false;
    public static HeroCtrl instance;
    bool isTest = false;
    #region 音量
    const float _moveMinStep = 5;       //音量向右移动需要满足的最小值
    const float _moveMaxStep = 50;      //音量向右移动需要满足的最大值
    const float _jumpMinStep = 15;      //音量向上跳动需要满足的最小值
    const float _jumpMaxStep = 100;      //音量向上跳动需要满足的最大值
    /// <summary>
    /// Last scrollbar value seen by lingmin, so PlayerPrefs is written only when the slider moves.
    /// </summary>
    float _lingmin = 0;
    public tk2dUIScrollbar bar;
    #endregion


    #region 动作状态
    const float moveSpeedInit = 0.9f;             //向右移动的速度
    const float moveSpeedLimit = 2.5f;
    const float jumpSpeedDowmLimit = -2.8f;    //向下降落的速度
    Vector3 moveVelocity=Vector3.zero;
    const float moveSmoothTime = 0.07f;
    #endregion

    #region 图片元件
    public tk2dSprite[] eyes;
    public tk2dSprite[] feet;
    public tk2dSprite body;
    bool isJumpEnable = true;
    #endregion

    #region 图片名称
    string bodyStr = "body";
    string eye_openStr = "eye_open";
    string eye_closeStr = "eye_close";
    string leftFootStr0 = "left_0";
    string leftFootStr1 = "left_1";
    string rightFootStr0 = "right_0";
    string rightFootStr1 = "right_1";
    #endregion
    // Use this for initialization
    void Awake () {
        instance = this;
        heroCtrller = GetComponent<CharacterController>();
        InitSprite();
        StartCoroutine(MovingListener());
    }

    /// <summary>
    /// Wakes every second; while the hero is silent it keeps waiting one second at a time, leaving
    /// on any sound or if an ad is already up. The ad fires when i reaches 15, which is about 17
    /// seconds of silence counting the first wait.
    /// </summary>
    IEnumerator MovingListener()
    {
        while (true)
        {
            yield return new WaitForSeconds(1f);

            if (IsMove == false)
            {
                for (int i = 0; i <= 20; i++)
                {
                    if (IsMove == true)
                    {
                        break;
                    }

                    if (IsAdShow == true)
                    {
                        break;
                    }

                    yield return new WaitForSeconds(1f);

                    if (IsMove == true)
                    {
                        break;
                    }
                    
                    //持续20秒没动静
                    if (i == 15)
                    {
                        Debug.Log("long time no operate");
                        TJAds.ShowNormal(new TJAds.Param());
                        IsAdShow = true;
                        break;
                    }
                }
            }
        }

    }

    void InitSprite()
    {
        body.SetSprite(bodyStr);
        eyes[0].SetSprite(eye_openStr);
        eyes[1].SetSprite(eye_openStr);
        feet[0].SetSprite(leftFootStr0);
        feet[1].SetSprite(rightFootStr0);
    }
	/// <summary>
	/// OnDisable removes the same six handlers, so a disabled hero receives no events.
	/// </summary>
	void OnEnable () {
        Singleton<GameEvent>.Instance.ReadyRun += ReadyRun;
        Singleton<GameEvent>.Instance.StartRun += StartRun;
        Singleton<GameEvent>.Instance.HeroDie += HeroDie;
        Singleton<GameEvent>.Instance.FinishRun += FinishRun;
        Singleton<GameEvent>.Instance.OverRun += OverRun;
        Singleton<GameEvent>.Instance.ArriveEnd += ArriveEnd;


    }

	void OnDisable () {
        Singleton<GameEvent>.Instance.ReadyRun -= ReadyRun;
        Singleton<GameEvent>.Instance.StartRun -= StartRun;
        Singleton<GameEvent>.Instance.HeroDie -= HeroDie;
        Singleton<GameEvent>.Instance.FinishRun -= FinishRun;
        Singleton<GameEvent>.Instance.OverRun -= OverRun;
        Singleton<GameEvent>.Instance.ArriveEnd -= ArriveEnd;
        
    }

    void ReadyRun()
    {
        CurState = HeroState.stand;
    }

    void StartRun()
    {
        CurState = HeroState.run;
        moveDirection.x = moveSpeedX;
        moveDirection.y = moveSpeedY;
    }

    void HeroDie()
    {
        CurState = HeroState.die;
    }

    /// <summary>
    /// isFinish makes Update return early from the next frame on, which freezes the hero in the
    /// smile pose.
    /// </summary>
    void FinishRun()
    {
        Debug.Log("finish");
        isFinish = true;
        StopWalk();
        SmileEye();
        GameSoundMgr.instance.PlayFinishSound();
    }
    IEnumerator HideHero()
    {
        yield return new WaitForSeconds(3f);
        gameObject.SetActive(false);
    }
    void OverRun()
    {
        isOver = true;
    }
    void ArriveEnd()
    {
        isArriveEnd = true;
    }
	// Use this for initialization
	void Start () {
        // Restores the saved sensitivity, or 0.5 if none is stored, then fires startRun. OnEnable
        // ran before Start, so StartRun reaches this hero and sets its starting speeds.
        bar.Value = PlayerPrefs.GetFloat("lingmin", 0.5f);
        CurState = HeroState.stand;
        Singleton<GameEvent>.Instance.startRun();
    }

    public float volume
    {
        get
        {
            return  MicroPhoneInput.getInstance().Volume;
        }
    }
    /// <summary>
    /// Thresholds fall as the slider rises: moveMinStep goes from 6.5 at lingmin 0 to 3.5 at 1,
    /// moveMaxStep from 55 to 45 and jumpMinStep from 18 to 12, while jumpMaxStep stays 100. At 0.5
    /// all of them equal the base constants.
    /// </summary>
    float moveMinStep
    {
        get
        {
            return (0.5f - lingmin) * 3 + _moveMinStep;
        }
    }

    float moveMaxStep
    {
        get
        {
            return (0.5f - lingmin) * 10 + _moveMaxStep;
        }
    }

    float jumpMinStep
    {
        get
        {
            return (0.5f - lingmin) * 6 + _jumpMinStep;
        }
    }

    float jumpMaxStep
    {
        get
        {
            return _jumpMaxStep;
        }
    }

    public float GetMoveMinStep()
    {
        return moveMinStep;
    }

    /// <summary>
    /// 获取滑动条的值
    /// </summary>
    float lingmin
    {
        get
        {
            // The cache is set before SetFloat reads lingmin again, so that nested read sees no
            // change and does not recurse.
            if (_lingmin != bar.Value)
            {            
                _lingmin = bar.Value;
                PlayerPrefs.SetFloat("lingmin", lingmin);
            }
           
            return bar.Value;
        }
    }
    // Update is called once per frame
    void Update () {
        
        // When finished, over or dead, IsMove is forced true so no idle ad appears, and the hero
        // does not move.
        if (isFinish || isOver || CurState == HeroState.die)
        {
            IsMove = true;
            return;
        }
        else
        {
            // This silence test feeds only the idle watchdog; the speed thresholds below are
            // separate.
            if (volume <= 1)
            {
                IsMove = false;
            }
            else
            {
                IsMove = true;
            }

            // Only x gets a new target; y and z are given their current values, so quiet input
            // eases the horizontal speed toward zero over about moveSmoothTime.
            if (volume < moveMinStep)
            {
                moveDirection = Vector3.SmoothDamp(moveDirection, new Vector3(0, moveDirection.y, moveDirection.z), ref moveVelocity, moveSmoothTime);
            }
            else if (volume > moveMinStep && volume < moveMaxStep)
            {
                // Target speed scales linearly from moveSpeedInit at moveMinStep. With base
                // thresholds (5, 50), a volume of 27.5 gives 0.9 + 0.5 × 1.6 = 1.7. The top of
                // the range reaches moveSpeedLimit, the value used for louder input.
                moveDirection = Vector3.SmoothDamp(moveDirection, new Vector3(moveSpeedInit + ((volume - moveMinStep) / (moveMaxStep - moveMinStep)) * (moveSpeedLimit - moveSpeedInit), moveDirection.y, moveDirection.z), ref moveVelocity, moveSmoothTime);
            }
            else
            {
                // Louder input targets the top speed, moveSpeedLimit.
                moveDirection = Vector3.SmoothDamp(moveDirection, new Vector3(moveSpeedLimit, moveDirection.y, moveDirection.z), ref moveVelocity, moveSmoothTime);
            }

            // Below jumpMinStep nothing jumps. Above it, the jump speed is interpolated from
            // HeroBase's moveMinSpeedY toward moveMaxSpeedY, so with thresholds 15 and 100 a
            // volume of 57.5 gives the midpoint. JumpClick acts only while running, so a held
            // sound does not jump again in mid-air.
            if (volume < jumpMinStep)
            {

            }
            else if (volume > jumpMinStep && volume < jumpMaxStep)
            {
                JumpClick(moveMinSpeedY + (volume - jumpMinStep) / (jumpMaxStep - jumpMinStep) * (moveMaxSpeedY - moveMinSpeedY));
            }
            else
            {
                JumpClick(moveMinSpeedY + (volume - jumpMinStep) / (jumpMaxStep - jumpMinStep) * (moveMaxSpeedY - moveMinSpeedY));
            }
            // State comes from physics: grounded with horizontal speed at or below 0.05 is stand,
            // and faster is run. Airborne and rising is jump; otherwise it is drop.
            if (heroCtrller.isGrounded)
            {
                if (moveDirection.x <= 0.05f)
                {
                    CurState = HeroState.stand;
                }
                else
                {
                    CurState = HeroState.run;
                }
            }
            else
            {
                if (moveDirection.y > 0)
                {
                    CurState = HeroState.jump;
                }
                else
                {
                    CurState = HeroState.drop;
                }
            }
        }
      
        

        // Standing clears horizontal speed but still applies gravity and Move, so the hero settles
        // on the ground or keeps falling.
        if (CurState == HeroState.stand)
        {
            if (moveDirection.x != 0)
            {
                moveDirection.x = 0;
            }
            // Gravity lowers y only while it is above moveSpeedY, so moveSpeedY acts as the lowest
            // vertical speed.
            if(moveDirection.y > moveSpeedY)
            {
                moveDirection.y -= gravity * Time.deltaTime;
            }
            heroCtrller.Move(moveDirection * Time.deltaTime);
            if(isInMoveFoor)
            {
                
            }
            
        }
        else if (CurState != HeroState.die)
        {
            if (moveDirection.y > moveSpeedY)
            {
                moveDirection.y -= gravity * Time.deltaTime;
            }
            heroCtrller.Move(moveDirection * Time.deltaTime);
            if (CurState == HeroState.run && isInMoveFoor)
            {

            }
        }

    }
    /// <summary>
    /// Velocity in units per second; Update scales it by deltaTime before passing it to
    /// CharacterController.Move.
    /// </summary>
    public Vector3 moveDirection = Util.Vector3Zero;
    bool isInMoveFoor;
    Transform moveFloor;
    Vector3 enterPos;


    protected override void ChangeState(HeroState state)
    {
        ChangeAni(state);
    }
    /// <summary>
    /// Stand stops the feet and opens the eyes. Run, jump and drop keep the feet cycling with open
    /// or closed eyes. Death cycles the feet with the tilted open-eye pose.
    /// </summary>
    void ChangeAni(HeroState state)
    {
        if (state == HeroState.stand)
        {
            StopWalk();
            openEye();
        }
        else if (state == HeroState.run)
        {
            StartWalk();
            openEye();
        }
        else if (state == HeroState.jump)
        {
            StartWalk();
            CloseEye();
        }
        else if (state == HeroState.drop)
        {
            StartWalk();
            CloseEye();
        }
        else if(state == HeroState.die )
        {
            StartWalk();
            DieEye();
        }
    }

    /// <summary>
    /// Restarting by name keeps a single walk coroutine alive, because string-based StopCoroutine
    /// stops only coroutines started by that name.
    /// </summary>
    void StartWalk()
    {
        StopCoroutine("walk");
        StartCoroutine("walk");
    }

    void StopWalk()
    {
        StopCoroutine("walk");
        feet[0].SetSprite(leftFootStr0);
        feet[1].SetSprite(rightFootStr0);
    }
    IEnumerator walk()
    {
        var offset = 0.1f;
        while (true)
        {
            feet[0].SetSprite(leftFootStr0);
            feet[1].SetSprite(rightFootStr1);
            yield return new WaitForSeconds(offset);
            feet[0].SetSprite(leftFootStr1);
            feet[1].SetSprite(rightFootStr0);
            yield return new WaitForSeconds(offset);
        }

    }

    /// <summary>
    /// Resetting the rotation here undoes the 90-degree tilt left by SmileEye or DieEye.
    /// </summary>
    void openEye()
    {
        eyes[0].transform.localEulerAngles = Vector3.zero;
        eyes[1].transform.localEulerAngles = Vector3.zero;
        eyes[0].SetSprite(eye_openStr);
        eyes[1].SetSprite(eye_openStr);
    }

    void CloseEye()
    {
        eyes[0].transform.localEulerAngles = Vector3.zero;
        eyes[1].transform.localEulerAngles = Vector3.zero;
        eyes[0].SetSprite(eye_closeStr);
        eyes[1].SetSprite(eye_closeStr);
    }

    void SmileEye()
    {
        eyes[0].SetSprite(eye_closeStr);
        eyes[1].SetSprite(eye_closeStr);
        eyes[0].transform.localEulerAngles =  Vector3.forward * 90;
        eyes[1].transform.localEulerAngles =  Vector3.back * 90;
    }

    void DieEye()
    {
        eyes[0].SetSprite(eye_openStr);
        eyes[1].SetSprite(eye_openStr);
        eyes[0].transform.localEulerAngles = Vector3.forward * 90;
        eyes[1].transform.localEulerAngles = Vector3.back * 90;
    }
    /// <summary>
    /// 头部撞击物体
    /// </summary>
    public void HeadTouckUp()
    {
        if (CurState != HeroState.die)
        {
            moveDirection.y = 3;
        }
    }

    /// <summary>
    /// 接触地面
    /// </summary>
    public void TouchFloor()
    {
        if (CurState != HeroState.die)
        {
        }
    }

    /// <summary>
    /// 复活
    /// </summary>
    public void Revive()
    {
        // Position is set while the CharacterController is still turned off from HeroDieEvent, and
        // only then is it re-enabled. If a step throws, the catch still shows all renderers, but
        // the steps after the throw are skipped.
        try
        {
            StopCoroutine("DieAni");
            // Stopping DieAni halts its blinking; ShowBody then keeps every renderer on for ten
            // frames.
            StartCoroutine("ShowBody");
            body.GetComponent<Renderer>().enabled = true;
            eyes[0].GetComponent<Renderer>().enabled = true;
            eyes[1].GetComponent<Renderer>().enabled = true;
            feet[0].GetComponent<Renderer>().enabled = true;
            feet[1].GetComponent<Renderer>().enabled = true;
            transform.position = ReviveMgr.instance.GetRevivePoints(transform.position);
            MonoSingleton<CameraMove_zh>.Instance.CheckReviveMgr(transform.position);
            heroCtrller.enabled = true;
            CurState = HeroState.stand;
            moveDirection.x = 0;
            moveDirection.y = 0;
            if (heroCtrller.GetComponent<BoxCollider>())
            {
                heroCtrller.GetComponent<BoxCollider>().enabled = true;
            }
        }
        catch (System.Exception ex)
        {
            body.GetComponent<Renderer>().enabled = true;
            eyes[0].GetComponent<Renderer>().enabled = true;
            eyes[1].GetComponent<Renderer>().enabled = true;
            feet[0].GetComponent<Renderer>().enabled = true;
            feet[1].GetComponent<Renderer>().enabled = true;
            Debug.Log("~~~~~~~~~~~~~~~~~~error:" + ex.Message);
        }

    }

    IEnumerator ShowBody()
    {
        for (int i = 0; i < 10; i++)
        {
            body.GetComponent<Renderer>().enabled = true;
            eyes[0].GetComponent<Renderer>().enabled = true;
            eyes[1].GetComponent<Renderer>().enabled = true;
            feet[0].GetComponent<Renderer>().enabled = true;
            feet[1].GetComponent<Renderer>().enabled = true;
            yield return 1;
        }
    }



    void JumpClick(float speed)
    {
        // Jumps only from the run state, and never after finish, game over or death.
        if (CurState != HeroState.die && !isFinish && !isOver && isJumpEnable)
        {
            if (CurState == HeroState.run)
            {
                CurState = HeroState.jump;
                moveDirection.y = speed;
                GameSoundMgr.Instance.PlayJumpSound();
            }
        }
    }

    void OnTriggerEnter(Collider other)
    {
        Debug.Log("~~~~~~~~~~~~~~~~~~~~~~~~~~" + other.gameObject.tag);
        if (other.gameObject.CompareTag("Finish"))
        {
            Singleton<GameEvent>.Instance.finishRun();
        }
        else if (other.gameObject.CompareTag("die"))
        {
            HeroDieEvent();
        }
        else if (other.gameObject.CompareTag("monster"))
        {
            HeroDieEvent();
        }
        else if (other.gameObject.CompareTag("movefloor"))
        {
            Debug.Log("??????????????????movefloor");
            isInMoveFoor = true;
            // Parenting to the platform's parent makes the hero ride along with it; OnTriggerExit
            // unparents it to the scene root.
            moveFloor = other.transform.parent;
            heroCtrller.transform.SetParent(moveFloor);

            enterPos = heroCtrller.transform.localPosition;
        }
    }

    void OnTriggerExit(Collider other)
    {
        if (other.gameObject.CompareTag("movefloor"))
        {
            isInMoveFoor = false;
            moveFloor = null;
            heroCtrller.transform.SetParent(null);
        }
    }

    void HeroDieEvent()
    {
        // In test mode, death becomes a teleport to HeroBase's safePos.
        if (isTest)
        {
            transform.position = safePos;
            return;
        }
        // The event's HeroDie handler sets the die state, which stops movement in Update. Turning
        // the colliders off stops further contacts while dead.
        Singleton<GameEvent>.Instance.heroDie();
        heroCtrller.enabled = false;
        if (heroCtrller.GetComponent<BoxCollider>())
        {
            heroCtrller.GetComponent<BoxCollider>().enabled = false;
        }


        StartCoroutine("DieAni");
    }

    /// <summary>
    /// Waits a frame, shows the dead eyes, waits 0.3 s and plays the sound. It then toggles
    /// visibility five times 0.1 s apart: i = 0, 2 and 4 hide, while 1 and 3 show, so the hero ends
    /// hidden about half a second later.
    /// </summary>
    IEnumerator DieAni()
    {
        yield return 1;
        DieEye();
        yield return new WaitForSeconds(0.3f);
        GameSoundMgr.instance.PlayDieSound();
        bool show = false;
        for (int i = 0; i < 5; i++)
        {
            show = i % 2 == 1;
            body.GetComponent<Renderer>().enabled = show;
            eyes[0].GetComponent<Renderer>().enabled = show;
            eyes[1].GetComponent<Renderer>().enabled = show;
            feet[0].GetComponent<Renderer>().enabled = show;
            feet[1].GetComponent<Renderer>().enabled = show;
            yield return new WaitForSeconds(0.1f);
        }


    }

}
