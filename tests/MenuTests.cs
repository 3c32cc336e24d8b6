/*
 * Covers the menu scene (UIScene). The tests check the locks driven by UnLockNum, the title, the
 * hint and the fade of the mask, and the loading of a level or an endless run. They also cover
 * share and quit going through the SDK, shop purchases and their PlayerPrefs, ad timing, the
 * mini-ad panel, the button press tint, and the HUD's offset from the camera. The Rules tests pin
 * down SetUnlock, SetReviveTimes, unpaid purchases and locked buttons. Each test opens the menu
 * through GameTest helpers, then advances time and reads the log, prefs and scene objects.
 */
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using Xunit;

public class MenuTests : GameTest
{
    static bool Locked(string button)
    {
        // A level counts as locked when its Lock child's renderer is enabled; whether the button
        // itself is enabled is checked separately.
        return Find(button).transform.Find("Lock").GetComponent<Renderer>().enabled;
    }

    [Fact]
    public void Job01_MenuOpensWithLocksHintTitleIconAndMaskFade()
    {
        // LANG is put back in finally, so a failure here can't leave later tests under the Chinese
        // locale, which is what makes the title use the CN sprite.
        string lang = Environment.GetEnvironmentVariable("LANG");
        try
        {
            Environment.SetEnvironmentVariable("LANG", "zh_CN.UTF-8");
            PlayerPrefs.SetInt("UnLockNum", 2);
            World.LoadScene("UIScene");
            Wait(0.25f);
        }
        finally
        {
            Environment.SetEnvironmentVariable("LANG", lang);
        }
        Assert.True(TJCfg.adOpen);
        Assert.Equal("gameName_CN_0", SpriteOf("GameName"));
        Assert.Null(Find("RankBtn"));
        // With UnLockNum 2, levels 1 and 2 are open; level 3 and endless show their locks, and
        // their buttons are disabled too.
        Assert.False(Locked("Level1Btn") || Locked("Level2Btn"));
        Assert.True(Locked("Level3Btn") && Locked("EndlessBtn"));
        Assert.False(Find("Level3Btn").GetComponent<tk2dUIItem>().enabled || Find("EndlessBtn").GetComponent<tk2dUIItem>().enabled);
        byte[] icon = File.ReadAllBytes(Application.persistentDataPath + "/ShareIcon9527.jpg");
        // The icon written at load must start with the JPEG start-of-image marker.
        Assert.Equal(new byte[] { 0xFF, 0xD8 }, icon[..2]);
        // At 0.25 s the mask is partway through fading out and the hint partway through fading in.
        Assert.InRange(Alpha("Mask"), 0.6f, 0.9f);
        Assert.InRange(Alpha("HintSprite"), 0.3f, 0.7f);
        // By 2.25 s the mask is clear and the hint is solid; by 2.75 s the hint is fading, and by
        // 3.75 s its background is gone.
        Wait(2);
        Assert.Equal(0, Alpha("Mask"));
        Assert.Equal(1, Alpha("HintSprite"));
        Wait(0.5f);
        Assert.InRange(Alpha("HintSprite"), 0.1f, 0.9f);
        Wait(1);
        Assert.Null(Find("HintBG"));
        PlayerPrefs.SetInt("UnLockNum", 4);
        World.LoadScene("UIScene");
        // The hint background is checked straight after the reload with four unlocks; 0.1 s later
        // the endless button is open.
        Assert.Null(Find("HintBG"));
        Wait(0.1f);
        Assert.False(Locked("EndlessBtn"));
        Assert.True(Find("EndlessBtn").GetComponent<tk2dUIItem>().enabled);
    }

    [Fact]
    public void Job02_UnlockedLevelButtonFadesOutAndLoadsItsMap()
    {
        OpenMenu(2);
        Tap("Level2Btn");
        Wait(0.5f);
        // At 0.5 s the mask is about halfway through its fade; by 1.1 s GameScene has loaded.
        Assert.InRange(Alpha("Mask"), 0.3f, 0.7f);
        Wait(0.6f);
        Assert.Equal("GameScene", Application.loadedLevelName);
        Assert.Equal(GameModel.LEVEL, GlobalData.gameMode);
        // Only the tapped level's map is in the scene.
        Assert.NotNull(Find("Level_2"));
        Assert.Null(Find("Level_1"));
    }

    [Fact]
    public void Job03_EndlessButtonLoadsThreeDifferentChunksAndMoreAhead()
    {
        OpenMenu(4);
        Tap("EndlessBtn");
        Wait(1.1f);
        Assert.Equal("GameScene", Application.loadedLevelName);
        Assert.Equal(GameModel.ENDLESS, GlobalData.gameMode);
        Transform map = Find("Map").transform;
        Assert.Equal(3, map.childCount);
        // The three starting chunks must have three different names.
        Assert.Equal(3, new HashSet<string> { map.GetChild(0).name, map.GetChild(1).name, map.GetChild(2).name }.Count);
        // Moving the hero to x = 25 makes a fourth chunk load ahead of it.
        HeroCtrl.instance.transform.position = new Vector3(25, 1, 0);
        Wait(0.1f);
        Assert.Equal(4, map.childCount);
    }

    [Fact]
    public void Job04_ShareButtonHandsTheSdkATextTheIconAndTheAddress()
    {
        OpenMenu();
        Tap("ShareBtn");
        string tail = " | " + Application.persistentDataPath + "/ShareIcon9527.jpg | " + TJSDKBase.Instance.sharePath;
        // Any one of the share texts passes, as long as a log line carries it followed by the icon
        // path and the SDK's share path.
        Assert.Contains(UISceneMgr.shareStr, text => Log.Contains("| " + text + tail));
    }

    [Fact]
    public void Job05_QuitButtonAndBackKeyQuitThroughTheSdk()
    {
        OpenMenu();
        Tap("QuitBtn");
        Assert.True(World.quit);
        // quit is cleared, so the second check proves that the Escape key alone quits; both paths
        // log, giving two quits.
        World.quit = false;
        World.PressKey(KeyCode.Escape);
        // One frame is needed for the key press to be handled.
        World.Frame();
        Assert.True(World.quit);
        Assert.Equal(2, Count("Application.Quit"));
    }

    [Fact]
    public void Job06_ShopSellsUnlocksAndRevivesOnceAndShowsTheTimesOnClosing()
    {
        OpenMenu();
        Tap("ShopBtn");
        Assert.NotNull(Find("ShopPanel"));
        // The constructor turns paying off, so purchases fail unless a test turns it on.
        TJSDKBase.Instance.pays = true;
        Tap("Item0");
        Assert.Equal("BuySuccess", SpriteOf("BuyResult"));
        Assert.Equal("HasBuy", Find("Item0").transform.Find("Unit").GetComponent<tk2dBaseSprite>().spriteName);
        Assert.Equal(1, PlayerPrefs.GetInt("hasBuy0", 0));
        // Buying item 0 records hasBuy0 and raises UnLockNum from 1 to 2, which unlocks level 2 at
        // once.
        Assert.Equal(2, PlayerPrefs.GetInt("UnLockNum", 1));
        Assert.False(Locked("Level2Btn"));
        Tap("ConfirmBtn");
        Assert.Null(Find("BuyResultPanel"));
        // The final count of three payments (Item0, Item2, Item3) shows that this second tap on
        // the bought Item0 does not pay again.
        Tap("Item0");
        Tap("Item2");
        // Item 2 sets the revive count to 10; the label only updates once the shop closes.
        Assert.Equal(10, PlayerPrefs.GetInt("ReviveTimes", 1));
        Tap("ShopBackBtn");
        Assert.Null(Find("ShopPanel"));
        Assert.Equal("10", TextOf("ReviveTimes"));
        Tap("ShopBtn");
        // Item 3 makes revives unlimited, which the label shows after closing.
        Tap("Item3");
        Tap("ShopBackBtn");
        Assert.Equal("无限", TextOf("ReviveTimes"));
        Assert.Equal(3, Count("TJSDK PayAndroid"));
    }

    [Fact]
    public void Job07_MiniInsertShowsElseANormalAd2sAfterInsertReady()
    {
        OpenMenu();
        // At open the mini insert is showing and tjmini is 1.
        Assert.Equal(1, UISceneMgr.tjmini);
        Assert.NotNull(Find("insterSprite"));
        // With tjmini set to 0, the normal ad must wait: none at 1.9 s after load (1 + 0.9), one
        // by 2.1 s (1 + 1.1). tjmini is set back to 1 afterwards.
        UISceneMgr.tjmini = 0;
        Wait(0.9f);
        Assert.Equal(0, Count("Ad shown: normal"));
        Wait(0.2f);
        Assert.Equal(1, Count("Ad shown: normal"));
        Assert.Equal(1, UISceneMgr.tjmini);
    }

    [Fact]
    public void Job07_PickingALevelStopsTheNormalAd()
    {
        OpenMenu();
        Wait(0.5f);
        // The level is picked 1.5 s after load, before the 2 s mark, and no normal ad appears by
        // the time GameScene runs.
        UISceneMgr.tjmini = 0;
        Tap("Level1Btn");
        Wait(1.1f);
        Assert.Equal("GameScene", Application.loadedLevelName);
        Assert.Equal(0, Count("Ad shown: normal"));
    }

    [Fact]
    public void Job08_MiniAdPanelShowsOpensAndCloses()
    {
        OpenMenu();
        Assert.NotNull(Find("tjminiSprite").GetComponent<SpriteRenderer>().sprite);
        // These objects are clicked by sending OnMouseDown, not with Tap.
        Find("tjminiSprite").SendMessage("OnMouseDown");
        Find("insterSprite").SendMessage("OnMouseDown");
        Assert.Contains("OpenURL: tjmini:icon", Log);
        Assert.Contains("OpenURL: tjmini:insert", Log);
        Find("closeBtn").SendMessage("OnMouseDown");
        Find("closeBtn2").SendMessage("OnMouseDown");
        // Both close buttons remove the insert sprite and the icon frame.
        Assert.Null(Find("insterSprite"));
        Assert.Null(Find("IconFrame"));
        Find("promo1").SendMessage("OnMouseDown");
        Assert.Contains("OpenURL: tjmini:promo/promo1", Log);
        Find("promo1").transform.Find("closeBtn3").gameObject.SendMessage("OnMouseDown");
        Assert.Null(Find("promo1"));

        // A level that ends shows both promos on the end panel.
        StartLevel(1);
        // A loud voice for 12 s carries the hero through level 1 to its finish, as in Job18.
        Speak(90);
        Wait(12);
        Assert.NotNull(Find("promo1"));
        Find("promo4").SendMessage("OnMouseDown");
        Assert.Contains("OpenURL: tjmini:promo/promo4", Log);
    }

    [Fact]
    public void Job09_PressDarkensTheButtonAndReleaseRestoresIt()
    {
        OpenMenu();
        tk2dUIItem shop = Find("ShopBtn").GetComponent<tk2dUIItem>();
        tk2dBaseSprite bg = shop.GetComponent<tk2dBaseSprite>();
        Color pressed = Color.clear;
        // The handler records the color during the press, since Touch has already released the
        // button when it returns.
        shop.OnDown += () => pressed = bg.color;
        shop.Touch();
        // Pressing darkens red to 0.95 (to 3 places) and keeps full alpha; release restores white.
        Assert.Equal(0.95f, pressed.r, 3);
        Assert.Equal(1, pressed.a);
        Assert.Equal(Color.white, bg.color);
    }

    [Fact]
    public void Job10_HudKeepsItsOffsetFromTheMovingCamera()
    {
        StartLevel(1);
        Transform hud = Find("HUD").transform, cam = Find("Main Camera").transform;
        // The offset is taken before the hero moves; after 3 s the camera is past x = 2 and the
        // offset is unchanged within 0.001.
        Vector3 offset = hud.position - cam.position;
        Speak(30);
        Wait(3);
        Assert.True(cam.position.x > 2);
        Assert.True(Vector3.Distance(offset, hud.position - cam.position) < 0.001f);
    }

    [Fact]
    public void Rules_SetUnlockAndSetReviveTimesNeverLowerAndTheLocksFollow()
    {
        OpenMenu();
        UISceneMgr.SetUnlock(3);
        // Lower values are ignored: SetUnlock(2) after SetUnlock(3) leaves 3. Endless stays locked
        // at 3 and opens at 4.
        UISceneMgr.SetUnlock(2);
        Assert.Equal(3, PlayerPrefs.GetInt("UnLockNum", 1));
        Assert.False(Locked("Level3Btn"));
        Assert.True(Find("Level3Btn").GetComponent<tk2dUIItem>().enabled);
        Assert.True(Locked("EndlessBtn"));
        UISceneMgr.SetUnlock(4);
        Assert.False(Locked("EndlessBtn"));
        Assert.True(Find("EndlessBtn").GetComponent<tk2dUIItem>().enabled);
        UISceneMgr.SetReviveTimes(10);
        // SetReviveTimes ignores lower values too, and updates GlobalData.reviveTimes as well as
        // the pref.
        UISceneMgr.SetReviveTimes(5);
        Assert.Equal(10, PlayerPrefs.GetInt("ReviveTimes", 1));
        Assert.Equal(10, GlobalData.reviveTimes);
    }

    [Fact]
    public void Rules_UnpaidPurchaseShowsBuyFailAndSavesNothing()
    {
        OpenMenu();
        Tap("ShopBtn");
        // Paying is off from the constructor, so this purchase fails.
        Tap("Item0");
        Assert.Equal("BuyFail", SpriteOf("BuyResult"));
        Assert.Equal("btn2", SpriteOf("ConfirmBtn"));
        Assert.Null(Find("ShopMask"));
        Assert.Equal("unit", Find("Item0").transform.Find("Unit").GetComponent<tk2dBaseSprite>().spriteName);
        Assert.Equal(0, PlayerPrefs.GetInt("hasBuy0", 0));
        Assert.Equal(1, PlayerPrefs.GetInt("UnLockNum", 1));
        Assert.True(Locked("Level2Btn"));
    }

    [Fact]
    public void Rules_LockedButtonsDoNothing()
    {
        OpenMenu();
        Tap("Level2Btn");
        Tap("EndlessBtn");
        // After 1.5 s the menu is still loaded, the mask is clear and the current level is still
        // 1.
        Wait(1.5f);
        Assert.Equal("UIScene", Application.loadedLevelName);
        Assert.Equal(0, Alpha("Mask"));
        Assert.Equal(1, GlobalData.curLevel);
    }
}
