/*
 * Shows ad and promo sprites on a UI panel once the ad service reports them ready. Enabling the
 * panel starts polling coroutines for the icon and promo slots, and for the insert slot only when
 * ads are on and UISceneMgr.tjmini is 0. Each poller waits in 3-second steps until its ad is ready
 * or its counter runs out, then fills the sprite and reports the exposure. The panel's GameObject
 * name decides which slots appear, and StopCon halts every poller.
 */
using UnityEngine;
using System.Collections;
using DG.Tweening;

using System.Collections.Generic;
using System.IO;
using System.Diagnostics;


using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using BelviNia.TJAndroid.TJMiniAd;

using Debug = UnityEngine.Debug;

public class tjAdsSprite : MonoBehaviour
{
    public SpriteRenderer parentSprite;
    public SpriteRenderer tjminiSprite;
    public SpriteRenderer insterSprite;
    public Transform parent;

    public static tjAdsSprite instance;

    public SpriteRenderer promoSp;
    public TJPromoDataItem promoOne;
    public string promoId;

    public SpriteRenderer promoSp2;
    public string promoId2;
    public TJPromoDataItem promoTwo;

    public SpriteRenderer weixin1Sprite;

    public Animator animation;
    void Awake()
    {
        // The icon frame starts hidden and is only revealed by ChanckStateIcon.
        parentSprite.gameObject.SetActive(false);

        if (Application.loadedLevelName == "UIScene")
        {
            insterSprite.gameObject.SetActive(false);
        }
       

        // With several panels, the static instance points at the one that woke most recently.
        instance = this;
    }

    void OnEnable()
    {
        // Started by name so StopCon can stop them with StopCoroutine using the same names.
        StartCoroutine("ChanckStateIcon");
        StartCoroutine("ChanckStatePromo");

        if (TJCfg.adOpen && UISceneMgr.tjmini == 0)
        {
            StartShow();
        }
    }

    void OnDestroy()
    {
        // Refreshes icon ad data when the panel is destroyed, but only while ads and icon ads are
        // open.
        if (TJCfg.adOpen && TJMain.Instance.GetAdOpenState(ADTYPE.icon))
        {
            TJMain.Instance.FreshAdData(ADTYPE.icon);
        }
    }

    public void StopCon()
    {
        StopCoroutine("ChanckState");
       StopCoroutine("ChanckStateIcon");
       StopCoroutine("ChanckStatePromo");
    }

    public void StartShow()
    {
        StartCoroutine("ChanckState");
    }

    public IEnumerator ShowWeiXin()
    {
        // The realtime wait and the tween's SetUpdate(..., true) keep this working while
        // Time.timeScale is 0.
        yield return new WaitForSecondsRealtime(1f);

        WXMiniPromo data = MonoSingleton<WXMiniController>.Instance.GetPromoData();
        if (data != null && data.texture2D != null)
        {
            weixin1Sprite.gameObject.SetActive(true);

            // Uses the whole texture with a centered pivot.
            weixin1Sprite.sprite = Sprite.Create(data.texture2D, new Rect(0, 0, data.texture2D.width, data.texture2D.height), new Vector2(0.5f, 0.5f));
            MonoSingleton<WXMiniController>.Instance.ReportExposeEvent();
            StartCoroutine(AnimationWeixin());
        }
        
    }

    IEnumerator AnimationWeixin()
    {
        // Each run plays a one-second punch, waits 2.5 seconds and then starts a fresh run, so the
        // wobble repeats until this object's coroutines stop.
        weixin1Sprite.transform.DOPunchRotation(new Vector3(0, 25, 25), 1.0f, 10, 1.0f).SetEase(Ease.Linear).SetUpdate(UpdateType.Normal, true);
        yield return new WaitForSecondsRealtime(2.5f);
        StartCoroutine(AnimationWeixin());
    }

    IEnumerator ChanckState()
    {
        if (TJMain.Instance.GetAdOpenState(ADTYPE.insert))
        {
            int i = 0;
            // The counter rises by two per wait, so polling gives up after 50 waits, about 150
            // seconds of scaled time; the waits stall while Time.timeScale is 0.
            while (i < 100)
            {
                if (!TJMain.Instance.isInsertReady())
                {
                    i++;
                    yield return new WaitForSeconds(3f);
                }
                else
                {
                    break;
                }
                i++;
            }
        }
        if (UISceneMgr.tjmini != 1)
        {

            if (TJMain.Instance.GetAdOpenState(ADTYPE.insert) && TJCfg.adOpen)
            {
                // If insert ads are open and enabled but still not ready, nothing is shown and
                // tjmini stays 0.
                if (TJMain.Instance.isInsertReady())
                {
                    UISceneMgr.tjmini = 1;
                    insterSprite.gameObject.SetActive(true);
                    insterSprite.enabled = true;
                    insterSprite.sprite = TJMain.Instance.GetInsertData().insertSprite_portrait;
                    TJMain.Instance.ShowInsertEvent();
                }
            }
            else
            {
                // When insert ads are off or ads are disabled, TJAds.ShowNormal is called instead,
                // and tjmini is still set to 1.
                TJAds.ShowNormal(new TJAds.Param());
                UISceneMgr.tjmini = 1;
            }
        }

      
    }

    public IEnumerator ChanckStateIcon()
    {
        if (TJMain.Instance.GetAdOpenState(ADTYPE.icon))
        {
            int i = 0;
            while (i < 100)
            {
                if (!TJMain.Instance.isIconReady())
                {
                    i++;
                    yield return new WaitForSeconds(3f);
                }
                else
                {
                    break;
                }
                i++;
            }
        }
        // The revive panel never shows the icon slot.
        if (gameObject.name != "RevivePanel")
        {
            
            if (TJMain.Instance.GetAdOpenState(ADTYPE.icon) && TJMain.Instance.isIconReady() && TJCfg.adOpen)
            {
                parentSprite.gameObject.SetActive(true);
                tjminiSprite.gameObject.SetActive(true);
                tjminiSprite.enabled = true;
                tjminiSprite.sprite = TJMain.Instance.GetIconData().iconSprite;

                TJMain.Instance.ShowIconEvent();
                // Unscaled time keeps the icon animation running while Time.timeScale is 0.
                parentSprite.gameObject.GetComponent<Animator>().updateMode = AnimatorUpdateMode.UnscaledTime;
            }
         
        }
      
       
    }

    public IEnumerator ChanckStatePromo()
    {
        {
            // Unlike the other pollers, this one runs without checking whether promos are open,
            // and it waits only on promoId.
            int i = 0;
            while (i < 100)
            {
                if (!TJMain.Instance.isPromoReady(promoId))
                {
                    i++;
                    yield return new WaitForSeconds(3f);
                }
                else
                {
                    break;
                }
                i++;
            }
        }
     
        // On the end panel, each slot is shown on its own when its promo id is ready.
        if (gameObject.name == "EndPanel")
        {
            if (TJMain.Instance.isPromoReady(promoId2))
            {
                promoSp2.gameObject.SetActive(true);
                promoSp2.enabled = true;
                promoTwo = TJMain.Instance.GetPromoData(promoId2);
                promoSp2.sprite = promoTwo.sprite;

                TJMain.Instance.ShowPromoEvent(promoId2);
                promoSp2.gameObject.GetComponent<Animator>().updateMode = AnimatorUpdateMode.UnscaledTime;
            }
            if (TJMain.Instance.isPromoReady(promoId))
            {
                promoSp.gameObject.SetActive(true);
                promoSp.enabled = true;
                promoOne = TJMain.Instance.GetPromoData(promoId);
                promoSp.sprite = promoOne.sprite;

                TJMain.Instance.ShowPromoEvent(promoId);
                promoSp.gameObject.GetComponent<Animator>().updateMode = AnimatorUpdateMode.UnscaledTime;
            }
        }
        else if (gameObject.name == "RevivePanel")
        {
            // The revive panel puts promoId2's data in the first slot and hides the second.
            promoSp.gameObject.SetActive(true);
            promoSp.enabled = true;
            promoOne = TJMain.Instance.GetPromoData(promoId2);
            promoSp.sprite = promoOne.sprite;

            TJMain.Instance.ShowPromoEvent(promoId2);
            promoSp.gameObject.GetComponent<Animator>().updateMode = AnimatorUpdateMode.UnscaledTime;

            promoSp2.gameObject.SetActive(false);
        }
        else
        {
            if (TJMain.Instance.isPromoReady(promoId))
            {
                promoSp.gameObject.SetActive(true);
                promoSp.enabled = true;
                promoOne = TJMain.Instance.GetPromoData(promoId);
                promoSp.sprite = promoOne.sprite;

                TJMain.Instance.ShowPromoEvent(promoId);

                // Other panels show only promoId, shrunk to 0.3 scale; the second slot is hidden
                // only when the first is shown.
                promoSp.transform.localScale = Vector3.one * 0.3f;

                promoSp.gameObject.GetComponent<Animator>().updateMode = AnimatorUpdateMode.UnscaledTime;

                promoSp2.gameObject.SetActive(false);
            }
        }

     
     
    }
}
