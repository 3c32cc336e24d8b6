/*
 * Drives the title scene and the ad, config and analytics helpers it uses. UISceneMgr sets up the
 * SDK, plays a one-time hint, locks level buttons against the saved unlock count, and starts a run
 * by fading a mask in and then loading GameScene. Its static SetUnlock and SetReviveTimes save
 * values for the shop. TJAds asks each Api component for a ready ad, sorts the ready ones by a
 * shared count and tries them in turn through a chain of no-ad callbacks. TJCfg holds ad ratios
 * and module switches, and TJGsa forwards analytics events to each provider.
 */
using UnityEngine;
using VELMENEX.DevKit;
using System;
using System.Collections.Generic;

public class UISceneMgr : MonoBehaviour
{
    /// <summary>
    /// ShareBtnClick picks one of these at random as the share text.
    /// </summary>
    public static string[] shareStr = new string[] { 
        "O(∩_∩)O~~不要停下来！八分音符酱！好玩，新奇，玩了根本停不下来，点击链接，快来与我一起玩耍吧！",
        "谁说小游戏没有大制作，超级上瘾的游戏等你来",
        "要不是隔壁老王来敲门，这个游戏我估计就可以通关了",
        "娇喘一下午，换尽所有姿势。。。累死宝宝了，这个游戏。。。" };

    public tk2dUIItem[] levelBtns;
    public tk2dUIItem endlessBtn;
    public tk2dUIItem quitBtn;
    public tk2dUIItem shareBtn;
    public tk2dUIItem rankBtn;
    public tk2dUIItem shopBtn;
    public GameObject Mask;

    public const string SharePath = @"http://wap.game.oppomobile.com/game/index/gameId/110926237/sourceCode/2001/clickIndex/2";

    public const string WeixinKey = "YOUR_WEIXIN_APP_ID";
    public const string WeixinSecret = "YOUR_WEIXIN_APP_SECRET";

    public const string QqKey = "YOUR_QQ_APP_ID";
    public const string QqSecret = "YOUR_QQ_APP_SECRET";

    public const string SinaKey = "YOUR_SINA_APP_KEY";
    public const string SinaSecret = "YOUR_SINA_APP_SECRET";

    /// <summary>
    /// Set by Localization to the code ZHLocalization returns for the system language.
    /// </summary>
    public static string language = string.Empty; 

    /// <summary>
    /// Static, so the value outlives this component when the scene reloads, and the hint plays only
    /// on the first Awake of the app run.
    /// </summary>
    static bool isShow = false;

    string info = string.Empty;

    public GameObject hintBG;
    public GameObject hintBG_pellador;
    public GameObject hintSprite;
    public GameObject hintTextSprite;

    public Texture2D ico;
    private string sharePath;
	public tk2dSprite nameSprite;
	public tk2dSprite[] levelSprites;
	public tk2dSlicedSprite[] levelLockSprites;
	public tk2dSprite endlessSprite;
	public tk2dSlicedSprite endlessLockSprite;
	public tk2dSprite quitSprite;
	public tk2dSprite headSetSprite;
	public tk2dSprite shareSprite;
	public tk2dSprite rankSprite;

    public static UISceneMgr instance;
    /// <summary>
    /// Order matters here: the Mask is shown so that Start can fade it out, and unLockNum is loaded
    /// (default 1) before Start uses it to lock buttons.
    /// </summary>
    void Awake()
    {
        instance = this;
        
		Screen.sleepTimeout = SleepTimeout.NeverSleep;
        Application.runInBackground = true;

        Mask.gameObject.SetActive(true);
        GamePanelMgr.ReviveCount = 0;

        TJSDKBase.Instance.Setup();
        GameAddSet.Instance.enabled = true;

        Debug.Log(TJDK.GO);


        GlobalData.unLockNum = PlayerPrefs.GetInt("UnLockNum", 1);


        ShowHint();
		Localization();
		WriteIcon();

        rankBtn.gameObject.SetActive(false);
    }
    void OnEnable()
    {
        quitBtn.OnClick += QuitBtnClick;
        shareBtn.OnClick += ShareBtnClick;
        rankBtn.OnClick += RankBtnClick;
        shopBtn.OnClick += ShopBtnClick;
        for (int i = 0; i < levelBtns.Length; i++)
        {
            levelBtns[i].OnClickUIItem += LevelBtnClick;
        }
        endlessBtn.OnClick += EndlessBtnClick;
        GlobalData.watchAdM4399 = 1;
    }

    void OnDisable()
    {
        quitBtn.OnClick -= QuitBtnClick;
        shareBtn.OnClick -= ShareBtnClick;
        rankBtn.OnClick -= RankBtnClick;
        shopBtn.OnClick -= ShopBtnClick;
        for (int i = 0; i < levelBtns.Length; i++)
        {
            levelBtns[i].OnClickUIItem -= LevelBtnClick;
        }
        endlessBtn.OnClick -= EndlessBtnClick;
    }
    /// <summary>
    /// Static flag set to 1 by the exposure callback in ShowTjap; once set, later ShowTjap runs
    /// skip the ad.
    /// </summary>
    public static int tjmini = 0;

    /// <summary>
    /// Level button i (counting from 0) works only when unLockNum &gt; i. For example, unLockNum 1
    /// opens only the first level. Endless mode needs unLockNum above the number of level buttons;
    /// with three buttons that means 4.
    /// </summary>
    void Start()
    {
        Util.AlphaTo(Mask.gameObject, 1f, 0f, 1f, null);
        for (int i = 0; i < levelBtns.Length; i++)
        {
            levelLockSprites[i].GetComponent<Renderer>().enabled = GlobalData.unLockNum <= i;
            levelBtns[i].enabled = GlobalData.unLockNum > i;
        }
        endlessLockSprite.GetComponent<Renderer>().enabled = (GlobalData.unLockNum <= levelBtns.Length);
        endlessBtn.enabled = (GlobalData.unLockNum > levelBtns.Length);


    }
    
    /// <summary>
    /// Writes the icon as a JPG under persistentDataPath and keeps the path in sharePath for
    /// ShareBtnClick.
    /// </summary>
    void WriteIcon()
    {
		byte[] bytes = ico.EncodeToJPG();		
		sharePath = string.Format ("{0}/ShareIcon{1}.jpg", Application.persistentDataPath, 9527);
        System.IO.File.WriteAllBytes(sharePath, bytes);
    }

    /// <summary>
    /// Only the "CN" result swaps the title sprite, to "gameName_CN_0"; any other language keeps
    /// the default.
    /// </summary>
    void Localization()
    {
        language = ZHLocalization.GetLanguageAB(Application.systemLanguage);
        if (language == "CN")
        {
            nameSprite.SetSprite(string.Format("gameName_{0}_0", language));
        }
    }

    /// <summary>
    /// The hint steps chain through AlphaTo completion callbacks: the inner image fades in over 0.5
    /// s, HideHint waits 2 s, the image fades out, then the background fades and is deactivated.
    /// </summary>
    void ShowHint()
    {
        if (!isShow)
        {
            isShow = true;
            hintBG.SetActive(true);
            Util.AlphaTo(hintBG_pellador, 0f, 1f, 0.5f, HideHint);
        }
    }

    void HideHint()
    {
        // Started by name so it matches the coroutine method WaitForHide.
        StartCoroutine("WaitForHide");
    }

    System.Collections.IEnumerator WaitForHide()
    {
        yield return new WaitForSeconds(2f);
        Util.AlphaTo(hintBG_pellador, 1f, 0f, 0.5f, HideBG);
    }

    void HideBG()
    {
        Util.AlphaTo(hintBG, 1f, 0f, 0.5f, CloseHint);
    }

    void CloseHint()
    {
        hintBG.SetActive(false);
    }

	/// <summary>
	/// Reloads the saved count (default 1) and writes only a larger value. For example, a stored 10
	/// with num 10 writes nothing, while num int.MaxValue replaces it. GlobalData is re-read after
	/// the write.
	/// </summary>
	public static void SetReviveTimes(int num)
	{
        GlobalData.reviveTimes = PlayerPrefs.GetInt("ReviveTimes", 1);
		if (num > GlobalData.reviveTimes) {
			PlayerPrefs.SetInt ("ReviveTimes", num);
            GlobalData.reviveTimes = PlayerPrefs.GetInt("ReviveTimes", 1);
		}
    }

	/// <summary>
	/// Raise-only like SetReviveTimes. After that, if the title scene is loaded, the buttons are
	/// re-locked with the same rule as Start, so a purchase shows at once.
	/// </summary>
	public static void SetUnlock(int num)
	{
        GlobalData.unLockNum = PlayerPrefs.GetInt("UnLockNum", 1);
		if (num > GlobalData.unLockNum) {
			PlayerPrefs.SetInt ("UnLockNum", num);
            GlobalData.unLockNum = PlayerPrefs.GetInt("UnLockNum", 1);
		}
        if (instance != null)
        {
            for (int i = 0; i < instance.levelBtns.Length; i++)
            {
                instance.levelLockSprites[i].GetComponent<Renderer>().enabled = GlobalData.unLockNum <= i;
                instance.levelBtns[i].enabled = GlobalData.unLockNum > i;
            }
            instance.endlessLockSprite.GetComponent<Renderer>().enabled = (GlobalData.unLockNum <= instance.levelBtns.Length);
            instance.endlessBtn.enabled = (GlobalData.unLockNum > instance.levelBtns.Length);
        }
    }

    /// <summary>
    /// The level number is 1-based, index + 1. The clicked button is disabled so repeat clicks
    /// during the fade are ignored. The pending ad coroutine is stopped so it does not fire while
    /// the scene is leaving.
    /// </summary>
    void LevelBtnClick(tk2dUIItem btn)
    {
        for (int i = 0; i < levelBtns.Length; i++)
        {
            if (btn == levelBtns[i])
            {
                GlobalData.gameMode = GameModel.LEVEL;
                GlobalData.curLevel = i + 1;
                Util.AlphaTo(Mask.gameObject, 0f, 1f, 1f, SwitchScene);
                GameSoundMgr.Instance.PlayBtnSound();
                btn.enabled = false;
                break;
            }
        }
        StopCoroutine("ShowTjap");
    }
    public void ShowTJAP()
    {
        StartCoroutine("ShowTjap");
    }

    /// <summary>
    /// Waits 2 s before showing a normal ad. LevelBtnClick and EndlessBtnClick stop it by this
    /// name.
    /// </summary>
    System.Collections.IEnumerator ShowTjap()
    {
        yield return new WaitForSeconds(2f);
        if (tjmini == 0)
        {
            TJAds.Param parm = new TJAds.Param();
            parm.cbi.Add(VELMENEX.DevKit.EventType.曝光, () => { tjmini = 1; });
            TJAds.ShowNormal(parm);
        }
    }

    void EndlessBtnClick()
    {
        GlobalData.gameMode = GameModel.ENDLESS;
        Util.AlphaTo(Mask.gameObject, 0f, 1f, 1f, SwitchScene);
        GameSoundMgr.Instance.PlayBtnSound();
        endlessBtn.enabled = false;
        StopCoroutine("ShowTjap");
    }

    /// <summary>
    /// Runs as the completion callback of the mask fade, so the scene loads only once the screen is
    /// covered.
    /// </summary>
    void SwitchScene()
    {
        Application.LoadLevel("GameScene");
    }

    void QuitBtnClick()
    {
        Debug.Log("Quit Game");
        TJSDKBase.Instance.QuitGame();
    }

    void ShareBtnClick()
    {
        Debug.Log("Share Game");
        // Uses the local icon file written by WriteIcon together with the SDK's own sharePath.
        TJSDKBase.Instance.Share("八分音符酱", shareStr[UnityEngine.Random.Range(0, shareStr.Length)], sharePath, TJSDKBase.Instance.sharePath, null, null);
    }

    void RankBtnClick()
    {
        Debug.Log("Rank Game");
        MonoSingleton<GameCenterMgr>.Instance.ShowLeaderboardUI();
    }

    void ShopBtnClick()
    {
        Debug.Log("ShopBtnClick");
        // Needs ShopMgr.instance, which ShopMgr's Awake sets.
        ShopMgr.instance.ShowPanel();
    }

    public void EnterStore(tk2dUIItem btn)
    {
        ShopMgr.instance.ShowPanel();
    }
}

public class TJAds
{
    /// <summary>
    /// cbi carries the caller's event callbacks through the whole provider chain. extraAd asks
    /// ShowReward to show a normal ad after the reward ad closes.
    /// </summary>
    public class Param
    {
        public string id;
        public TJAds.Place place;
        public CallbackInfo cbi = new CallbackInfo();
        public bool extraAd = true;
    }
    public enum Type
    {
        banner,
        normal,
        reward1,
        reward2,
        reward3,
    }
    public enum Place
    {
        LEFT = 3,
        RIGHT = 5,
        CENTER = 17,
        TOP = 48,
        BOTTOM = 80,
    }
    /// <summary>
    /// With these defaults a provider is never ready and has counter 1; providers change this by
    /// overriding.
    /// </summary>
    public class Api : KBI<Api>
    {
        public virtual float AdsCounter(TJAds.Type type)
        {
            return 1;
        }
        public virtual bool ADReady(TJAds.Param param, TJAds.Type type)
        {
            return false;
        }
        public virtual void ShowAD(TJAds.Param param, TJAds.Type type)
        {
        }
        public virtual void RemoveAD(TJAds.Param param, TJAds.Type type)
        {
        }
    }
    /// <summary>
    /// Counts live in a static dictionary keyed by "type:instanceID". They persist across calls and
    /// across new AdsCount wrappers, and a key never seen before reads 0.
    /// </summary>
    private class AdsCount
    {
        static Dictionary<string, float> AdsDic = new Dictionary<string, float>();

        string type;
        public Api ads;

        public AdsCount(string type, Api ads)
        {
            this.type = type;
            this.ads = ads;
        }

        public float count
        {
            get
            {
                string id = type + ":" + ads.GetInstanceID();
                if (AdsDic.ContainsKey(id))
                {
                    return AdsDic[id];
                }
                return 0;
            }
            set
            {
                string id = type + ":" + ads.GetInstanceID();
                AdsDic[id] = value;
            }
        }
    }

    /// <summary>
    /// The provider that last got a banner ShowAD, so RemoveBanner can ask that same provider to
    /// remove it.
    /// </summary>
    static Api lastBannerApi;

    public static float CfgRatio2Counter(Type type)
    {
        return Ratio2Counter(TJCfg.GetAdsRatio(type.ToString()));
    }

    /// <summary>
    /// Maps ratio r to r/(1-r) after clamping to 0..1. For example, 0 gives 0, 0.5 gives 1 and 0.75
    /// gives 3, while r = 1 gives -1.
    /// </summary>
    public static float Ratio2Counter(float ratio)
    {
        ratio = Mathf.Clamp01(ratio);
        if (ratio < 1f)
        {
            return 1f / (1f - ratio) - 1f;
        }
        return -1;
    }

    /// <summary>
    /// A provider's stored count is overridden only for the special counters: counter 0 sets count
    /// -1, and counter -1 sets count 999. Other counters keep the stored value.
    /// </summary>
    private static List<AdsCount> ReadyAds(Param param, Type type)
    {
        Api[] _apis = TJDK.GetComponentsWithInit<Api>();
        List<AdsCount> _adss = new List<AdsCount>();
        foreach (Api item in _apis)
        {
            bool ready = item.ADReady(param, type);
            Debug.LogWarning(item.GetType() + " ready = " + ready);
            if (ready)
            {
                AdsCount adsCount = new AdsCount(type.ToString(), item);
                float counter = item.AdsCounter(type);
                if (counter == 0)
                {
                    adsCount.count = -1;//免疫
                }
                if (counter == -1)
                {
                    adsCount.count = 999;//超优先
                }
                _adss.Add(adsCount);
            }
        }
        return _adss;
    }

    /// <summary>
    /// The sort is ascending, so the provider with the lowest count is tried first. For example,
    /// with counts A = 2 and B = 0, B goes first; after one exposure with counter 1, B has 1 and
    /// still comes before A.
    /// </summary>
    private static void ShowAds(Param param, Type type)
    {
        List<AdsCount> adss = ReadyAds(param, type);
        adss.Sort(delegate(AdsCount a, AdsCount b)
        {
            if (a.count > b.count)
            {
                return 1;
            }
            if (a.count < b.count)
            {
                return -1;
            }
            return 0;
        });
        foreach (AdsCount item in adss)
        {
            Debug.LogWarning(item.ads.GetType() + " = " + item.count);
        }
        QueueShowAd(adss, param, type);
    }

    /// <summary>
    /// Tries providers head first. The exposure hook adds the provider's counter to its count, or
    /// 999 when the counter is negative. If a provider reports no ad, cbi is set back to the Clone
    /// result taken before the hooks were attached, then the next provider is tried. Once the list
    /// is empty, the caller's own no-ad callback runs.
    /// </summary>
    private static void QueueShowAd(List<AdsCount> readies, Param param, Type type)
    {
        if (readies.Count > 0)
        {
            AdsCount adsCount = readies[0];
            readies.RemoveAt(0);

            CallbackInfo callback = param.cbi.Clone();

            param.cbi.Add(VELMENEX.DevKit.EventType.曝光, () =>
            {
                float counter = adsCount.ads.AdsCounter(type);
                adsCount.count += counter < 0 ? 999 : counter;//超优先
                Debug.LogWarning(adsCount.ads.GetType() + " 曝光 counter = " + counter);
            });
            param.cbi.Set(VELMENEX.DevKit.EventType.没有广告, () =>
            {
                param.cbi = callback;
                QueueShowAd(readies, param, type);
            });

            Debug.LogWarning(adsCount.ads.GetType() + " show ad");//曝光后才计数
            if (type == Type.banner)
            {
                lastBannerApi = adsCount.ads;
            }
            adsCount.ads.ShowAD(param, type);
        }
        else
        {
            Debug.LogWarning(type + " no ads");
            param.cbi.Run(VELMENEX.DevKit.EventType.没有广告);
        }
    }

    /// <summary>
    /// Does nothing off iPhone and Android. Before showing a banner it removes the previous one, so
    /// only the latest provider's banner is tracked.
    /// </summary>
    public static void ShowBanner(Param param)
    {
        Debug.LogWarning("TJAds.ShowBanner");
        switch (Application.platform)
        {
            case RuntimePlatform.IPhonePlayer:
            case RuntimePlatform.Android:
                RemoveBanner(param);
                ShowAds(param, Type.banner);
                break;
        }
    }

    public static void RemoveBanner(Param param)
    {
        Debug.LogWarning("TJAds.RemoveBanner");
        if (lastBannerApi != null)
        {
            lastBannerApi.RemoveAD(param, Type.banner);
            lastBannerApi = null;
        }
    }

    public static bool NormalReady(Param param)
    {
        return ReadyAds(param, Type.normal).Count > 0;
    }

    public static void ShowNormal(Param param)
    {
        Debug.LogWarning("TJAds.ShowNormal");
        switch (Application.platform)
        {
            case RuntimePlatform.IPhonePlayer:
            case RuntimePlatform.Android:
                ShowAds(param, Type.normal);
                break;
        }
    }

    /// <summary>
    /// True if any of the three reward tiers has at least one ready provider.
    /// </summary>
    public static bool RewardReady(Param param)
    {
        return ReadyAds(param, Type.reward1).Count > 0 ||
            ReadyAds(param, Type.reward2).Count > 0 ||
            ReadyAds(param, Type.reward3).Count > 0;
    }

    /// <summary>
    /// Tiers run in order reward1, reward2, reward3. Each tier's no-ad handler installs the next
    /// tier's handler and shows that tier; after reward3 the caller's original no-ad callback runs.
    /// On other platforms the reward event runs at once with no ad.
    /// </summary>
    public static void ShowReward(Param param)
    {
        Debug.LogWarning("TJAds.ShowReward");
        switch (Application.platform)
        {
            case RuntimePlatform.IPhonePlayer:
            case RuntimePlatform.Android:
                CallbackInfo callback = param.cbi.Clone();
                if (param.extraAd)
                {
                    param.cbi.Add(VELMENEX.DevKit.EventType.关闭, () =>
                    {
                        // A fresh Param is used, so the caller's callbacks are not tied to this
                        // extra ad.
                        ShowNormal(new Param());
                    });
                }
                param.cbi.Set(VELMENEX.DevKit.EventType.没有广告, () =>
                {
                    param.cbi.Set(VELMENEX.DevKit.EventType.没有广告, () =>
                    {
                        param.cbi.Set(VELMENEX.DevKit.EventType.没有广告, () =>
                        {
                            callback.Run(VELMENEX.DevKit.EventType.没有广告);
                        });
                        ShowAds(param, Type.reward3);
                    });
                    ShowAds(param, Type.reward2);
                });
                ShowAds(param, Type.reward1);
                break;
            default:
                param.cbi.Run(VELMENEX.DevKit.EventType.发放奖励);
                break;
        }
    }
}

public class TJCfg
{
    public enum ModuleType
    {
        hutui,
        wugan,
        lockscreen,
        gdt,
        yixin,
    }
    public class Api : VELMENEX.DevKit.KBI<Api>
    {
    }

    public static bool config = false;
    public static bool adOpen = false;

    private static Dictionary<string, float> adsRatios = new Dictionary<string, float>();
    private static Dictionary<string, string> moduleStates = new Dictionary<string, string>();

    /// <summary>
    /// The 0.5 default becomes a counter of 1 through Ratio2Counter.
    /// </summary>
    public static float GetAdsRatio(string type)
    {
        if (adsRatios.ContainsKey(type))
        {
            return adsRatios[type];
        }
        return 0.5f;//插件调用默认出现50%
    }
    public static void SetAdsRatio(string type, float ratio)
    {
        adsRatios[type] = Mathf.Clamp01(ratio);
    }

    public static bool GetModuleState(ModuleType type)
    {
        return GetModuleState(type.ToString());
    }
    /// <summary>
    /// A module counts as on unless it is set to exactly "off"; a module never set also counts as
    /// on.
    /// </summary>
    public static bool GetModuleState(string type)
    {
        if (moduleStates.ContainsKey(type))
        {
            return moduleStates[type] != "off";
        }
        return true;//不做配置默认开启
    }
    public static void SetModuleState(string type, string state)
    {
        moduleStates[type] = state;
    }

    private static List<Action> waitForDataList = new List<Action>();

    /// <summary>
    /// Queues the action, but runs and clears the whole queue only when config is true or no Api
    /// component is returned; otherwise the actions wait for a later call. Each action is wrapped
    /// in try/catch, so one failure is logged without skipping the rest. A null action is not
    /// queued but still triggers the flush check.
    /// </summary>
    public static void WaitForData(Action action)
    {
        if (action != null)
        {
            waitForDataList.Add(action);
        }
        Api[] apis = TJDK.GetComponentsWithInit<Api>();
        if (config || apis.Length < 1)
        {
            foreach (Action act in waitForDataList)
            {
                try
                {
                    act();
                }
                catch (Exception e)
                {
                    Debug.LogException(e);
                }
            }
            waitForDataList.Clear();
        }
    }
}

public class TJGsa
{
    public class Param
    {
        public string id;
        public Dictionary<string, string> dic = new Dictionary<string, string>();
    }
    public class Api : VELMENEX.DevKit.KBI<Api>
    {
        public virtual void Event(Param param)
        {
        }
        public virtual void EventBegin(Param param)
        {
        }
        public virtual void EventEnd(Param param)
        {
        }
        public virtual void LevelStart(Param param)
        {
        }
        public virtual void LevelFinish(Param param)
        {
        }
        public virtual void LevelFail(Param param)
        {
        }
    }
    /// <summary>
    /// Every TJGsa method forwards to each Api component in its own try/catch, so one failing
    /// provider does not stop the others.
    /// </summary>
    public static void Event(TJGsa.Param param)
    {
        Api[] apis = VELMENEX.DevKit.TJDK.GetComponentsWithInit<Api>();
        foreach (Api api in apis)
        {
            try
            {
                api.Event(param);
            }
            catch (System.Exception e)
            {
                UnityEngine.Debug.LogException(e);
            }
        }
    }
    public static void EventBegin(TJGsa.Param param)
    {
        Api[] apis = VELMENEX.DevKit.TJDK.GetComponentsWithInit<Api>();
        foreach (Api api in apis)
        {
            try
            {
                api.EventBegin(param);
            }
            catch (System.Exception e)
            {
                UnityEngine.Debug.LogException(e);
            }
        }
    }
    public static void EventEnd(TJGsa.Param param)
    {
        Api[] apis = VELMENEX.DevKit.TJDK.GetComponentsWithInit<Api>();
        foreach (Api api in apis)
        {
            try
            {
                api.EventEnd(param);
            }
            catch (System.Exception e)
            {
                UnityEngine.Debug.LogException(e);
            }
        }
    }
    public static void LevelStart(TJGsa.Param param)
    {
        Api[] apis = VELMENEX.DevKit.TJDK.GetComponentsWithInit<Api>();
        foreach (Api api in apis)
        {
            try
            {
                api.LevelStart(param);
            }
            catch (System.Exception e)
            {
                UnityEngine.Debug.LogException(e);
            }
        }
    }
    public static void LevelFinish(TJGsa.Param param)
    {
        Api[] apis = VELMENEX.DevKit.TJDK.GetComponentsWithInit<Api>();
        foreach (Api api in apis)
        {
            try
            {
                api.LevelFinish(param);
            }
            catch (System.Exception e)
            {
                UnityEngine.Debug.LogException(e);
            }
        }
    }
    public static void LevelFail(TJGsa.Param param)
    {
        Api[] apis = VELMENEX.DevKit.TJDK.GetComponentsWithInit<Api>();
        foreach (Api api in apis)
        {
            try
            {
                api.LevelFail(param);
            }
            catch (System.Exception e)
            {
                UnityEngine.Debug.LogException(e);
            }
        }
    }
}

public class TJApp
{
    public static String channel
    {
        get
        {
            return VELMENEX.DevKit.KBI<VELMENEX.DevKit.APP.Manager>.instance.channel;
        }
    }
}

namespace VELMENEX.DevKit.APP
{
    public class Manager : KBI<Manager>
    {
        public string appid;
        public string channel;

        /// <summary>
        /// iPhone builds use this manager's appid, Android uses the app identifier, and any other
        /// platform gets a fixed fallback page.
        /// </summary>
        public static String AppUrl
        {
            get
            {
                switch (Application.platform)
                {
                    case RuntimePlatform.IPhonePlayer: return "https://itunes.apple.com/app/id" + instance.appid;
                    case RuntimePlatform.Android: return "https://play.google.com/store/apps/details?id=" + Application.identifier;
                    default: return "https://www.baidu.com/";
                }
            }
        }
    }

    public abstract class AShowMessage : KBI<AShowMessage>
    {
        public abstract void ShowMessage(string msg);
    }

    public abstract class AReviewApp : KBI<AReviewApp>
    {
        public abstract void ReviewApp(string appid);
    }

    public abstract class AAddBackgroundListener : KBI<AAddBackgroundListener>
    {
        public abstract void AddBackgroundListener(Action a);
    }
}

namespace VELMENEX.DataManager
{
    public class Leaderboard { }

    public class Achievement { }

    public class Product { }
}
