// Stand-in for the TJ SDK: setup, interstitials, analytics, sharing, payment and quitting, logged instead of sent.
using System;
using System.Collections.Generic;
using UnityEngine;
using TJSdk.Data;

public class TJSDKBase
{
    public static readonly TJSDKBase Instance = new TJSDKBase();

    public string sharePath = SDKData.SharePath;

    /// <summary>
    /// Host: a purchase answers paid only after a test sets this.
    /// </summary>
    public bool pays;

    /// <summary>
    /// Puts the stand-in ad network on TJDK.GO and opens the ad config, as the SDK's settings
    /// would.
    /// </summary>
    public void Setup()
    {
        if (VELMENEX.DevKit.TJDK.GO.GetComponent<StandInAdNetwork>() == null)
        {
            VELMENEX.DevKit.TJDK.GO.AddComponent<StandInAdNetwork>();
        }
        TJCfg.config = true;
        TJCfg.adOpen = true;
    }

    public bool IsInsertReady()
    {
        return VELMENEX.DevKit.TJDK.GetComponentsWithInit<TJAds.Api>().Length > 0;
    }

    public void ShowInsert(Action<bool> done, string place)
    {
        TJAds.Param param = new TJAds.Param();
        param.cbi.Add(VELMENEX.DevKit.EventType.关闭, () => done(true));
        param.cbi.Add(VELMENEX.DevKit.EventType.没有广告, () => done(false));
        TJAds.ShowNormal(param);
    }

    public void AnalyzeEvent(string id, Dictionary<string, string> data)
    {
        Debug.Log("TJSDK AnalyzeEvent " + id);
    }

    public void Share(string title, string text, string imagePath, string url, Action<bool> done, string platform)
    {
        Debug.Log("TJSDK Share " + title + " | " + text + " | " + imagePath + " | " + url);
    }

    public void PayAndroid(string price, string name, string description, Action<bool> result)
    {
        Debug.Log("TJSDK PayAndroid " + name + " " + price + " paid " + pays);
        result(pays);
    }

    public void QuitGame()
    {
        Application.Quit();
    }
}

namespace TJ
{
}
