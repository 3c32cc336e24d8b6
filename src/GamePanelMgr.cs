/*
 * Drives the in-game revive, game-over, finish and hint panels, plus the ad banner. It reacts to
 * tk2d button clicks and to GameEvent events (HeroDie, Revive, FinishRun, OverRun), hooking them
 * in OnEnable and unhooking them in OnDisable. When the hero dies, a short delay passes, time is
 * paused and the revive panel opens. A completed rewarded ad raises the revive event and resumes
 * time; closing the panel resumes time and calls overRun. Static fields (banner flag, close
 * counter, CanADShow) keep their values across instances and scene loads.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using TJ;
using VELMENEX.DevKit;
using Newtonsoft.Json.Linq;

/// <summary>
/// 游戏场景响应UI控制
/// </summary>
public class GamePanelMgr : MonoBehaviour
{

    public static int ReviveCount = 0;

    #region 结构体

    public Transform revivePanel;     //复活面板
    public Transform overPanel;       //结束面板
    public Transform hintPanel;       //提示面板

    /// <summary>
    /// Only ShowHintPanel sets this, and nothing here resets it, so the hint panel opens at most
    /// once per component instance.
    /// </summary>
    private bool isShowHintPanel;     //是否已经显示了提示面板

    public tk2dUIItem reviveConfirmBtn;     //复活面板
    public tk2dUIItem reviveCloseBtn;
    public tk2dUIItem reviveWatchAdBtn;



    public tk2dUIItem overRestartBtn;       //结束面板
    public tk2dUIItem overShareBtn;
    public tk2dUIItem overBackAdBtn;
    public tk2dUIItem hintConfirmBtn;     //消息面板
    public  Transform overobj;
    public  Transform finishobj;

    public  TextMesh reviveTimesText;
    public  TextMesh overProgerssText;
    public  tk2dSprite endTitleText;
    public  TextMesh finishTimeText;
    public TextMesh noAdText;
    public GameObject ReviveHint;
    /// <summary>
    /// Static count of revive-panel close presses across scenes; every even count (2nd, 4th, …)
    /// also shows an interstitial ad.
    /// </summary>
    public static int CloseADCount = 0;

    #endregion

    #region 变量

    private  CallBack action;
    /// <summary>
    /// Copied from GlobalData.reviveTimes when the component awakes.
    /// </summary>
    private  int reviveTimes = 0;
    /// <summary>
    /// Rewarded revives granted to this instance; ShowRevivePanel allows at most 5.
    /// </summary>
    private  int watchAdsTimes = 0;
    private static int reviveIndex = -1;

    public static GamePanelMgr instance;  //游戏场景界面管理器单例
    /// <summary>
    /// Static, so a later scene's instance skips requesting a banner that is already flagged as
    /// shown; OnDisable clears it.
    /// </summary>
    public static bool isShowBanner = false;   // 广告开关

    public static bool CanADShow = true;

    public delegate void CallBack();
    #endregion

    void Awake()
    {
        // The most recently awakened instance wins.
        instance = this;
        reviveTimes = GlobalData.reviveTimes;
    }

     
    void Start()
    {
        if (!isShowBanner) {
            StartCoroutine(showBanner());
        }
    }
    System.Collections.IEnumerator showBanner()
    {
        // WaitForSeconds uses scaled time, so while a panel has Time.timeScale at 0 this delay
        // does not elapse.
        yield return new WaitForSeconds(3f);
        Debug.Log("request show banner");
        TJAds.ShowBanner (new TJAds.Param ());
        // The flag is set right after the request, with no check that a banner actually appeared.
        isShowBanner = true;
    }

    #region 按钮事件监听

    //按钮事件注册
    void OnEnable()
    {
        //复活界面
        this.reviveConfirmBtn.OnClickUIItem += BtnsClick;
        this.reviveCloseBtn.OnClickUIItem += BtnsClick;
        this.reviveWatchAdBtn.OnClickUIItem += BtnsClick;

        //结束界面
        this.overRestartBtn.OnClickUIItem += BtnsClick;
        this.overShareBtn.OnClickUIItem += BtnsClick;
        this.overBackAdBtn.OnClickUIItem += BtnsClick;

        //提示界面
        this.hintConfirmBtn.OnClick += CloseHintPanel;

        // These subscriptions mirror the removals in OnDisable, so a disabled manager stops
        // reacting to game events.
        Singleton<GameEvent>.Instance.HeroDie += HeroDie;
        Singleton<GameEvent>.Instance.Revive += Revive;
        Singleton<GameEvent>.Instance.FinishRun += FinishRun;
        Singleton<GameEvent>.Instance.OverRun += OverRun;
    }

    //按钮事件取消
    void OnDisable()
    {
        // 复活界面
        this.reviveConfirmBtn.OnClickUIItem -= BtnsClick;
        this.reviveCloseBtn.OnClickUIItem -= BtnsClick;
        this.reviveWatchAdBtn.OnClickUIItem -= BtnsClick;

        // 结束界面
        this.overRestartBtn.OnClickUIItem -= BtnsClick;
        this.overShareBtn.OnClickUIItem -= BtnsClick;
        this.overBackAdBtn.OnClickUIItem -= BtnsClick;

        //提示界面
        this.hintConfirmBtn.OnClick -= CloseHintPanel;

        Singleton<GameEvent>.Instance.HeroDie -= HeroDie;
        Singleton<GameEvent>.Instance.Revive -= Revive;
        Singleton<GameEvent>.Instance.FinishRun -= FinishRun;
        Singleton<GameEvent>.Instance.OverRun -= OverRun;


        // The banner is removed only if it was flagged as shown. Clearing the flag lets the next
        // instance's Start request it again.
        if (isShowBanner) {
            TJAds.RemoveBanner(new TJAds.Param ());
        }
        isShowBanner = false;
    }


    //主角死亡开启复活事件
    void HeroDie() {
        // The coroutine is started by name and waits 0.8 s of scaled time before the revive panel
        // opens.
        StartCoroutine("WaitForShowRevivePanel");
    }

    //复活事件
    void Revive() {
        HeroCtrl.instance.Revive();
    }

    //摔落启动开启结束事件
    void FinishRun() {
        ShowFinishPanel();
    }

    //跑到终点开启结束事件
    void OverRun() {
        // The over panel opens after a 0.3 s scaled-time wait, so it needs Time.timeScale above 0
        // to appear.
        StartCoroutine("WaitForShowOverPanel");
    }

    IEnumerator WaitForShowOverPanel() {
        yield return new WaitForSeconds(0.3f);
        ShowOverPanel();
    }

    //跑到终点执行
    void ArriveEnd() {
    }
    #endregion

    #region 其他方法
    /// <summary>
    /// 弹出操作提示
    /// </summary>
    public void ShowHintPanel()
    {
        if (!isShowHintPanel)
        {
            isShowHintPanel = true;
            this.hintPanel.gameObject.SetActive(true);
        }
    }

    /// <summary>
    /// 关闭提示面板
    /// </summary>
    void CloseHintPanel()
    {
        this.hintPanel.gameObject.SetActive(false);
    }

    /// <summary>
    /// 等待显示复活面板
    /// </summary>
    /// <returns></returns>
    IEnumerator WaitForShowRevivePanel() {
        yield return new WaitForSeconds(0.8f);
        ShowRevivePanel();
    }

    /// <summary>
    /// 弹出复活面板
    /// </summary>
    void ShowRevivePanel() {
        // Pausing time stops physics and scaled-time coroutines until CloseRevivePanel sets the
        // scale back to 1.
        Time.timeScale = 0;
        this.revivePanel.gameObject.SetActive(true);

        // Remaining ad revives is 5 minus watchAdsTimes, clamped at 0: after 2 ads it shows "3",
        // after 7 it shows "0".
        this.reviveTimesText.text = ( 5 - watchAdsTimes < 0 ? 0 :  5 - watchAdsTimes ).ToString();
        this.reviveConfirmBtn.gameObject.SetActive(false);
        this.reviveWatchAdBtn.gameObject.SetActive(true);
        // At 5 or more ads the button gets sprite btn3 and its tk2dUIItem is disabled; otherwise
        // it gets btn2 and stays enabled.
        if (watchAdsTimes >= 5)
        {
            this.reviveWatchAdBtn.GetComponent<tk2dSlicedSprite>().SetSprite("btn3");
            this.reviveWatchAdBtn.enabled = false;
        }
        else
        {
            this.reviveWatchAdBtn.GetComponent<tk2dSlicedSprite>().SetSprite("btn2");
            this.reviveWatchAdBtn.enabled = true;
        }
    }

    /// <summary>
    /// 关闭复活面板
    /// </summary>
    void CloseRevivePanel() {
        Time.timeScale = 1;
        this.revivePanel.gameObject.SetActive(false);
    }

    /// <summary>
    /// 显示结束面板
    /// </summary>
    void ShowOverPanel()
    {
        // Pauses the game behind the over panel; CloseOverPanel sets the scale back to 1.
        Time.timeScale = 0;
        // Same title choice as in ShowFinishPanel: LEVEL uses the level number, ENDLESS uses
        // "levelText_0"; other modes leave the sprite as it was.
        if (GlobalData.gameMode == GameModel.LEVEL)
        {
            endTitleText.SetSprite("levelText_" + GlobalData.curLevel);
        }
        else if (GlobalData.gameMode == GameModel.ENDLESS)
        {
            endTitleText.SetSprite("levelText_0" );
        }

        this.overPanel.gameObject.SetActive(true);
        this.overobj.gameObject.SetActive(true);
        // The over and finish views share overPanel. The over view shows progress or distance; the
        // finish view shows the run time.
        this.finishobj.gameObject.SetActive(false);


        if (GlobalData.gameMode == GameModel.LEVEL)
        {
            // LEVEL shows percent progress; ENDLESS shows distance with two decimals, e.g. 12.5
            // becomes "12.50".
            this.overProgerssText.text = TimeCtrl.instance.progress.ToString() + "%";
        }
        else if (GlobalData.gameMode == GameModel.ENDLESS)
        {
            this.overProgerssText.text = TimeCtrl.instance.distance.ToString("0.00") ;
        }

        this.ShowShareBtn();
    }

    /// <summary>
    /// 隐藏分享按钮，调整按钮位置
    /// </summary>
    void ShowShareBtn()
    {
        // Hides the share button and moves restart to local x = -1 and back to x = 1, so the two
        // remaining buttons sit evenly.
        this.overShareBtn.gameObject.SetActive(false);
        Util.SetLocalX(this.overRestartBtn.transform, -1);
        Util.SetLocalX(this.overBackAdBtn.transform, 1);
    }

    /// <summary>
    /// 显示完成面板
    /// </summary>
    void ShowFinishPanel() {
        if (GlobalData.gameMode == GameModel.LEVEL)
        {
            endTitleText.SetSprite("levelText_" + GlobalData.curLevel);
        }
        else if (GlobalData.gameMode == GameModel.ENDLESS)
        {
            endTitleText.SetSprite("levelText_0" );
        }
        this.overPanel.gameObject.SetActive(true);
        this.overobj.gameObject.SetActive(false);
        this.finishobj.gameObject.SetActive(true);


        // Time is shown with two decimals, e.g. 33.456 becomes "33.46". The same time and curLevel
        // then go to the leaderboard, whatever the game mode.
        this.finishTimeText.text = TimeCtrl.instance.time.ToString("0.00");

        // 提交封道迷宫通关时间到排行榜
        MonoSingleton<GameCenterMgr>.Instance.UploadLevelRanks(GlobalData.curLevel, TimeCtrl.instance.time);

        this.ShowShareBtn();
    }

    /// <summary>
    /// 关闭结束面板
    /// </summary>
    void CloseOverPanel() {
        Time.timeScale = 1;
        this.overPanel.gameObject.SetActive(false);
    }

    /// <summary>
    /// UI界面按钮按下处理事件
    /// </summary>
    /// <param name="btn"></param>
    void BtnsClick(tk2dUIItem btn) {
        // The confirm and watch-ad buttons both request a rewarded ad. A reward calls WatchADOver;
        // a refusal or no ad calls noAD, which shows a notice and leaves the panel open so the
        // player can try again or close.
        if (btn == this.reviveConfirmBtn) {
            TJAds.Param param = new TJAds.Param();
            param.cbi.Add (VELMENEX.DevKit.EventType.发放奖励, () => {
                WatchADOver();
            });
            param.cbi.Add (VELMENEX.DevKit.EventType.不发奖励, () => {
                noAD();
            });
            param.cbi.Add (VELMENEX.DevKit.EventType.没有广告, () => {
                noAD();
            });

            TJAds.ShowReward(param);
            TJSDKBase.Instance.AnalyzeEvent("GKGKFH", null);
        }
        else if (btn == this.reviveCloseBtn)
        {
            // Example: the first close press shows no interstitial; the second (count 2) does.
            CloseADCount++;
            if (CloseADCount % 2 == 0)
            {
                 TJAds.ShowNormal(new TJAds.Param ());
            }
            TJSDKBase.Instance.AnalyzeEvent("MYGKGKFH", null);
            // Time.timeScale is restored to 1 before overRun is called, so any scaled-time wait
            // that follows, such as WaitForShowOverPanel's 0.3 s, can elapse.
            CloseRevivePanel();
            Singleton<GameEvent>.Instance.overRun();
        }
        else if (btn == this.reviveWatchAdBtn)
        {
            TJSDKBase.Instance.AnalyzeEvent("GKGKFH", null);

            TJAds.Param param = new TJAds.Param();
            param.cbi.Add (VELMENEX.DevKit.EventType.发放奖励, () => {
                WatchADOver();
            });
            param.cbi.Add (VELMENEX.DevKit.EventType.不发奖励, () => {
                noAD();
            });
            param.cbi.Add (VELMENEX.DevKit.EventType.没有广告, () => {
                noAD();
            });
            TJAds.ShowReward(param);
        }

        else if (btn == this.overRestartBtn)
        {
            // Time is resumed before the camera goes back to restart; CloseOverPanel also sets the
            // scale to 1.
            Time.timeScale = 1;

            MonoSingleton<CameraMove_zh>.Instance.BackToReStart();
            CloseOverPanel();
            GlobalData.watchAdM4399 = 1;
        }
        else if (btn == this.overShareBtn)
        {
            // Captures the main camera image and shares it with a random entry of
            // UISceneMgr.shareStr; Random.Range's int upper bound is exclusive, so the index stays
            // within the array.
            string path = CaptureTool.ShareTexture(MonoSingleton<CameraMove_zh>.Instance.mainCamera);

            TJSDKBase.Instance.Share("八分音符酱", UISceneMgr.shareStr[UnityEngine.Random.Range(0, UISceneMgr.shareStr.Length)], path,
                TJSDKBase.Instance.sharePath
            , null
            , null);
            Debug.Log("path:" + path);
        }
        else if (btn == this.overBackAdBtn) {
            MonoSingleton<CameraMove_zh>.Instance.BackToUI();
            CloseOverPanel();
        }
    }

    /// <summary>
    /// 等待广告播放，看完的话复活
    /// </summary>
    /// <returns></returns>
    IEnumerator WaitShowAd() {
        // Uses real time, so the 10 s wait still passes while Time.timeScale is 0. After it, an
        // interstitial is shown if one is ready, and its result chooses revive or noAD.
        yield return new WaitForSecondsRealtime(10);
        if (TJSDKBase.Instance.IsInsertReady())
        {
            TJSDKBase.Instance.ShowInsert((bool b) =>
            {
                if (b)
                {
                    WatchADOver();
                }
                else
                {
                    noAD();
                }
            }, null);
        }
        else
        {
            noAD();
        }
    }

    /// <summary>
    /// 没有广告
    /// </summary>
    /// <returns></returns>
    IEnumerator WaitNoShowAd() {
        // Calls noAD after 10 s of real time, regardless of Time.timeScale.
        yield return new WaitForSecondsRealtime(10);
        noAD();
    }

    void noAD()
    {
        // Resets the notice to opaque black and kills any running tween on it, so repeated
        // failures restart the effect. The tween's completion calls HideNoAdText.
        noAdText.color = new Color(0, 0, 0, 1f);
        Util.DoTweenKill(noAdText.gameObject, false);
        Util.AlphaTo(noAdText.gameObject, 1, 1, 1, HideNoAdText);
    }

    void HideNoAdText()
    {
        // Tweens the notice's alpha back to 0, with no completion callback.
        Util.AlphaTo(noAdText.gameObject, 1, 0, 1, null);
    }

    void WatchADOver() {
        // Counted before the revive, so the next ShowRevivePanel shows one fewer remaining ad.
        watchAdsTimes++;
        Debug.Log("WatchADOver!!!");
        // Raises the revive event, then closes the panel, which also restores Time.timeScale.
        Singleton<GameEvent>.Instance.revive();
        CloseRevivePanel();
    }
    #endregion

    void OnApplicationFocus (bool focus) {
    }

    IEnumerator TimeCount()
    {
        // Twenty one-second scaled waits, so the count pauses whenever Time.timeScale is 0. Only
        // then is CanADShow set back to true.
        for (int i = 0; i < 20; i++)
        {
            yield return new WaitForSeconds(1f);
        }
        CanADShow = true;
    }
}
