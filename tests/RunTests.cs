/*
 * Covers a run in GameScene. The tests check the HUD, music and banner, voice control of the hero,
 * the idle ad, and the camera following the hero forward. They also cover death, the revive panel,
 * rewarded revives, the over and finish panels, restart and back, moving floors and monsters,
 * camera shake, sounds, revive points, revive limits, progress and unlock rules. The hero is
 * driven either by a Speak loudness or by placing its transform directly, then time is advanced
 * with Wait. DieInPit is the shared way to reach the revive panel in level 1.
 */
using UnityEngine;
using Xunit;

public class RunTests : GameTest
{
    // A quiet voice walks the hero from just before level 1's pit into it; the revive panel is open after.
    static void DieInPit()
    {
        // Loudness 10 walks without jumping (Job12), so from x = 11 at ground height 0.3 the hero
        // walks into the pit within 3 s.
        Speak(10);
        Hero.transform.position = new Vector3(11, 0.3f, 0);
        Wait(3);
    }

    static Transform Camera
    {
        // The camera is found by its tag.
        get { return GameObject.FindGameObjectWithTag("MainCamera").transform; }
    }

    [Fact]
    public void Job11_ARunStartsWithItsHudMusicMapAndBanner()
    {
        StartLevel(1);
        Wait(1);
        Assert.Equal("GameScene", Application.loadedLevelName);
        Assert.Equal("Back_EN", SpriteOf("BackBtn"));
        Assert.Equal("Time_EN", SpriteOf("TimeSprite"));
        Assert.Equal(1f, GameSoundMgr.Instance.bgMusic.volume);
        // The scene sets gravity to (0, -2, 0).
        Assert.Equal(new Vector3(0, -2, 0), Physics.gravity);
        Assert.NotNull(Find("Level_1"));
        // Level 1 registers two revive points, at x = 9.5 and x = 17 (see
        // Revive_ThePointIsTheLastOnePassedElseTheStart).
        Assert.Contains("AddLevelRevivePoints:2", Log);
        Assert.Equal(0f, Alpha("Mask"));
        string time = TextOf("TimeText");
        // After 2.5 s the timer text has changed and the banner ad is showing; going back removes
        // it.
        Wait(2.5f);
        Assert.NotEqual(time, TextOf("TimeText"));
        Assert.Contains("Ad shown: banner", Log);
        Tap("BackBtn");
        Wait(1.1f);
        Assert.Equal("UIScene", Application.loadedLevelName);
        Assert.Contains("Ad removed: banner", Log);
    }

    [Fact]
    public void Job12_TheVoiceMovesAndJumpsTheHeroAsTheSliderSets()
    {
        StartLevel(1);
        Wait(1);
        float start = Hero.transform.position.x;
        Wait(1);
        // In silence the hero doesn't move.
        Assert.Equal(start, Hero.transform.position.x);
        Speak(10);
        Wait(2);
        // Loudness 10 moves the hero 1.5 to 3 units in 2 s and keeps y at 0.3; loudness 90 lifts
        // it above 0.5 and plays the jump sound.
        Assert.InRange(Hero.transform.position.x - start, 1.5f, 3);
        Assert.Equal(0.3f, Hero.transform.position.y, 3);
        Speak(90);
        Wait(0.5f);
        Assert.True(Hero.transform.position.y > 0.5f);
        Assert.Contains("AudioSource plays jump once", Log);

        Speak(4);
        Wait(1);
        float x = Hero.transform.position.x;
        Wait(2);
        // At loudness 4 the hero stands still, to one decimal place.
        Assert.Equal(x, Hero.transform.position.x, 1);
        Speak(44);
        Wait(0.5f);
        float belowTop = Hero.moveDirection.x;
        Speak(56);
        Wait(0.5f);
        // Louder input moves faster: moveDirection.x at 56 is above its value at 44.
        Assert.True(Hero.moveDirection.x > belowTop);
        Find("Slider").GetComponent<tk2dUIScrollbar>().Value = 1;
        Wait(2);
        Assert.True(Hero.transform.position.x > x + 1);
        // The slider value is saved as the float "lingmin".
        Assert.Equal(1f, PlayerPrefs.GetFloat("lingmin"));
    }

    [Fact]
    public void Job13_SixteenSecondsOfSilenceShowOneAd()
    {
        StartLevel(1);
        Wait(15);
        // There is no ad after 15 s of silence; "long time no operate" is logged once by 18 s, and
        // only one normal ad follows by 38 s.
        Assert.DoesNotContain("Ad shown: normal", Log);
        Wait(3);
        Assert.Equal(1, Count("long time no operate"));
        Wait(20);
        Assert.Equal(1, Count("Ad shown: normal"));
    }

    [Fact]
    public void Job14_TheCameraFollowsTheHeroForwardOnly()
    {
        StartLevel(1);
        Speak(10);
        Wait(3);
        // While walking, the camera sits 0 to 0.05 behind the hero; moving the hero back to x = 1
        // leaves the camera where it was.
        Assert.InRange(Hero.transform.position.x - Camera.position.x, 0, 0.05f);
        float x = Camera.position.x;
        Hero.transform.position = new Vector3(1, 0.3f, 0);
        Wait(0.5f);
        Assert.Equal(x, Camera.position.x);
    }

    [Fact]
    public void Job15_TheHeroDiesInThePitAndTheRevivePanelPausesTheGame()
    {
        StartLevel(1);
        DieInPit();
        Assert.Contains("HeroDie!!!", Log);
        // Death turns the eye 90 degrees, hides the body, stops time and opens the panel with 5
        // revives and the active btn2 button.
        Assert.Equal(90f, Hero.eyes[0].transform.localEulerAngles.z);
        Assert.Contains("AudioSource plays die once", Log);
        Assert.False(Hero.body.GetComponent<Renderer>().enabled);
        Assert.Equal(0f, Time.timeScale);
        Assert.NotNull(Find("RevivePanel"));
        Assert.Equal("5", TextOf("ReviveTimesText"));
        Assert.Equal("btn2", SpriteOf("WatchAdBtn"));
    }

    [Fact]
    public void Job16_ARewardedAdRevivesTheHeroAtTheLastPointAndResetsTheFloors()
    {
        StartLevel(2);
        Transform floor = Find("DropFloor").transform;
        Vector3 start = floor.position;
        // At x = 19.5 in level 2 the DropFloor falls more than 1 unit within 6 s.
        Hero.transform.position = new Vector3(19.5f, 0.3f, 0);
        Wait(6);
        Assert.True(floor.position.y < start.y - 1);
        Tap("WatchAdBtn");
        // The rewarded ad puts the hero and camera at the revive point x = 15, puts the floor
        // back, closes the panel and restarts time.
        Assert.Equal(new Vector3(15, 0.3f, 0), Hero.transform.position);
        Assert.Equal(15f, Camera.position.x);
        Assert.Equal(start, floor.position);
        Assert.Null(Find("RevivePanel"));
        Assert.Equal(1f, Time.timeScale);
        Assert.True(Hero.body.GetComponent<Renderer>().enabled);
    }

    [Fact]
    public void Job17_DecliningRevivalOpensTheOverPanelWithAnAdEverySecondTime()
    {
        StartLevel(1);
        DieInPit();
        Tap("ReviveCloseBtn");
        Wait(0.5f);
        Assert.Equal("levelText_1", SpriteOf("EndTitle"));
        // Progress is int(x / 21.5 * 100) followed by "%": for example, x = 11 gives int(51.16) =
        // 51, so "51%".
        Assert.Equal((int)(Hero.transform.position.x / 21.5f * 100) + "%", TextOf("ProgressText"));
        Assert.Null(Find("OverShareBtn"));
        // The first decline shows no normal ad; the second, after a restart, shows one.
        Assert.DoesNotContain("Ad shown: normal", Log);

        Tap("RestartBtn");
        Wait(1.2f);
        DieInPit();
        Tap("ReviveCloseBtn");
        Assert.Equal(1, Count("Ad shown: normal"));
    }

    [Fact]
    public void Job18_FinishingALevelShowsTheTimeRanksItAndUnlocksTheNext()
    {
        // Starting with only level 1 unlocked, finishing it raises UnLockNum to 2.
        StartLevel(1, 1);
        Speak(90);
        Wait(12);
        Assert.Contains("FinishRun!!!", Log);
        Assert.Equal("eye_close", Hero.eyes[0].spriteName);
        Assert.Equal(90f, Hero.eyes[0].transform.localEulerAngles.z);
        Assert.Contains("AudioSource plays finish once", Log);
        Assert.NotNull(Find("Finished"));
        // The panel shows the time to two decimals, while the leaderboard log uses the unformatted
        // float.
        Assert.Equal(TimeCtrl.instance.time.ToString("0.00"), TextOf("FinishTimeText"));
        Assert.Contains("Leaderboard level 1: " + TimeCtrl.instance.time, Log);
        Assert.Equal(2, PlayerPrefs.GetInt("UnLockNum"));
    }

    [Fact]
    public void Job19_LeavingARunRestartsItOrGoesBackToTheMenu()
    {
        StartLevel(1);
        DieInPit();
        Tap("ReviveCloseBtn");
        Wait(0.5f);
        HeroCtrl first = Hero;
        Tap("RestartBtn");
        Wait(1.2f);
        Assert.Equal("GameScene", Application.loadedLevelName);
        // == is used, not Assert.Null, so a destroyed HeroCtrl counts as null under Unity's
        // equality.
        Assert.True(first == null);
        Assert.NotNull(Hero);

        DieInPit();
        Tap("ReviveCloseBtn");
        Wait(0.5f);
        Tap("OverBackBtn");
        Wait(1.2f);
        Assert.Equal("UIScene", Application.loadedLevelName);
        // Going back to the menu stops the music.
        Assert.False(GameSoundMgr.Instance.bgMusic.isPlaying);
    }

    [Fact]
    public void Job20_FloorsAndMonstersMoveDropAndSpawn()
    {
        StartLevel(2);
        Transform moving = Find("MoveFloor").transform;
        Hero.transform.position = new Vector3(moving.position.x, 0.3f, 0);
        Wait(0.2f);
        float x = Hero.transform.position.x;
        Wait(1);
        // A hero placed on the MoveFloor becomes its child and is carried along.
        Assert.Same(moving, Hero.transform.parent);
        Assert.NotEqual(x, Hero.transform.position.x, 2);

        // Level 3 is loaded directly by setting curLevel and reloading GameScene.
        GlobalData.curLevel = 3;
        World.LoadScene("GameScene");
        Wait(0.5f);
        Assert.NotEqual(7f, Find("Monster_1").transform.position.x, 2);
        tk2dBaseSprite sprite = Find("Sprite").GetComponent<tk2dBaseSprite>();
        System.Collections.Generic.HashSet<string> frames = new System.Collections.Generic.HashSet<string>();
        for (int i = 0; i < 30; i++)
        {
            World.Frame();
            frames.Add(sprite.spriteName);
        }
        // Over 30 frames the sprite shows exactly two frame names.
        Assert.Equal(2, frames.Count);
        Transform falling = Find("Monster_1_1").transform;
        Hero.transform.position = new Vector3(18, 0.3f, 0);
        Wait(1);
        // The hero at x = 18 makes Monster_1_1 fall below y = 1.5 within 1 s; at x = 23.8,
        // BirthPos holds three spawned children.
        Assert.True(falling.position.y < 1.5f);
        Hero.transform.position = new Vector3(23.8f, 0.3f, 0);
        Wait(0.2f);
        Assert.Equal(3, Find("BirthPos").transform.childCount);
    }

    [Fact]
    public void Job21_TheCameraShakesStopsAndJumpsOnCall()
    {
        StartLevel(1);
        CameraMove_zh cam = MonoSingleton<CameraMove_zh>.Instance;
        Vector3 start = Camera.position;
        cam.ShakeCamera(1, 0.1f);
        Camera.position += Vector3.up;
        cam.ShakeCamera(1, 0.1f);
        cam.StopShake();
        // StopShake returns the camera to where it was at the first shake, not to the position
        // moved up in between, so the second ShakeCamera does not replace that point.
        Assert.Equal(start, Camera.position);
        Assert.False(cam.IsEnd());
        cam.CheckReviveMgr(new Vector3(5, 0, 0));
        // A check at x = 5 leaves the camera at 0; a check at x = 15 moves it to 15.
        Assert.Equal(0f, Camera.position.x);
        cam.CheckReviveMgr(new Vector3(15, 0, 0));
        Assert.Equal(15f, Camera.position.x);
        cam.ForceToEnd();
        // ForceToEnd puts the camera 1 right of and 1.5 above the hero, at z = -10.
        Assert.Equal(new Vector3(Hero.transform.position.x + 1, Hero.transform.position.y + 1.5f, -10), Camera.position);
    }

    [Fact]
    public void Job22_MusicFadesInAndOutAndSoundsPlay()
    {
        GameSoundMgr sound = GameSoundMgr.Instance;
        // No scene is loaded; the sound manager is used on its own.
        sound.PlayBGSound();
        Assert.True(sound.bgMusic.isPlaying);
        Wait(0.4f);
        // The music fades in, partway at 0.4 s and full at 0.8 s; stopping fades it to 0 and stops
        // it within 0.5 s.
        Assert.InRange(sound.bgMusic.volume, 0.1f, 0.9f);
        Wait(0.4f);
        Assert.Equal(1f, sound.bgMusic.volume);
        sound.StopBGSound();
        Wait(0.5f);
        Assert.False(sound.bgMusic.isPlaying);
        Assert.Equal(0f, sound.bgMusic.volume);
        sound.PlayBtnSound();
        sound.PlayJumpSound();
        sound.PlayDieSound();
        sound.PlayFinishSound();
        Assert.Contains("plays btn once", Log);
        Assert.Contains("plays jump once", Log);
        Assert.Contains("plays die once", Log);
        Assert.Contains("plays finish once", Log);
    }

    [Fact]
    public void Revive_ThePointIsTheLastOnePassedElseTheStart()
    {
        StartLevel(1);
        // A point counts only once the hero is past it: at x = 9.5 the 9.5 point is not yet
        // passed, so the start (0, 0.3) comes back. x = 16 gives 9.5 and x = 40 gives 17, always
        // at y = 0.3.
        Assert.Equal(new Vector3(0, 0.3f, 0), ReviveMgr.instance.GetRevivePoints(new Vector3(9.5f, 0, 0)));
        Assert.Equal(new Vector3(9.5f, 0.3f, 0), ReviveMgr.instance.GetRevivePoints(new Vector3(16, 0, 0)));
        Assert.Equal(new Vector3(17, 0.3f, 0), ReviveMgr.instance.GetRevivePoints(new Vector3(40, 0, 0)));
    }

    [Fact]
    public void Revive_FiveAdsAtMostThenTheButtonIsGreyed()
    {
        StartLevel(1);
        // Each rewarded revive lowers the count shown at the next death, from 5 down to 1.
        for (int left = 5; left > 0; left--)
        {
            DieInPit();
            Assert.Equal(left.ToString(), TextOf("ReviveTimesText"));
            Tap("WatchAdBtn");
        }
        DieInPit();
        Assert.Equal("0", TextOf("ReviveTimesText"));
        // At 0 the button turns btn3, tapping it does nothing, and the timer stays frozen.
        Assert.Equal("btn3", SpriteOf("WatchAdBtn"));
        string time = TextOf("TimeText");
        Tap("WatchAdBtn");
        Wait(1);
        Assert.NotNull(Find("RevivePanel"));
        Assert.Equal(time, TextOf("TimeText"));
    }

    [Fact]
    public void Revive_WithNoAdNetworkTheNoticeFadesInAndOut()
    {
        StartLevel(1);
        DieInPit();
        // Removing this component from the SDK object leaves no ad to show; the 0.1 s wait lets
        // the removal take effect.
        Object.Destroy(VELMENEX.DevKit.TJDK.GO.GetComponent<StandInAdNetwork>());
        Wait(0.1f);
        Tap("WatchAdBtn");
        Wait(0.5f);
        // The notice is fully visible at 0.5 s and gone by 2.1 s, while the panel stays and the
        // hero stays hidden.
        Assert.Equal(1f, Alpha("NoAdText"));
        Wait(1.6f);
        Assert.Equal(0f, Alpha("NoAdText"));
        Assert.NotNull(Find("RevivePanel"));
        Assert.False(Hero.body.GetComponent<Renderer>().enabled);
    }

    [Fact]
    public void Revive_PutsMonstersAndTheFatGroupBack()
    {
        StartLevel(3);
        // The fat copies and Monster_1_1 reach their movement limit before the revive and move again after it.
        Find("FatGroup").GetComponent<MonsterFat_1>().monsterPre.moveDirction = MoveDirection.left;
        Wait(1);
        Transform monster = Find("Monster_1").transform;
        Assert.NotEqual(7f, monster.position.x, 2);
        Monster_1_1 falling = Find("Monster_1_1").GetComponent<Monster_1_1>();
        // With a limit of 1, Monster_1_1 reaches its limit within the 1.5 s at x = 21.5.
        falling.moveDictanceLimit = 1;
        Hero.transform.position = new Vector3(21.5f, 0.3f, 0);
        Wait(1.5f);
        Hero.transform.position = new Vector3(23.8f, 0.3f, 0);
        Wait(2);
        Transform birth = Find("BirthPos").transform;
        // Before the revive, the first fat copy has moved to local x = -3.
        Assert.Equal(-3f, birth.GetChild(0).localPosition.x, 2);
        Singleton<GameEvent>.Instance.revive();
        // revive() puts Monster_1 back at x = 7 and the fat copies back at 1.4 spacing (0, 1.4,
        // 2.8).
        Assert.Equal(7f, monster.position.x);
        for (int i = 0; i < 3; i++)
        {
            Assert.Equal(new Vector3(1.4f * i, 0, 0), birth.GetChild(i).localPosition);
        }
        Hero.transform.position = new Vector3(23.8f, 0.3f, 0);
        Wait(0.5f);
        // After the revive the copies and the falling monster move again.
        Assert.Equal(-1f, birth.GetChild(0).localPosition.x, 1);
        Hero.transform.position = new Vector3(21.5f, 0.3f, 0);
        Wait(0.5f);
        Assert.True(falling.transform.position.x < 19.8f);
    }

    [Fact]
    public void Over_ProgressIsCappedAtAHundredAndEndlessShowsTheDistance()
    {
        StartLevel(1);
        Hero.transform.position = new Vector3(10.75f, 0.3f, 0);
        // Progress is x / 21.5 * 100: x = 10.75 gives 50, while x = 40 gives about 186, capped at
        // 100.
        Assert.Equal(50f, TimeCtrl.instance.progress);
        Hero.transform.position = new Vector3(40, 0.3f, 0);
        Assert.Equal(100f, TimeCtrl.instance.progress);

        OpenMenu(4);
        Tap("EndlessBtn");
        Wait(1.5f);
        // In endless mode a hero behind the start, at x = -2, shows title 0 and a distance of
        // "0.00".
        Hero.transform.position = new Vector3(-2, 0.3f, 0);
        Singleton<GameEvent>.Instance.overRun();
        Wait(0.5f);
        Assert.Equal("levelText_0", SpriteOf("EndTitle"));
        Assert.Equal("0.00", TextOf("ProgressText"));
    }

    [Fact]
    public void Finish_UnLockNumIsRaisedPastTheLevelAndNeverLowered()
    {
        StartLevel(1, 3);
        Singleton<GameEvent>.Instance.finishRun();
        // Finishing level 1 with UnLockNum 3 leaves it at 3; finishing level 3 raises it to 4.
        Assert.Equal(3, PlayerPrefs.GetInt("UnLockNum"));
        GlobalData.curLevel = 3;
        Singleton<GameEvent>.Instance.finishRun();
        Assert.Equal(4, PlayerPrefs.GetInt("UnLockNum"));
    }
}
