// Stand-in for the engine's scene and prefab assets: builds in code the scenes and prefabs that the scripts load and look up.
using UnityEngine;

public static class GameAssets
{
    public static void Register()
    {
        World.RegisterScene("UIScene", UIScene);
        World.RegisterScene("GameScene", GameScene);
        World.RegisterPrefab("SoundMgr", SoundMgr);
        World.RegisterPrefab("GameMap/Level/Level_1", Level1);
        World.RegisterPrefab("GameMap/Level/Level_2", Level2);
        World.RegisterPrefab("GameMap/Level/Level_3", Level3);
        for (int i = 0; i < 7; i++)
        {
            int n = i;
            World.RegisterPrefab("GameMap/Endless/Chunk_" + n, () => Chunk(n));
        }
    }

    static void UIScene()
    {
        UISceneMgr m = Add<UISceneMgr>("UISceneMgr", null);
        Transform r = m.transform;
        r.gameObject.AddComponent<PhysicKey>();
        m.levelBtns = new tk2dUIItem[3];
        m.levelSprites = new tk2dSprite[3];
        m.levelLockSprites = new tk2dSlicedSprite[3];
        for (int i = 0; i < 3; i++)
        {
            m.levelSprites[i] = Sprite(m.levelBtns[i] = Btn("Level" + (i + 1) + "Btn", r, "level_" + (i + 1)));
            m.levelLockSprites[i] = Spr<tk2dSlicedSprite>("Lock", m.levelBtns[i].transform, "lock");
        }
        m.endlessSprite = Sprite(m.endlessBtn = Btn("EndlessBtn", r, "endless"));
        m.endlessLockSprite = Spr<tk2dSlicedSprite>("Lock", m.endlessBtn.transform, "lock");
        m.quitSprite = Sprite(m.quitBtn = Btn("QuitBtn", r, "quit"));
        m.shareSprite = Sprite(m.shareBtn = Btn("ShareBtn", r, "share"));
        m.rankSprite = Sprite(m.rankBtn = Btn("RankBtn", r, "rank"));
        m.shopBtn = Btn("ShopBtn", r, "shop");
        m.shopBtn.gameObject.AddComponent<ButtonClickBGChange>().btnBG = m.shopBtn.gameObject;
        m.headSetSprite = Spr<tk2dSprite>("HeadSet", r, "headSet");
        m.nameSprite = Spr<tk2dSprite>("GameName", r, "gameName_EN_0");
        m.ico = new Texture2D(64, 64);
        m.hintBG = Spr<tk2dSprite>("HintBG", r, "hintBG").gameObject;
        m.hintBG_pellador = Obj("HintPellador", m.hintBG.transform);
        m.hintSprite = Spr<tk2dSprite>("HintSprite", m.hintBG_pellador.transform, "hint").gameObject;
        m.hintTextSprite = Spr<tk2dSprite>("HintText", m.hintBG_pellador.transform, "hintText").gameObject;
        m.hintBG.SetActive(false);
        TextMesh times = Txt("ReviveTimes", r, "");
        m.Mask = Spr<tk2dSprite>("Mask", r, "mask").gameObject;

        ShopMgr s = Spr<tk2dSprite>("ShopPanel", null, "shopBG").gameObject.AddComponent<ShopMgr>();
        Transform p = s.shopPanel = s.transform;
        s.backBtn = Btn("ShopBackBtn", p, "back");
        s.shopItems = new tk2dUIItem[4];
        for (int i = 0; i < 4; i++)
        {
            s.shopItems[i] = Btn("Item" + i, p, "item_" + i);
            Spr<tk2dSprite>("Unit", s.shopItems[i].transform, "unit");
            Txt("NumText", s.shopItems[i].transform, new string[] { "1", "2", "3", "6" }[i]);
        }
        s.buyResultPanel = Spr<tk2dSprite>("BuyResultPanel", p, "resultBG").transform;
        s.buyResultSprite = Spr<tk2dSprite>("BuyResult", s.buyResultPanel, "BuyPay");
        s.buyResultConfirmBtn = Btn("ConfirmBtn", s.buyResultPanel, "btn2", true);
        s.buyResultPanel.gameObject.SetActive(false);
        s.mask = Spr<tk2dSprite>("ShopMask", p, "mask").gameObject;
        s.mask.SetActive(false);
        s.ReviveTimesText = times;

        MiniAds(Obj("TjAds", null));

        // ShopMgr wakes with the scene (ShopMgr.instance for the shop button), then the panel closes; its OnDisable writes the revive times.
        World.Awaken();
        s.gameObject.SetActive(false);
    }

    static void GameScene()
    {
        CameraMove_zh cam = Add<CameraMove_zh>("Main Camera", null, 0, 0, "MainCamera");
        cam.transform.position = new Vector3(0, 1, -10);
        cam.mainCamera = cam.gameObject.AddComponent<tk2dCamera>();
        cam.Mask = Spr<tk2dSprite>("Mask", cam.transform, "mask").gameObject;

        HeroCtrl h = Add<HeroCtrl>("Hero", null, 0, 0.3f, "Player");
        CharacterController cc = h.gameObject.AddComponent<CharacterController>();
        cc.radius = 0.25f;
        cc.height = 0.6f;
        h.body = Spr<tk2dSprite>("Body", h.transform, "body");
        h.eyes = new tk2dSprite[] { Spr<tk2dSprite>("EyeL", h.transform, "eye_open"), Spr<tk2dSprite>("EyeR", h.transform, "eye_open") };
        h.feet = new tk2dSprite[] { Spr<tk2dSprite>("FootL", h.transform, "left_0"), Spr<tk2dSprite>("FootR", h.transform, "right_0") };
        Block("Head", h.transform, null, 0, 0.3f, 0.4f, 0.2f, true).AddComponent<HeroTrigger>().triggerType = HeroTriggerType.head;
        Block("Foot", h.transform, null, 0, -0.3f, 0.4f, 0.2f, true).AddComponent<HeroTrigger>().triggerType = HeroTriggerType.foot;
        cam.character = h.transform;

        GameObject g = Obj("GameMgr", null);
        g.AddComponent<MapLoader>();
        g.AddComponent<ReviveMgr>();
        g.AddComponent<PhysicKey>();
        TimeCtrl tc = g.AddComponent<TimeCtrl>();
        GameUICtrl ui = g.AddComponent<GameUICtrl>();
        GamePanelMgr p = g.AddComponent<GamePanelMgr>();

        Transform hud = Obj("HUD", null).transform;
        hud.gameObject.AddComponent<tk2dCameraAnchor>();
        hud.gameObject.AddComponent<AnchorController>();
        ui.backSprite = Sprite(ui.backBtn = Btn("BackBtn", hud, "Back_EN"));
        ui.timeSprite = Spr<tk2dSprite>("TimeSprite", hud, "Time_EN");
        tc.timeText = Txt("TimeText", hud, "");
        h.bar = Add<tk2dUIScrollbar>("Slider", hud);
        p.noAdText = Txt("NoAdText", hud, "no ad");
        p.noAdText.color = Color.clear;

        p.revivePanel = Spr<tk2dSprite>("RevivePanel", hud, "reviveBG").transform;
        p.reviveConfirmBtn = Btn("ReviveBtn", p.revivePanel, "btn2", true);
        p.reviveWatchAdBtn = Btn("WatchAdBtn", p.revivePanel, "btn2", true);
        p.reviveCloseBtn = Btn("ReviveCloseBtn", p.revivePanel, "close");
        p.reviveTimesText = Txt("ReviveTimesText", p.revivePanel, "");
        p.ReviveHint = Spr<tk2dSprite>("ReviveHint", p.revivePanel, "reviveHint").gameObject;
        MiniAds(p.revivePanel.gameObject);

        p.overPanel = Spr<tk2dSprite>("EndPanel", hud, "overBG").transform;
        p.endTitleText = Spr<tk2dSprite>("EndTitle", p.overPanel, "levelText_1");
        p.overobj = Spr<tk2dSprite>("Over", p.overPanel, "over").transform;
        p.overProgerssText = Txt("ProgressText", p.overobj, "");
        p.finishobj = Spr<tk2dSprite>("Finished", p.overPanel, "finish").transform;
        p.finishTimeText = Txt("FinishTimeText", p.finishobj, "");
        p.overRestartBtn = Btn("RestartBtn", p.overPanel, "restart");
        p.overShareBtn = Btn("OverShareBtn", p.overPanel, "share");
        p.overBackAdBtn = Btn("OverBackBtn", p.overPanel, "back");
        MiniAds(p.overPanel.gameObject);

        p.hintPanel = Spr<tk2dSprite>("HintPanel", hud, "hintBG").transform;
        p.hintConfirmBtn = Btn("HintConfirmBtn", p.hintPanel, "btn2");
        foreach (Transform panel in new Transform[] { p.revivePanel, p.overPanel, p.hintPanel })
        {
            panel.gameObject.SetActive(false);
        }
    }

    static void MiniAds(GameObject host)
    {
        tjAdsSprite t = host.AddComponent<tjAdsSprite>();
        Transform a = t.parent = t.transform;
        t.parentSprite = Ad("IconFrame", a);
        t.animation = t.parentSprite.gameObject.AddComponent<Animator>();
        t.tjminiSprite = Ad("tjminiSprite", t.parentSprite.transform);
        Ad("closeBtn2", t.parentSprite.transform);
        t.insterSprite = Ad("insterSprite", a);
        Ad("closeBtn", t.insterSprite.transform);
        t.promoSp = Ad("promo1", a);
        t.promoSp2 = Ad("promo4", a);
        t.promoId = "promo1";
        t.promoId2 = "promo4";
        foreach (SpriteRenderer promo in new SpriteRenderer[] { t.promoSp, t.promoSp2 })
        {
            promo.gameObject.AddComponent<Animator>();
            Ad("closeBtn3", promo.transform);
            promo.gameObject.SetActive(false);
        }
        t.weixin1Sprite = Ad("weixin", a);
        t.weixin1Sprite.gameObject.SetActive(false);
    }

    static GameObject SoundMgr()
    {
        GameSoundMgr s = Add<GameSoundMgr>("SoundMgr", null);
        s.bgMusic = s.gameObject.AddComponent<AudioSource>();
        s.audioSrc = s.gameObject.AddComponent<AudioSource>();
        s.music = Clip("music");
        s.btnClip = Clip("btn");
        s.dieClip = Clip("die");
        s.endClip = Clip("finish");
        s.jumpClip = Clip("jump");
        return s.gameObject;
    }

    static GameObject Level1()
    {
        return Level("Level_1", new float[] { -3, 12, 14, 30 }, 22, 9.5f, 17).gameObject;
    }

    static GameObject Level2()
    {
        Transform l = Level("Level_2", new float[] { -3, 8, 14, 18, 21, 32 }, 30, 6, 15, 22);
        FloorMove m = Block("MoveFloor", l, "floor", 11, -0.5f, 2, 1, false).AddComponent<FloorMove>();
        m.moveDirction = MoveDirection.leftRight;
        m.moveSpeed = 1;
        Block("movefloor", m.transform, "movefloor", 0, 0.7f, 2, 0.4f, true);
        GameObject d = Block("DropFloor", l, "floor", 19.5f, -0.5f, 3, 1, false);
        d.AddComponent<FloorDrop>();
        d.AddComponent<Rigidbody>().useGravity = false;
        Box(d, 0.7f, 2.8f, 0.4f, true);
        Monster<Monster_0>(l, 26, 0.25f, "monster_0");
        return l.gameObject;
    }

    static GameObject Level3()
    {
        Transform l = Level("Level_3", new float[] { -3, 12, 14, 40 }, 38, 10, 16, 26);
        Monster<Monster_1>(l, 7, 0.33f, "monster_0");
        Monster_1_1 f = Monster<Monster_1_1>(l, 20, 2, "monster_0");
        f.moveDirction = MoveDirection.left;
        f.actDistanceWithHero = 3;
        Box(f.gameObject, 0, 0.3f, 0.6f, true);
        f.gameObject.AddComponent<Rigidbody>().useGravity = false;
        MonsterFat_1 fat = Block("FatGroup", l, null, 24, 1.5f, 1, 4, true).AddComponent<MonsterFat_1>();
        fat.birthPos = Obj("BirthPos", fat.transform, 6, -1.25f).transform;
        fat.monsterPre = Monster<Monster_0>(null, 0, 0, "fat");
        return l.gameObject;
    }

    static GameObject Chunk(int n)
    {
        float gap = n * 0.3f;
        Transform c = Map("Chunk_" + n, new float[] { 0, 5, 5 + gap, 12 }, 1, 6 + gap);
        Obj("End", c, 12, 0);
        return c.gameObject;
    }

    static Transform Level(string name, float[] floors, float finish, params float[] points)
    {
        Transform l = Map(name, floors, points);
        Block("Finish", l, "Finish", finish, 1.5f, 1, 4, true);
        return l;
    }

    static Transform Map(string name, float[] floors, params float[] points)
    {
        Transform m = Obj(name, null).transform;
        for (int i = 0; i < floors.Length; i += 2)
        {
            Block("Floor", m, "floor", (floors[i] + floors[i + 1]) / 2, -0.5f, floors[i + 1] - floors[i], 1, false);
        }
        Block("Die", m, "die", 0, -3, 200, 1, true);
        Transform r = Obj("RevivePoints", m).transform;
        foreach (float x in points)
        {
            Obj("Point", r, x, 0.3f);
        }
        return m;
    }

    static T Monster<T>(Transform p, float x, float y, string sprite) where T : MonsterMoveBase
    {
        T m = Add<T>(typeof(T).Name, p, x, y, "monster");
        m.moveDirction = MoveDirection.leftRight;
        if (m is Monster_1)
        {
            Spr<tk2dSprite>("Sprite", m.transform, sprite);
            Block("Trigger", m.transform, "monster", 0, 0, 0.4f, 0.65f, true);
        }
        else
        {
            m.gameObject.AddComponent<tk2dSprite>().SetSprite(sprite);
            Box(m.gameObject, 0, 0.5f, 0.5f, true);
        }
        return m;
    }

    static GameObject Block(string name, Transform p, string tag, float x, float y, float w, float h, bool trigger)
    {
        GameObject go = Obj(name, p, x, y, tag);
        Box(go, 0, w, h, trigger);
        return go;
    }

    static void Box(GameObject go, float y, float w, float h, bool trigger)
    {
        BoxCollider b = go.AddComponent<BoxCollider>();
        b.center = new Vector3(0, y);
        b.size = new Vector3(w, h, 1);
        b.isTrigger = trigger;
    }

    static GameObject Obj(string name, Transform p, float x = 0, float y = 0, string tag = null)
    {
        GameObject go = new GameObject(name);
        go.tag = tag ?? "Untagged";
        go.transform.SetParent(p);
        go.transform.localPosition = new Vector3(x, y);
        return go;
    }

    static T Add<T>(string name, Transform p, float x = 0, float y = 0, string tag = null) where T : Component
    {
        return Obj(name, p, x, y, tag).AddComponent<T>();
    }

    static T Spr<T>(string name, Transform p, string sprite) where T : tk2dBaseSprite
    {
        T s = Add<T>(name, p);
        s.SetSprite(sprite);
        return s;
    }

    static tk2dUIItem Btn(string name, Transform p, string sprite, bool sliced = false)
    {
        tk2dBaseSprite s = sliced ? (tk2dBaseSprite)Spr<tk2dSlicedSprite>(name, p, sprite) : Spr<tk2dSprite>(name, p, sprite);
        return s.gameObject.AddComponent<tk2dUIItem>();
    }

    static tk2dSprite Sprite(tk2dUIItem b)
    {
        return b.GetComponent<tk2dSprite>();
    }

    static TextMesh Txt(string name, Transform p, string text)
    {
        TextMesh t = Add<TextMesh>(name, p);
        t.text = text;
        return t;
    }

    static SpriteRenderer Ad(string name, Transform p)
    {
        SpriteRenderer s = Add<SpriteRenderer>(name, p);
        s.gameObject.AddComponent<DownTjmini>();
        return s;
    }

    static AudioClip Clip(string name)
    {
        // Each clip is one second of blank audio, 44100 samples at 44100 Hz on one channel,
        // holding no recorded sound.
        return AudioClip.Create(name, 44100, 1, 44100, false);
    }
}
