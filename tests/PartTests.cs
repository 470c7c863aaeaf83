/*
 * Checks single components and helpers one at a time: effects, physics rules, UI helpers, menu
 * commands, callback storage, directory copying and audio. Scene objects are mostly made with
 * Spawn, which instantiates a template under Creater and activates it. They are then advanced with
 * Engine.Frame or Engine.Run before positions, sizes or lifetimes are read. Process-wide state
 * that a test changes (SizeHelper.OneLength, Application.platform, a log listener) is put back
 * before the test ends.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Effect;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using VELMENEX.DevKit.APP;
using Xunit;

public class PartTests
{
    /// <summary>The turn around z, 0 to 360 degrees.</summary>
    static float ZAngle(Quaternion q)
    {
        // The x axis is rotated by q and its direction measured with Atan2, so only the turn about
        // z counts. Negative results are moved into 0 to 360; for example, a tilt of -10 degrees
        // reads as 350, as the cannon test checks.
        Vector3 r = q * Vector3.right;
        float a = Mathf.Atan2(r.y, r.x) * Mathf.Rad2Deg;
        return a < 0 ? a + 360 : a;
    }

    /// <summary>
    /// Collects components of type T under every scene root. GetComponentsInChildren with no
    /// argument skips inactive objects, so only live ones are counted.
    /// </summary>
    static T[] Active<T>() where T : Component => Engine.Roots.SelectMany(g => g.GetComponentsInChildren<T>()).ToArray();

    static Creater Creater => SingleMono<Creater>.Instance;

    /// <summary>
    /// The last trigger set on the ShockManager's Animator, which tells which screen shake ran most
    /// recently.
    /// </summary>
    static string Shock => SingleMono<ShockManager>.Instance.GetComponent<Animator>().lastTrigger;

    static T Spawn<T>(T template, float x, float y) where T : Component
    {
        // The template is cloned, parented under Creater, placed, and only then activated, so
        // copies of inactive prefab fields still run.
        var ins = UnityEngine.Object.Instantiate(template);
        ins.transform.SetParent(Creater.transform);
        ins.transform.position = new Vector3(x, y);
        ins.gameObject.SetActive(true);
        return ins;
    }

    [Fact]
    public void BoomShakesSpawnsShrinkingBarsAndBlocksThenGoes()
    {
        Play.Boot();
        // The ball prefab's OnSplit object is cast to Boom and spawned at the screen centre. Its
        // first frame must trigger the horizontal shake.
        var boom = Spawn((Boom)Creater.ballPrefab.OnSplit, 360, 640);
        Engine.Frame();
        Assert.Equal("ShockH", Shock);
        Engine.Frame();
        var bar = boom.GetComponentInChildren<BoomShrink>();
        var rect = bar.GetComponent<RectTransform>();
        // The bar's starting width must lie between 20 and 60. Its Mover travels from where the
        // bar starts to a point start + 60 away from the boom's centre.
        float start = rect.sizeDelta.x;
        var mover = bar.GetComponent<Mover>();
        Assert.InRange(start, 20, 60);
        Assert.Equal(mover.a, bar.transform.position);
        Assert.Equal(start + 30 + 30, (mover.b - boom.transform.position).magnitude, 2);
        // After 0.5 s there are six bars and six Block(Clone) movers within 10 to 40 of the
        // centre. The bar has reached its end, and its width is halfway from its start towards 7;
        // for example, 40 becomes 23.5.
        Engine.Run(0.5f);
        Assert.Equal(6, boom.GetComponentsInChildren<BoomShrink>().Length);
        var blocks = boom.GetComponentsInChildren<Mover>().Where(m => m.name == "Block(Clone)").ToArray();
        Assert.Equal(6, blocks.Length);
        Assert.All(blocks, b => Assert.InRange((b.transform.position - boom.transform.position).magnitude, 9.9f, 40.1f));
        Assert.Equal(mover.b, bar.transform.position);
        Assert.Equal((start + 7) / 2, rect.sizeDelta.x, 1);
        // 0.52 s later the width is 7. After another 0.6 s the bar is gone while the boom remains,
        // and the boom itself goes 0.5 s after that.
        Engine.Run(0.52f);
        Assert.Equal(7, rect.sizeDelta.x, 2);
        Engine.Run(0.6f);
        Assert.True(bar == null);
        Assert.False(boom == null);
        Engine.Run(0.5f);
        Assert.True(boom == null);
    }

    [Fact]
    public void BallLandingLosesATenthShakesAndSmokes()
    {
        Play.Boot();
        // OneLength is raised to 2 only for the frame in which the balls spawn and then set back
        // to 1, because the static value is seen by every later test. The spawned ball is expected
        // to end up with a gravityScale of 80.
        SizeHelper.OneLength = 2;
        var ball = Creater.CreateIns();
        var low = Creater.CreateIns();
        ball.transform.position = new Vector3(200, 300);
        low.transform.position = new Vector3(500, 300);
        ball.Number = 47;
        low.Number = 9;
        Engine.Frame();
        SizeHelper.OneLength = 1;
        Assert.Equal(80f, ball.GetComponent<Rigidbody2D>().gravityScale);
        // Frames are run, at most 100, until both landings have produced smoke.
        for (int i = 0; i < 100 && Active<Smoke>().Length < 2; i++)
        {
            Engine.Frame();
        }
        // Landing takes a tenth off the value, rounded down: 47 loses 4 (from 4.7) and ends at 43,
        // while 9 loses 0 and stays at 9.
        Assert.Equal(43UL, ball.Number);
        Assert.Equal(9UL, low.Number);
        Assert.Equal("ShockV", Shock);
        // Sorted by x, the first smoke belongs to the ball at x 200. It sits low at y 75 to 100.5,
        // holds five Movers, and all smoke is gone within 0.64 s.
        var smoke = Active<Smoke>().OrderBy(s => s.transform.position.x).ToArray();
        Assert.Equal(2, smoke.Length);
        Assert.Equal(200, smoke[0].transform.position.x, 1);
        Assert.InRange(smoke[0].transform.position.y, 75, 100.5f);
        Assert.Equal(5, smoke[0].GetComponentsInChildren<Mover>().Length);
        Engine.Run(0.64f);
        Assert.Empty(Active<Smoke>());
    }

    [Fact]
    public void WallsCapOnlyBallsAboveTwoScreenHeights()
    {
        Play.Boot();
        // Two balls are placed near opposite walls. The one sent left at 3000 must come off the
        // wall at speed 2 heading right, while the one at 1000 just bounces back to -1000.
        var fast = Spawn(Creater.ballPrefab, 60, 640);
        var slow = Spawn(Creater.ballPrefab, 660, 640);
        Engine.Frame();
        fast.GetComponent<Rigidbody2D>().velocity = new Vector2(-3000, 0);
        slow.GetComponent<Rigidbody2D>().velocity = new Vector2(1000, 0);
        Engine.Frame();
        var v = fast.GetComponent<Rigidbody2D>().velocity;
        Assert.Equal(2, v.magnitude, 3);
        Assert.True(v.normalized.x > 0.99f);
        Engine.Frame();
        Assert.Equal(-1000, slow.GetComponent<Rigidbody2D>().velocity.x, 1);
    }

    [Fact]
    public void SkyScrollsWrapsLowTilesAndIsColoured()
    {
        Play.Boot();
        var sky = Play.Find<SkyControl>();
        var tiles = sky.targets;
        var colours = tiles[0].GetComponent<RandomColor>().colors;
        // Every sky tile starts with a colour taken from the first tile's RandomColor list.
        Assert.All(tiles, t => Assert.Contains(t.GetComponent<Image>().color, colours));
        float y1 = tiles[1].position.y;
        Engine.Run(1);
        // Tiles fall 40 units per second. A tile pushed down to y -500 is moved back to the top
        // within 2 s, 500 above tiles[2].
        Assert.Equal(y1 - 40, tiles[1].position.y, 1);
        tiles[0].position = new Vector3(360, -500);
        Engine.Run(2);
        Assert.Equal(tiles.Max(t => t.position.y), tiles[0].position.y);
        Assert.Equal(tiles[2].position.y + 500, tiles[0].position.y, 1);

        var image = tiles[1].GetComponent<Image>();
        image.color = new Color(0, 0, 0, 0.5f);
        // A clone of a tile whose colour has alpha 0.5 keeps that alpha, but its red, green and
        // blue again come from the palette.
        var clone = UnityEngine.Object.Instantiate(image.gameObject).GetComponent<Image>();
        Assert.Equal(0.5f, clone.color.a);
        Assert.Contains(new Color(clone.color.r, clone.color.g, clone.color.b), colours);
    }

    [Fact]
    public void TapToStartPlaysAndTheCannonTiltsAndRolls()
    {
        Play.Boot();
        // TapToStart starts play at once. The press then moves the cannon to x 360, and in the
        // next frame to 400.
        Play.Do("click TapToStart");
        Assert.Equal(GameManager.GameState.Playing, SingleMono<GameManager>.Instance.gameState);
        var player = SingleMono<Player>.Instance;
        var fighter = player.GetComponentInChildren<FighterControl>().transform;
        Play.Do("press 360 150");
        Engine.Frame();
        Play.Do("press 400 150");
        Engine.Frame();
        // A 40-unit move to the right tilts the fighter 10 degrees and turns each wheel 0.8
        // degrees, which is 0.02 per unit. With no movement in the next frame, the tilt returns to
        // 0.
        Assert.Equal(400, player.transform.position.x, 1);
        Assert.Equal(10, ZAngle(fighter.rotation), 1);
        Assert.Equal(0.8f, ZAngle(player.WheelL.transform.rotation), 2);
        Assert.Equal(0.8f, ZAngle(player.WheelR.transform.rotation), 2);
        Engine.Frame();
        Assert.Equal(0, ZAngle(fighter.rotation), 1);
        // A 100-unit move to the left tilts the fighter to 350 (-10) and turns the wheel by -2
        // degrees, from 0.8 to -1.2, read as 358.8.
        Play.Do("press 300 150");
        Engine.Frame();
        Assert.Equal(350, ZAngle(fighter.rotation), 1);
        Assert.Equal(358.8f, ZAngle(player.WheelL.transform.rotation), 2);
    }

    [Fact]
    public void LogoTakesColoursAndGlidesAfterADrag()
    {
        Play.Boot();
        var logo = Play.Find<Image>("Logo");
        // LogoRed sets the colour to 255, 64, 64. An unknown colour name passed to SetImageColor
        // leaves the colour unchanged.
        Play.Do("click LogoRed");
        Assert.Equal(new Color(1, 64 / 255f, 64 / 255f), logo.color);
        logo.GetComponent<UIHelpFunc>().SetImageColor("nocolour");
        Assert.Equal(new Color(1, 64 / 255f, 64 / 255f), logo.color);

        // A drag of 10 to the right turns the logo 9 degrees about y, and each later frame adds
        // 0.9 of the previous step. That gives 9 + 8.1 = 17.1 after one frame and a total of 9 /
        // (1 - 0.9) = 90 in the end, checked on the quaternion's y.
        Assert.Contains("Logo turned to", Play.Do("rdrag 10 0"));
        Assert.Equal(Quaternion.AngleAxis(9, Vector3.up).y, logo.transform.rotation.y, 4);
        Engine.Frame();
        Assert.Equal(Quaternion.AngleAxis(17.1f, Vector3.up).y, logo.transform.rotation.y, 4);
        Engine.Run(3);
        Assert.Equal(Quaternion.AngleAxis(90, Vector3.up).y, logo.transform.rotation.y, 3);
    }

    [Fact]
    public void MoneyNumberGoesAfterItsDelay()
    {
        Play.Boot();
        // A MoneyNumber scaled to 3 is back to scale 1 by 0.9 s and is gone by 1.1 s.
        var number = Spawn(Creater.ballPrefab.gift.MoneyNumber.transform, 360, 640);
        number.localScale = new Vector3(3, 3, 3);
        Engine.Run(0.9f);
        Assert.Equal(Vector3.one, number.localScale);
        Assert.False(number == null);
        Engine.Run(0.2f);
        Assert.True(number == null);
    }

    [Fact]
    public void InfoLogsTheBuildOnceAndGoes()
    {
        var logs = new List<string>();
        // The listener is attached only while booting and removed in finally, so a failed boot
        // leaves no handler behind. Exactly one message must hold BuildVersion with each build
        // field ending in a newline, and no Info root may remain.
        Application.LogCallback log = (text, stack, type) => logs.Add(text);
        Application.logMessageReceived += log;
        try
        {
            Play.Boot();
        }
        finally
        {
            Application.logMessageReceived -= log;
        }
        var info = Assert.Single(logs, l => l.Contains("BuildVersion"));
        Assert.Contains("Build = 1\n", info);
        Assert.Contains("ProductName = Ball Shooter\n", info);
        Assert.Contains("PackageName = com.example.ballshooter\n", info);
        Assert.Contains("VersionName = 1.0\n", info);
        Assert.DoesNotContain(Engine.Roots, g => g.name == "Info");
    }

    [Fact]
    public void GameManagerMenusResetBackdateAndSwitchSkins()
    {
        Play.Boot();
        // The save is written first so ResetDevelopData has a key to remove. SetDaTime then writes
        // a save whose LastGameDataTime is 20 days back, to within one day.
        SingleMono<GameManager>.Instance.SaveData();
        Play.Do("menu GameManager ResetDevelopData");
        Assert.False(PlayerPrefs.HasKey("developData"));
        Play.Do("menu GameManager SetDaTime");
        var saved = Newtonsoft.Json.Linq.JObject.Parse(PlayerPrefs.GetString("developData"));
        Assert.Equal(20, (DateTime.Now - DateTime.Parse((string)saved["LastGameDataTime"])).TotalDays, 1);

        var creater = Creater;
        // TTScene0 while already on Skin0 keeps the same Creater. TTScene1 loads Skin1, saves
        // curSkin and destroys the old Creater.
        Play.Do("menu GameManager TTScene0", "wait 0.5");
        Assert.Equal("Skin0", SceneManager.GetActiveScene().name);
        Assert.Same(creater, Creater);
        Play.Do("menu GameManager TTScene1", "wait 0.5");
        Assert.Equal("Skin1", SceneManager.GetActiveScene().name);
        Assert.Equal("Skin1", Play.Data.curSkin);
        Assert.True(creater == null);
    }

    [Fact]
    public void CreaterMenusSetTheLevelAndSpawnABall()
    {
        Play.Boot();
        // SetHardLevel copies HardLevel 6 into the saved GameLevel. Create then spawns one ball
        // valued 17 to 27, high up at y 940 to 1150, moving sideways at 100 towards the centre x
        // of 360.
        Creater.HardLevel = 6;
        Play.Do("menu Creater SetHardLevel");
        Assert.Equal(6, Play.Data.GameLevel);
        Assert.Empty(Creater.balls);
        Play.Do("menu Creater Create");
        Engine.Frame();
        var ball = Assert.Single(Creater.balls);
        Assert.InRange(ball.Number, 17UL, 27UL);
        var v = ball.GetComponent<Rigidbody2D>().velocity;
        Assert.Equal(100, Math.Abs(v.x), 1);
        Assert.Equal(ball.transform.position.x < 360, v.x > 0);
        Assert.InRange(ball.transform.position.y, 940, 1150);
    }

    [Fact]
    public void CallbacksAreKeptCombinedAndRunWithTheirArguments()
    {
        var info = new CallbackInfo();
        // Set stores an info and returns its key. Get on a key that was never stored still returns
        // a non-null info.
        string key = CallbackManager.Set(info);
        Assert.Same(info, CallbackManager.Get(key));
        Assert.NotNull(CallbackManager.Get("id-none"));

        var calls = new List<string>();
        // Actions added under one key run together in the order they were added. Each Run calls
        // only the actions added with the same number and types of arguments; for example,
        // Run("k", 1, "s") reaches only the int, string subscriber.
        info.Add("k", () => calls.Add("a"));
        info.Add("k", () => calls.Add("b"));
        info.Run("k");
        Assert.Equal(new[] { "a", "b" }, calls);

        info.Add<int, string>("k", (x, y) => calls.Add(x + y));
        info.Add<int, string, bool>("k", (x, y, z) => calls.Add(x + y + z));
        info.Add<int, int, int, int>("k", (w, x, y, z) => calls.Add("" + (w + x + y + z)));
        info.Run("k", 1, "s");
        info.Run("k", 2, "t", true);
        info.Run("k", 1, 2, 3, 4);
        Assert.Equal(new[] { "a", "b", "1s", "2tTrue", "10" }, calls);

        Action empty = () => { };
        info.Set("", empty);
        Assert.Same(empty, info.Get(null));
        info.Set<int, string>("", (x, y) => { });
        Assert.NotNull(info.Get<int, string>(null));
    }

    [Fact]
    public void DirectoryCopyTakesFilesAndSubfolders()
    {
        // Each copy goes into a fresh folder under the temp path, and finally deletes it even if
        // an assert fails. Both DirectoryEX.Copy and the CopyTo extension must copy nested
        // folders.
        string root = Path.Combine(Path.GetTempPath(), "direx-" + Guid.NewGuid());
        string source = Path.Combine(root, "src");
        Directory.CreateDirectory(Path.Combine(source, "sub", "deep"));
        File.WriteAllText(Path.Combine(source, "a.txt"), "A");
        File.WriteAllText(Path.Combine(source, "sub", "deep", "b.txt"), "B");
        try
        {
            DirectoryEX.Copy(source, Path.Combine(root, "one"));
            Assert.Equal("A", File.ReadAllText(Path.Combine(root, "one", "a.txt")));
            Assert.Equal("B", File.ReadAllText(Path.Combine(root, "one", "sub", "deep", "b.txt")));

            string two = Path.Combine(root, "two");
            new DirectoryInfo(source).CopyTo(two);
            Assert.Equal("A", File.ReadAllText(Path.Combine(two, "a.txt")));
            Assert.Equal("B", File.ReadAllText(Path.Combine(two, "sub", "deep", "b.txt")));
        }
        finally
        {
            Directory.Delete(root, true);
        }
    }

    [Fact]
    public void AppUrlFollowsThePlatform()
    {
        Play.Boot();
        // The store link depends on the platform: LinuxPlayer, iPhone and Android each give a
        // different URL, and the iPhone one is built from appid. The platform is restored to
        // LinuxPlayer in finally because it is process-wide.
        Manager.Instance.appid = "123";
        Assert.Equal("https://www.baidu.com/", Manager.AppUrl);
        try
        {
            Application.platform = RuntimePlatform.IPhonePlayer;
            Assert.Equal("https://itunes.apple.com/app/id123", Manager.AppUrl);
            Application.platform = RuntimePlatform.Android;
            Assert.Equal("https://play.google.com/store/apps/details?id=com.example.ballshooter", Manager.AppUrl);
        }
        finally
        {
            Application.platform = RuntimePlatform.LinuxPlayer;
        }
    }

    [Fact]
    public void AudioManagerMutesByVolumeAndSaves()
    {
        Play.Boot();
        var audio = SingleMono<AudioManager>.Instance;
        // VoiceOff and VoiceOn mute by setting the AudioSource volume to 0 or 1, and each saves
        // voiceMute to developData.
        audio.VoiceOff();
        Assert.Equal(0, audio.GetComponent<AudioSource>().volume);
        Assert.Contains("\"voiceMute\":true", PlayerPrefs.GetString("developData"));
        audio.VoiceOn();
        Assert.Equal(1, audio.GetComponent<AudioSource>().volume);
        Assert.Contains("\"voiceMute\":false", PlayerPrefs.GetString("developData"));
    }
}
