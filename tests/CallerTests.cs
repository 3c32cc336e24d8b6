/*
 * Tests the SDK layer running on the Unity stub: a keyed callback store, ad dispatch to networks
 * that a test adds as components, analytics fan-out, remote-config helpers, the native pay answer,
 * a timed test component and singleton lifecycles. Each test places its own fake ad network or
 * analytics sink on TJDK.GO and checks what reached it. Time moves only through GameTest's Wait or
 * explicit World.Frame calls, so destruction shows only after a frame has run.
 */
using System.Collections.Generic;
using UnityEngine;
using VELMENEX.DevKit;
using Xunit;

public class CallerTests : GameTest
{
    // An ad network of a test's own, ready for the types it is given; it reports exposure only.
    class Network : TJAds.Api
    {
        public List<TJAds.Type> ready = new List<TJAds.Type>(), shown = new List<TJAds.Type>(), removed = new List<TJAds.Type>();

        public override bool ADReady(TJAds.Param param, TJAds.Type type)
        {
            return ready.Contains(type);
        }

        public override void ShowAD(TJAds.Param param, TJAds.Type type)
        {
            shown.Add(type);
            param.cbi.Run(EventType.曝光);
        }

        public override void RemoveAD(TJAds.Param param, TJAds.Type type)
        {
            removed.Add(type);
        }
    }

    class Analytics : TJGsa.Api
    {
        public List<string> events = new List<string>();

        public override void Event(TJGsa.Param param)
        {
            events.Add(param.id);
        }
    }

    static Network AddNetwork(params TJAds.Type[] ready)
    {
        // Attached to TJDK.GO; the tests below rely on TJAds picking up Api components placed
        // there.
        Network network = TJDK.GO.AddComponent<Network>();
        network.ready.AddRange(ready);
        return network;
    }

    [Fact]
    public void Job23_CallbacksAreKeptUnderAKeyAndRunByName()
    {
        int runs = 0;
        CallBackInfo info = new CallBackInfo();
        info.Add("done", () => runs++);
        info.Add("done", () => runs += 10);
        string key = CallBackManager.Set(info);
        // The asserted 22 is two runs of both callbacks (1 + 10 each). So the lookup with false
        // keeps the entry and the default lookup runs it once more, while the third lookup, the
        // unknown key and the unregistered name "other" add nothing.
        CallBackManager.Get(key, false).Run("done");
        CallBackManager.Get(key).Run("done");
        CallBackManager.Get(key).Run("done");
        CallBackManager.Get("missing").Run("done");
        info.Run("other");
        Assert.Equal(22, runs);
    }

    [Fact]
    public void Job24_AdsGoToTheNetworkShownLeastAndTheSdkAnswersCallers()
    {
        Network a = AddNetwork(TJAds.Type.normal), b = AddNetwork(TJAds.Type.normal);
        // Both networks are ready for normal ads, and four requests split 2 and 2, so dispatch
        // must balance by shows rather than always taking the first network.
        for (int i = 0; i < 4; i++)
        {
            TJAds.ShowNormal(new TJAds.Param());
        }
        Assert.Equal(2, a.shown.Count);
        Assert.Equal(2, b.shown.Count);

        // Both sinks receive the one event, so it goes to every TJGsa.Api component.
        Analytics first = TJDK.GO.AddComponent<Analytics>(), second = TJDK.GO.AddComponent<Analytics>();
        TJGsa.Event(new TJGsa.Param { id = "level" });
        Assert.Equal(new[] { "level" }, first.events);
        Assert.Equal(new[] { "level" }, second.events);

        // A ratio of 0.5 for normal must give 1 from CfgRatio2Counter, and Ratio2Counter(2) must
        // give -1. Turning gdt off leaves hutui on.
        TJCfg.SetAdsRatio("normal", 0.5f);
        Assert.Equal(1f, TJAds.CfgRatio2Counter(TJAds.Type.normal));
        Assert.Equal(-1f, TJAds.Ratio2Counter(2f));
        TJCfg.SetModuleState("gdt", "off");
        Assert.False(TJCfg.GetModuleState(TJCfg.ModuleType.gdt));
        Assert.True(TJCfg.GetModuleState(TJCfg.ModuleType.hutui));

        KBI<VELMENEX.DevKit.APP.Manager>.instance.channel = "4399";
        Assert.Equal("4399", TJApp.channel);
        Assert.Equal("https://play.google.com/store/apps/details?id=" + Application.identifier, VELMENEX.DevKit.APP.Manager.AppUrl);
    }

    [Fact]
    public void TJAds_RewardFallsBackThroughTheRewardTypesThenReportsNoAd()
    {
        Network network = AddNetwork(TJAds.Type.reward3);
        // Only reward3 is ready, yet ShowReward reaches it, so the call works through the reward
        // types; once none is ready, the EventType.没有广告 callback is the answer.
        TJAds.ShowReward(new TJAds.Param());
        Assert.Equal(new[] { TJAds.Type.reward3 }, network.shown);

        network.ready.Clear();
        bool noAd = false;
        TJAds.Param param = new TJAds.Param();
        param.cbi.Add(EventType.没有广告, () => noAd = true);
        TJAds.ShowReward(param);
        Assert.True(noAd);
        Assert.False(TJAds.RewardReady(param));
    }

    [Fact]
    public void TJAds_BannerIsRemovedFromTheNetworkThatShowedIt()
    {
        Network network = AddNetwork(TJAds.Type.banner);
        TJAds.ShowBanner(new TJAds.Param());
        // The second show removes the first banner before showing again. The two RemoveBanner
        // calls then add just one removal, so the count goes from 1 to 2.
        TJAds.ShowBanner(new TJAds.Param());
        Assert.Equal(new[] { TJAds.Type.banner, TJAds.Type.banner }, network.shown);
        Assert.Equal(new[] { TJAds.Type.banner }, network.removed);
        TJAds.RemoveBanner(new TJAds.Param());
        TJAds.RemoveBanner(new TJAds.Param());
        Assert.Equal(2, network.removed.Count);
    }

    [Fact]
    public void TJCfg_WaitForDataRunsOnceTheConfigArrives()
    {
        int runs = 0;
        TJDK.GO.AddComponent<TJCfg.Api>();
        TJCfg.WaitForData(() => runs++);
        Assert.Equal(0, runs);
        TJCfg.config = true;
        // Setting config runs nothing by itself; the queued callback runs once across the two
        // later WaitForData calls.
        TJCfg.WaitForData(null);
        TJCfg.WaitForData(null);
        Assert.Equal(1, runs);
    }

    [Fact]
    public void Job25_TheNativePayAnswerReachesTheShop()
    {
        TjSdk sdk = MonoSingleton<TjSdk>.Instance;
        // Of the three codes, one must count as 支付成功 and one as 支付失败; the third matches neither.
        sdk.OnPayResult("0");
        sdk.OnPayResult("1");
        sdk.OnPayResult("2");
        Assert.Equal(1, Count("支付成功"));
        Assert.Equal(1, Count("支付失败"));
    }

    [Fact]
    public void Job26_TestSlidesItsObjectWhileTimeIsPaused()
    {
        GameObject go = new GameObject("test");
        go.AddComponent<test>();
        // At 4.9 s the object is partway to x 50; by 5.1 s the test component has paused time with
        // the object at exactly 50.
        Wait(4.9f);
        Assert.InRange(go.transform.position.x, 1, 49.9f);
        Wait(0.2f);
        Assert.Equal(0f, Time.timeScale);
        Assert.Equal(50f, go.transform.position.x);
    }

    [Fact]
    public void Job27_EventsReachSubscribersAndSingletonsAreMadeReplacedAndDestroyed()
    {
        int revived = 0;
        // This revive comes before any subscriber, so it is not counted; the later call through
        // GameEvent.Instance must reach the same object.
        Singleton<GameEvent>.Instance.revive();
        Singleton<GameEvent>.Instance.Revive += () => revived++;
        GameEvent.Instance.revive();
        Assert.Equal(1, revived);
        Assert.True(Singleton<GameEvent>.IsValidate());
        Singleton<GameEvent>.DestroyInstance();
        Assert.False(Singleton<GameEvent>.IsValidate());

        TjSdk made = MonoSingleton<TjSdk>.Instance;
        Assert.Same(made, MonoSingleton<TjSdk>.Instance);
        // The newest TjSdk becomes the instance. The old one goes only when the next World.Frame
        // runs the deferred destroys, and == null is used because a destroyed Unity object
        // compares equal to null.
        TjSdk replacement = new GameObject().AddComponent<TjSdk>();
        Assert.Same(replacement, MonoSingleton<TjSdk>.Instance);
        World.Frame();
        Assert.True(made == null);
        MonoSingleton<TjSdk>.DestroyInstance();
        World.Frame();
        Assert.True(replacement == null);
        Assert.False(MonoSingleton<TjSdk>.IsValidate);
    }
}
