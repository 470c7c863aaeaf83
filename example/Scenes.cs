// The scenes, built in code as the engine would load them from its scene files: the objects, the
// inspector's values and the button listeners that the editor wires. Art is blank.
using System.Runtime.CompilerServices;
using Effect;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using VELMENEX.DevKit.BuildVersion;

public static class Scenes
{
    /// <summary>
    /// Register gives all four names the same builder, so each skin scene has the same content;
    /// Boot's skin data and the unlock rules use these same names.
    /// </summary>
    public static readonly string[] SkinNames = { "Skin0", "Skin1", "Skin2", "Skin3" };

    public static void Register()
    {
        // Each scene name is paired with the method that builds its objects.
        SceneManager.Register("Boot", Boot);
        SceneManager.Register("SkinsWeapon", Weapons);
        foreach (var skin in SkinNames)
        {
            SceneManager.Register(skin, Skin);
        }
    }

    // ---- helpers ----

    static GameObject Obj(string name, Transform parent = null, float x = 0, float y = 0, bool active = true)
    {
        // The parent is set before the position, so the coordinates given are world positions: a
        // child built at (360, 130) under a parent at (360, 130) sits on it.
        var go = new GameObject(name);
        if (parent != null)
        {
            go.transform.SetParent(parent);
        }
        go.transform.position = new Vector3(x, y);
        // The active state comes last, after parenting and placing; templates are made inactive
        // here.
        go.SetActive(active);
        return go;
    }

    static T Add<T>(string name, Transform parent, float x = 0, float y = 0) where T : Component =>
        Obj(name, parent, x, y).AddComponent<T>();

    static Text Label(string name, Transform parent, string text = "")
    {
        var label = Add<Text>(name, parent);
        label.text = text;
        return label;
    }

    static Button Btn(string name, Transform parent, UnityAction click = null)
    {
        var go = Obj(name, parent);
        // Each button gets an Image on its own object.
        go.AddComponent<Image>();
        var button = go.AddComponent<Button>();
        if (click != null)
        {
            button.onClick.AddListener(click);
        }
        return button;
    }

    /// <summary>One of a pair of toggle buttons: runs the action, hides itself and shows the other.</summary>
    static void Swap(GameObject from, GameObject to, UnityAction action) =>
        from.GetComponent<Button>().onClick.AddListener(() => { action(); from.SetActive(false); to.SetActive(true); });

    static BoxCollider2D Box(GameObject go, float width, float height, bool trigger = false)
    {
        var box = go.AddComponent<BoxCollider2D>();
        box.size = new Vector2(width, height);
        // Triggers report overlaps without colliding; the cannon, bullet and top edge use them.
        box.isTrigger = trigger;
        return box;
    }

    static Rigidbody2D Body(GameObject go, float gravityScale)
    {
        var body = go.AddComponent<Rigidbody2D>();
        body.gravityScale = gravityScale;
        return body;
    }

    /// <summary>Data classes that have only copy constructors, made as the engine's loader makes them.</summary>
    static T Data<T>(string sceneName, bool enable, string info) where T : SkinBase
    {
        // No constructor runs, so every field of the object starts at its default and only the
        // three set below hold values.
        var data = (T)RuntimeHelpers.GetUninitializedObject(typeof(T));
        data.sceneName = sceneName;
        data.Enable = enable;
        data.info = info;
        return data;
    }

    // ---- Boot ----

    static void Boot()
    {
        var gm = Obj("GameManager").AddComponent<GameManager>();
        gm.gameObject.AddComponent<AudioSource>();
        // Only Skin0 starts enabled, and it is the current skin; Skin1 and Skin2 are opened by the
        // UnLockManager rules in Menus (level 3, 50 coins spent), and Skin3 is the reward
        // GameMenu's markReward names.
        gm.developData = new GameManager.DevelopStr
        {
            skinStrs = new[]
            {
                Data<GameManager.SkinStr>("Skin0", true, "默认皮肤"),
                Data<GameManager.SkinStr>("Skin1", false, "达到第3关解锁"),
                Data<GameManager.SkinStr>("Skin2", false, "累计花费50金币解锁"),
                Data<GameManager.SkinStr>("Skin3", false, "评价游戏解锁"),
            },
            curSkin = "Skin0",
        };

        // These managers are root objects, with no parent.
        Obj("ADS").AddComponent<ADS>();
        Obj("AudioManager").AddComponent<AudioManager>().gameObject.AddComponent<AudioSource>();

        var log = Obj("LogGUI").AddComponent<LogGUI>();
        // The log gets a new, empty GUISkin and a background Image on a child object.
        log.skin = ScriptableObject.CreateInstance<GUISkin>();
        log.bac = Obj("LogBack", log.transform).AddComponent<Image>().gameObject;

        Obj("Info").AddComponent<Info>();
    }

    // ---- SkinsWeapon ----

    static void Weapons()
    {
        var root = Obj("SkinsWeapon").AddComponent<SkinsWeapon>();
        // Only Cannon starts enabled; Laser and Rocket are opened by the UnLockManager rules in
        // Menus, at level 5 and at 100 coins spent.
        root.skinsWeaponStrs = new[]
        {
            Data<SkinsWeaponStr>("Cannon", true, "默认武器"),
            Data<SkinsWeaponStr>("Laser", false, "达到第5关解锁"),
            Data<SkinsWeaponStr>("Rocket", false, "累计花费100金币解锁"),
        };
        foreach (var weapon in root.skinsWeaponStrs)
        {
            // Each weapon gets its own inactive cannon under the SkinsWeapon root, named by its
            // sceneName, the same name UnLockManager looks up in skinsWeaponStrs.
            weapon.skinObj = Cannon(weapon.sceneName, root.transform, false);
        }
    }

    /// <summary>The cannon: Player with its wheels, fighter, fire point, spacing markers, flash
    /// images and trigger collider.</summary>
    static GameObject Cannon(string name, Transform parent, bool active)
    {
        // Every child below is placed by world position relative to this centre at (360, 130): the
        // wheels 20 to each side at y 105, the fire point 50 above at y 180, and OffsetA and
        // OffsetB 10 to each side of it.
        var go = Obj(name, parent, 360, 130, active);
        go.AddComponent<Animator>();
        // A 40 by 40 trigger around the cannon's centre.
        Box(go, 40, 40, true);
        var player = go.AddComponent<Player>();
        var body = Add<Image>("Body", go.transform, 360, 130);
        var fighter = Add<Image>("Fighter", go.transform, 360, 150);
        fighter.gameObject.AddComponent<FighterControl>().ro = new Vector3(0, 0, 10);
        player.WheelL = Add<PlayerWheel>("WheelL", go.transform, 340, 105);
        player.WheelR = Add<PlayerWheel>("WheelR", go.transform, 380, 105);
        player.FirePoint = Obj("FirePoint", go.transform, 360, 180).transform;
        player.offsetA = Obj("OffsetA", go.transform, 350, 180).transform;
        player.offsetB = Obj("OffsetB", go.transform, 370, 180).transform;
        player.reliveFlash = new Color(1, 1, 1, 0.3f);
        // The relive flash covers the body and the fighter; a hit flashes only the body.
        player.reliveFlashTargets = new[] { body, fighter.GetComponent<Image>() };
        player.beHitFlashTargets = new[] { body };
        return go;
    }

    // ---- Skin0..Skin3 ----

    static void Skin()
    {
        var sizeHelper = Obj("SizeHelper").AddComponent<SizeHelper>();
        // One sits one unit to the right of SizeHelper, at (1, 0).
        sizeHelper.One = Obj("One", sizeHelper.transform, 1, 0).transform;

        var canvas = Obj("Canvas").AddComponent<Canvas>().transform;
        // The effect, money number, gift and ball templates below are inactive children of
        // Templates.
        var templates = Obj("Templates", canvas).transform;

        // Effects
        var smoke = Obj("Smoke", templates, active: false).AddComponent<Smoke>();
        smoke.BlockPrefab = Obj("SmokeBlock", smoke.transform, active: false);
        smoke.BlockPrefab.AddComponent<Image>();
        // The count sets both the bar and the block count: 6 for a split, 12 for a drop.
        var boomSplit = BoomEffect("BoomSplit", templates, 6);
        var boomDrop = BoomEffect("BoomDrop", templates, 12);

        // Money number, gift and ball templates
        var moneyNumber = Obj("MoneyNumber", templates, active: false);
        moneyNumber.AddComponent<DestroyDelay>();
        Label("MoneyText", moneyNumber.transform);

        var giftGo = Obj("Gift", templates, active: false);
        // The Gift, Ball and Edge tags are set in code.
        giftGo.tag = "Gift";
        giftGo.AddComponent<Image>();
        // The gift falls with gravity scale 60, the ball with 40.
        Body(giftGo, 60);
        Box(giftGo, 30, 30);
        var gift = giftGo.AddComponent<Gift>();
        // Both entries list three money values, as many as the three colors below.
        gift.withMoney = new[]
        {
            new Gift.PerWithMoney { Per = 100, Moneys = new[] { 1, 2, 3 } },
            new Gift.PerWithMoney { Per = 150, Moneys = new[] { 2, 4, 6 } },
        };
        gift.colors = new[] { Color.yellow, new Color(1, 0.6f, 0), Color.red };
        gift.MoneyNumber = moneyNumber;

        var ballGo = Obj("Ball", templates, active: false);
        ballGo.tag = "Ball";
        var ballImage = ballGo.AddComponent<Image>();
        ballGo.AddComponent<Animator>();
        Body(ballGo, 40);
        Box(ballGo, 50, 50);
        var ball = ballGo.AddComponent<Ball>();
        ballGo.AddComponent<PhysicsAdjust>();
        Label("Number", ballGo.transform);
        // Three size levels, 1 to 3, scale the ball by 1, 1.3 and 1.6.
        ball.sizeLevels = new[]
        {
            new Ball.SizeLevel { Level = 1, Size = 1 },
            new Ball.SizeLevel { Level = 2, Size = 1.3f },
            new Ball.SizeLevel { Level = 3, Size = 1.6f },
        };
        ball.splitForceA = new Vector2(60, 250);
        ball.splitForceB = new Vector2(140, 350);
        ball.images = new[] { ballImage };
        ball.OnSplit = boomSplit;
        ball.OnDrop = boomDrop;
        ball.gift = gift;
        ball.dropForce = 150;
        // The color entries sit at offsets 0, 5 and 20, in ascending order.
        ball.hardWithColors = new[]
        {
            new Ball.HardWithColor { offset = 0, p = 1, color = Color.green },
            new Ball.HardWithColor { offset = 5, p = 2, color = Color.yellow },
            new Ball.HardWithColor { offset = 20, p = 4, color = Color.red },
        };

        // Creater and its spawn points
        var creater = Add<Creater>("Creater", canvas);
        // Two difficulty entries, at HardLevel 0 and 5, each with its own hit points, spawn
        // interval and create list.
        creater.hardInfos = new[]
        {
            new Creater.HardInfo { HardLevel = 0, HpA = new Vector3(2, 1), HpB = new Vector3(5, 2), FinishHpP = 2, FinishHpFixed = 6, SizeAllMaxInGame = new Vector3(3, 0.2f), CreateDelta = 1.5f, createStrs = new[] { 2, 1 } },
            new Creater.HardInfo { HardLevel = 5, HpA = new Vector3(5, 2), HpB = new Vector3(10, 3), FinishHpP = 3, FinishHpFixed = 20, SizeAllMaxInGame = new Vector3(4, 0.2f), CreateDelta = 1.2f, createStrs = new[] { 3, 2, 1 } },
        };
        // Spawn points: LA and LB on the left at x 60, RA and RB on the right at x 660, each pair
        // at y 950 and 1150.
        creater.LA = Obj("LA", canvas, 60, 950).transform;
        creater.LB = Obj("LB", canvas, 60, 1150).transform;
        creater.RA = Obj("RA", canvas, 660, 950).transform;
        creater.RB = Obj("RB", canvas, 660, 1150).transform;
        creater.ballInitForce = 100;
        // The prefab is the inactive Ball template from Templates.
        creater.ballPrefab = ball;

        // The bullet template comes before the cannon, so that its Start runs first.
        var bullet = Obj("Bullet", canvas, 360, 180);
        bullet.AddComponent<Image>();
        Body(bullet, 0);
        Box(bullet, 10, 30, true);
        // The bullet flies straight up at 900 and starts at (360, 180), the same point as the
        // cannon's FirePoint.
        bullet.AddComponent<Bullet>().speed = new Vector2(0, 900);
        // This cannon starts active, unlike the weapon cannons in SkinsWeapon.
        Cannon("Cannon", canvas, true);

        // Ground, walls, top edge and sky
        var ground = Obj("Ground", canvas, 360, 50);
        // Centred at x 360 and 720 wide, the ground spans x 0 to 720; centred at y 50 and 100
        // high, its top is at y 100.
        Box(ground, 720, 100);
        ground.AddComponent<LandShock>().CollisionEffect = smoke.gameObject;
        // Walls centred at x -50 and 770, 100 wide, have inner faces at x 0 and 720, flush with
        // the ground's ends; 1280 high around y 640, they span y 0 to 1280.
        foreach (var (name, x) in new[] { ("WallL", -50f), ("WallR", 770f) })
        {
            var wall = Obj(name, canvas, x, 640);
            Box(wall, 100, 1280);
            var limit = wall.AddComponent<SpeedLimit>();
            limit.limitMax = true;
            limit.maxSpeed = 2;
        }
        // The edge trigger spans y 1280 to 1380, just above the walls' tops.
        var edge = Obj("Edge", canvas, 360, 1330);
        edge.tag = "Edge";
        Box(edge, 720, 100, true);
        var sky = Add<SkyControl>("Sky", canvas);
        // The sky moves down at 40 with maxDis -400; its three tiles start at y 0, 500 and 1000.
        sky.moveSpeed = new Vector2(0, -40);
        sky.maxDis = -400;
        sky.targets = new Transform[3];
        for (int i = 0; i < 3; i++)
        {
            var tile = Add<Image>("SkyTile" + i, sky.transform, 360, i * 500);
            var randomColor = tile.gameObject.AddComponent<RandomColor>();
            randomColor.targets = new[] { tile };
            randomColor.colors = new[] { new Color(0.5f, 0.7f, 1), new Color(0.6f, 0.5f, 0.9f), new Color(0.4f, 0.8f, 0.8f) };
            sky.targets[i] = tile.transform;
        }

        Add<ShockManager>("ShockManager", canvas).gameObject.AddComponent<Animator>();
        Menus(canvas, creater);
    }

    static Boom BoomEffect(string name, Transform parent, int count)
    {
        var boom = Obj(name, parent, active: false).AddComponent<Boom>();
        // Two circle objects, both active under the inactive Boom.
        boom.Cicles = new[] { Obj("Circle0", boom.transform).transform, Obj("Circle1", boom.transform).transform };
        var bar = Obj("Bar", boom.transform, active: false);
        bar.AddComponent<Image>();
        // Bars and blocks are inactive templates, each moving over 0.5.
        bar.AddComponent<Mover>().During = 0.5f;
        boom.boomShrinkPrefab = bar.AddComponent<BoomShrink>();
        boom.BarLengthRange = new Vector2(20, 60);
        boom.BlockPrefab = Obj("Block", boom.transform, active: false);
        boom.BlockPrefab.AddComponent<Image>();
        boom.BlockPrefab.AddComponent<Mover>().During = 0.5f;
        boom.BlockPosRange = new Vector2(10, 40);
        boom.ShrinkBarCount = boom.BlockCount = count;
        return boom;
    }

    static void Menus(Transform canvas, Creater creater)
    {
        // GameMenu: HUD, result panel, help and rating panels, sound buttons
        var menu = Add<GameMenu>("GameMenu", canvas);
        menu.gameObject.AddComponent<Animator>();
        // Skin3 has no UnLockManager rule; it is the reward named here, and the Rate button below
        // calls Marking.
        menu.markReward = "Skin3";
        var hud = Obj("HUD", menu.transform).transform;
        menu.scoreCur = Label("Score", hud, "0");
        menu.LL = Label("LevelL", hud, "0");
        menu.LR = Label("LevelR", hud, "1");
        menu.Process = Add<Slider>("Progress", hud);

        var result = Add<GameResult>("Result", menu.transform);
        result.Up = Obj("ResultUp", result.transform).transform;
        result.score = Label("ResultScore", result.Up);
        result.scoreMax = Label("ResultBest", result.Up);
        result.Down = Obj("ResultDown", result.transform).transform;
        result.LL = Label("ResultLL", result.Down);
        result.LR = Label("ResultLR", result.Down);
        result.PercentFinish = Label("ResultPercent", result.Down);
        result.Process = Add<Slider>("ResultProgress", result.Down);
        // Next goes back to GameReady.
        Btn("Next", result.Down, menu.GameReady);
        menu.gameResult = result;

        menu.NewPlayerHelp = Obj("HelpPanel", menu.transform, active: false);
        Label("HelpText", menu.NewPlayerHelp.transform, "按住屏幕移动炮台并射击");
        // The listener runs NewPlayerHelpEnd before it hides the panel.
        Btn("HelpOk", menu.NewPlayerHelp.transform, () => { menu.NewPlayerHelpEnd(); menu.NewPlayerHelp.SetActive(false); });
        menu.NewPlayerMarking = Obj("RatePanel", menu.transform, active: false);
        Btn("Rate", menu.NewPlayerMarking.transform, () => { menu.Marking(); menu.NewPlayerMarking.SetActive(false); });
        Btn("RateClose", menu.NewPlayerMarking.transform, () => menu.NewPlayerMarking.SetActive(false));

        menu.voiceOn = Btn("SoundOn", menu.transform).gameObject;
        menu.voiceOff = Btn("SoundOff", menu.transform).gameObject;
        // Clicking SoundOn calls VoiceOff, hides SoundOn and shows SoundOff; SoundOff does the
        // reverse. Both buttons start active.
        Swap(menu.voiceOn, menu.voiceOff, menu.VoiceOff);
        Swap(menu.voiceOff, menu.voiceOn, menu.VoiceOn);

        // Ready panel: start, upgrades, pickers, unlock all
        var ready = Obj("Ready", menu.transform).transform;
        var start = Btn("Start", ready, menu.GameStart);
        start.gameObject.AddComponent<ButtonHelp>();
        // TapToStart goes through Start's ButtonHelp, not straight to GameStart.
        Btn("TapToStart", ready, () => start.GetComponent<ButtonHelp>().Click());
        Upgrades(ready);

        // The pickers sit on the canvas; their open buttons go in the Ready panel.
        var skinPicker = Picker("SkinPicker", canvas, SkinSelect.SkinType.Skin, "Skins", ready);
        var weaponPicker = Picker("WeaponPicker", canvas, SkinSelect.SkinType.SkinWeapon, "Weapons", ready);
        skinPicker.randomSkinOn = Btn("RandomOn", skinPicker.transform).gameObject;
        skinPicker.randomSkinOff = Btn("RandomOff", skinPicker.transform).gameObject;
        // RandomOn switches random skins off and shows RandomOff; RandomOff switches them on and
        // shows RandomOn.
        Swap(skinPicker.randomSkinOn, skinPicker.randomSkinOff, () => skinPicker.RandomSkinTrun(false));
        Swap(skinPicker.randomSkinOff, skinPicker.randomSkinOn, () => skinPicker.RandomSkinTrun(true));
        skinPicker.passWord = Label("Code", skinPicker.transform);
        // Redeem calls PassWordTry; the Code label above is the picker's passWord field.
        Btn("Redeem", skinPicker.transform, skinPicker.PassWordTry);
        var code = skinPicker.gameObject.AddComponent<CodeGiftLocal>();
        code.info = Obj("GiftMessage", canvas, active: false);
        Label("GiftMessageText", code.info.transform);
        code.speedMove = 100;
        // Each gift type pairs a head and a number range with the skins and weapons it names; the
        // two ranges do not overlap.
        code.giftTypes = new[]
        {
            new CodeGiftLocal.GiftType { head = "GIFTA", codeRangeA = 10000, codeRangeB = 19999, skins = new[] { "Skin2" }, skinsWeapon = new[] { "Laser" } },
            new CodeGiftLocal.GiftType { head = "GIFTB", codeRangeA = 20000, codeRangeB = 29999, skins = new[] { "Skin1", "Skin3" }, skinsWeapon = new[] { "Rocket" } },
        };

        var all = Btn("All", ready);
        // The All listener is a method of a component added to the All button's own object.
        all.onClick.AddListener(all.gameObject.AddComponent<XXX>().All);

        // Revive, money counter, offline popup, labels, unlock rules, helpers
        var relive = Add<ReliveArea>("ReliveArea", canvas);
        relive.imageProcess = Add<Image>("Countdown", relive.transform);
        Btn("Relive", relive.transform, relive.ToWaitAlive);
        Btn("GiveUp", relive.transform, relive.GiveUp);

        var money = Add<MoneyShow>("MoneyShow", canvas);
        money.gameObject.AddComponent<Animator>();
        Label("Money", money.transform);

        var offline = Add<OffLineGot>("OffLineGot", canvas);
        offline.money = Label("OffLineMoney", offline.transform);
        // Collect and CollectX get no listeners here.
        offline.C = Btn("Collect", offline.transform);
        offline.X2 = Btn("CollectX", offline.transform);
        Label("CollectXLabel", offline.X2.transform);

        Add<HighScore>("HighScore", canvas).gameObject.AddComponent<Text>();
        Add<Fps>("Fps", canvas).gameObject.AddComponent<Text>();

        var unlock = Add<UnLockManager>("UnLockManager", canvas);
        // Skin1 unlocks at level 3, Skin2 at 50 coins spent, Laser at level 5, Rocket at 100; e.g.
        // OnLevelChange(2, 3) unlocks only Skin1, and OnMoneyCost(60) only Skin2.
        unlock.rules = new[]
        {
            new UnLockManager.UnLockRule { skinType = SkinSelect.SkinType.Skin, name = "Skin1", level = 3 },
            new UnLockManager.UnLockRule { skinType = SkinSelect.SkinType.Skin, name = "Skin2", moneyCost = 50 },
            new UnLockManager.UnLockRule { skinType = SkinSelect.SkinType.SkinWeapon, name = "Laser", level = 5 },
            new UnLockManager.UnLockRule { skinType = SkinSelect.SkinType.SkinWeapon, name = "Rocket", moneyCost = 100 },
        };

        var logo = Add<Image>("Logo", canvas, 360, 1000);
        var colorHelp = logo.gameObject.AddComponent<UIHelpFunc>();
        // The rdrag command prints this logo's rotation, as it carries the SmoothMouseLook.
        logo.gameObject.AddComponent<SmoothMouseLook>();
        // The colors are passed as hex strings.
        Btn("LogoRed", canvas, () => colorHelp.SetImageColor("FF4040"));
        Btn("LogoWhite", canvas, () => colorHelp.SetImageColor("FFFFFF"));
    }

    /// <summary>The upgrade rows: value, next cost, "not enough" mark, buy and ad buttons.</summary>
    static void Upgrades(Transform ready)
    {
        var d = Obj("D_Menu", ready).AddComponent<D_Menu>();
        (Text value, Text cost, Animator enough, Image lack, GameObject row) Row(string name, UnityAction buy, UnityAction ad, bool shown, int index)
        {
            var row = Obj(name + "Row", d.transform, active: shown);
            var enough = row.AddComponent<Animator>();
            var value = Label(name, row.transform);
            var cost = Label(name + "Cost", row.transform);
            var lack = Add<Image>(name + "Lack", row.transform);
            Btn("Up" + name, row.transform, buy);
            // Row writes into d.AdsButtons, so it can be called only after the array is created.
            d.AdsButtons[index] = Btn("Ad" + name, row.transform, ad);
            return (value, cost, enough, lack, row);
        }
        // This must come before the first Row call.
        d.AdsButtons = new Button[4];
        // Only the FireSpeed row starts shown; the other three start hidden, and their row objects
        // are stored on the D_Menu.
        var r = Row("FireSpeed", d.DevelopFireSpeed, d.DevelopFireSpeed_ByAds, true, 0);
        (d.FireSpeed, d.MoneyNext_FireSpeed, d.MoneyEnough_FireSpeed, d.MoneyEnoughImg_FireSpeed) = (r.value, r.cost, r.enough, r.lack);
        r = Row("FireDamage", d.DevelopFireDamage, d.DevelopFireDamage_ByAds, false, 1);
        (d.FireDamage, d.MoneyNext_FireDamage, d.MoneyEnough_FireDamage, d.MoneyEnoughImg_FireDamage, d.Button_FireDamage) = r;
        r = Row("MoneyP", d.DevelopMoneyP, d.DevelopMoneyP_ByAds, false, 2);
        (d.MoneyP, d.MoneyNext_MoneyP, d.MoneyEnough_MoneyP, d.MoneyEnoughImg_MoneyP, d.Button_MoneyP) = r;
        r = Row("OffLineMoneyP", d.DevelopOffLineMoneyP, d.DevelopOffLineMoneyP_ByAds, false, 3);
        (d.OffLineMoneyP, d.MoneyNext_OffLineMoneyP, d.MoneyEnough_OffLineMoneyP, d.MoneyEnoughImg_OffLineMoneyP, d.Button_OfflineMoneyP) = r;
    }

    /// <summary>A skin picker (starts active so that its Awake registers it, then hides itself),
    /// its open button with the "new" badge, and its Sure and Close buttons.</summary>
    static SkinSelect Picker(string name, Transform canvas, SkinSelect.SkinType type, string openName, Transform ready)
    {
        var go = Obj(name, canvas);
        var scroll = go.AddComponent<ScrollRect>();
        scroll.horizontalScrollbar = Add<Scrollbar>(name + "Bar", go.transform);
        var picker = go.AddComponent<SkinSelect>();
        picker.skinType = type;
        var content = Obj(name + "Content", go.transform).transform;
        // The item template is a button, hidden, with a hidden "locked" label.
        picker.skinPrefab = Btn("Item", content).gameObject;
        picker.skinPrefab.SetActive(false);
        Label("Lock", picker.skinPrefab.transform, "locked").gameObject.SetActive(false);
        picker.countSkin = Label(name + "Count", go.transform);
        picker.unlockInfo = Label(name + "Info", go.transform);
        Btn(name + "Sure", go.transform, picker.Sure);
        Btn(name + "Close", go.transform, () => go.SetActive(false));
        // The open button in the Ready panel shows the picker; Close hides it again.
        var open = Btn(openName, ready, () => go.SetActive(true));
        // This hidden "new" badge under the open button is the badge UnLockManager's NewSkin calls
        // refer to.
        picker.NewSkinObj = Label(openName + "New", open.transform, "new").gameObject;
        picker.NewSkinObj.SetActive(false);
        return picker;
    }
}
