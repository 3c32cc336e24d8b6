/*
 * Controls the in-game HUD. It loads sprites for the current language and game mode, plays music
 * when the level starts, and handles the back button. It also counts deaths and, when a run is
 * finished, raises the saved level unlock number. GameEvent handlers are hooked in OnEnable and
 * unhooked in OnDisable.
 */
using UnityEngine;
using TJ;
using VELMENEX.DevKit;

public class GameUICtrl : MonoBehaviour {
    public tk2dUIItem backBtn;
	public tk2dSprite backSprite;
	public tk2dSprite timeSprite;
	private static int dieNum = 0;


    void Awake () 
	{
		this.Localization();
	}

	void Localization()
	{
		// Sprite names are built from the language value, e.g. "Back_" followed by
		// UISceneMgr.language. The time sprite is chosen only in LEVEL or ENDLESS mode.
		backSprite.SetSprite(string.Format("Back_{0}", UISceneMgr.language));
		if (GlobalData.gameMode == GameModel.LEVEL)
		{
			timeSprite.SetSprite(string.Format("Time_{0}", UISceneMgr.language));
		}
		else if (GlobalData.gameMode == GameModel.ENDLESS)
		{
			timeSprite.SetSprite(string.Format("Distance_{0}", UISceneMgr.language));
		}

	}

    void OnEnable()
    {
        this.backBtn.OnClick += BackBtnClick;

        Singleton<GameEvent>.Instance.HeroDie += HeroDie;
        Singleton<GameEvent>.Instance.FinishRun += FinishRun;
    }

    void OnDisable()
    {
        this.backBtn.OnClick -= BackBtnClick;

          Singleton<GameEvent>.Instance.HeroDie -= HeroDie;
          Singleton<GameEvent>.Instance.FinishRun -= FinishRun;
    }

    void Start() {
        GameSoundMgr.Instance.PlayBGSound();
		// Sets gravity for the whole physics scene, affecting every rigidbody, not just the HUD.
		Physics.gravity = new Vector3(0, -2, 0);
    }

    void BackBtnClick() {
        // Disabling the button blocks repeat presses while the scene returns to the UI.
        this.backBtn.enabled = false;

        GameSoundMgr.Instance.PlayBtnSound();
        GameSoundMgr.Instance.StopBGSound();
        MonoSingleton<CameraMove_zh>.Instance.BackToUI();
    }

    void HeroDie() {
		dieNum ++ ;
    }

    void FinishRun() {
		Debug.Log("UISceneMgr.curLevel1:" + GlobalData.curLevel);
		Debug.Log("UISceneMgr.curLevel2:" + PlayerPrefs.GetInt("UnLockNum",1));
		// UnLockNum defaults to 1. Finishing level 3 when UnLockNum is 3 saves 4; replaying an
		// earlier level leaves it unchanged.
		if( GlobalData.curLevel >= PlayerPrefs.GetInt("UnLockNum",1))
		{
			PlayerPrefs.SetInt("UnLockNum", GlobalData.curLevel + 1 );
		}
		Debug.Log("UISceneMgr.curLevel3:" + PlayerPrefs.GetInt("UnLockNum",1));
    }
}
