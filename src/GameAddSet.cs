/*
 * Lazily creates one persistent GameAddSet that waits for ads to be enabled and then for an insert
 * ad to load, then asks UISceneMgr to show it. The first coroutine polls TJCfg.adOpen every half
 * second of real time, unaffected by timeScale. SetInit then starts ShowTJAp, which polls
 * IsInsertReady every 3 seconds.
 */
using UnityEngine;
using System.Collections;
using BelviNia.TJAndroid.TJMiniAd;

/// <summary>
/// 控制游戏内开关专用类。
/// </summary>
public class GameAddSet : MonoBehaviour
{
    #region instance
    private static GameAddSet instance = null;
    public static int tjmini;
    #endregion

    public static GameAddSet Instance
    {
        get
        {
            // The first access builds a new GameObject that survives scene loads.
            if (instance == null)
            {
				GameObject gobj = new GameObject ();
				gobj.AddComponent<GameAddSet>();   
                instance = gobj.GetComponent<GameAddSet>();
              
                DontDestroyOnLoad(gobj);
            }

            return instance;
        }
    }

	void Start(){
	    StartCoroutine(ChangeCheckAdLoc());
	}

	IEnumerator ChangeCheckAdLoc(){
		while(!TJCfg.adOpen){
			yield return new WaitForSecondsRealtime (0.5f);
		}
		if(TJCfg.adOpen){
			SetInit ();
		}
	}

    public void SetInit()
    {	
		
		StartCoroutine ("ShowTJAp");
    }

	///检查插屏广告是否加载成功
	IEnumerator ShowTJAp(){
		while(!TJSDKBase.Instance.IsInsertReady ()){   
			yield return new  WaitForSeconds(3);
		}
		if (TJSDKBase.Instance.IsInsertReady ()) {
			UISceneMgr.instance.ShowTJAP ();
		}
	}
	



}
