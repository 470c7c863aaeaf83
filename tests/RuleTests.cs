/*
 * Checks the game's numeric rules and edge cases: upgrade cost growth, ulong money, firing
 * patterns, splitting and colour bands, spawn weights, level targets, number formatting, offline
 * pay, save merging, singleton handling, state changes, callback expiry and errors, gift-code
 * ranges and copy overwriting. Most tests set data fields directly, act through Play or a direct
 * call, and compare exact values, often worked out in the comments beside them. BootAway writes a
 * save with JsonUtility, quits and boots on it, which reaches the rules applied when the game
 * starts.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using Effect;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class RuleTests
{
    // As the start's Main does: numbers print with a dot.
    public RuleTests() => CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;

    static GameManager Gm => SingleMono<GameManager>.Instance;

    /// <summary>
    /// Passing true includes inactive children, unlike PartTests' Active, so disabled bullets and
    /// balls are counted too.
    /// </summary>
    static T[] Under<T>(Component root) where T : Component => root.GetComponentsInChildren<T>(true);

    /// <summary>Boots, sets the rates, backdates the save and restarts on it.</summary>
    static void BootAway(double minutes, int moneyP, int offLineP)
    {
        Play.Boot();
        Play.Data.MoneyP = moneyP;
        Play.Data.OffLineMoneyP = offLineP;
        // The last-play time is moved back by the given minutes and written straight to
        // developData before the restart, so the next boot computes pay from that gap and the two
        // rates.
        Play.Data.LastGameDataTime = DateTime.Now.AddMinutes(-minutes).ToString();
        PlayerPrefs.SetString("developData", JsonUtility.ToJson(Play.Data));
        Engine.Quit();
        Play.Boot(keepSave: true);
    }

    static void AssertMix(Color a, Color b, float x, Color shown)
    {
        // Each colour channel must equal a + (b - a) × x to 3 places, which is the linear mix at
        // fraction x; alpha is not compared.
        Assert.Equal(a.r + (b.r - a.r) * x, shown.r, 3);
        Assert.Equal(a.g + (b.g - a.g) * x, shown.g, 3);
        Assert.Equal(a.b + (b.b - a.b) * x, shown.b, 3);
    }

    [Fact]
    public void UpgradeCostCompoundsAndOnlyAPaidUpgradeIsReported()
    {
        Play.Boot();
        var d = Play.Data;
        // With 0 money, the first click buys nothing, reports no SDK event and leaves the level at
        // 1 and FireSpeed at 2.
        string log = Play.Printed(() => Play.Do("click UpFireSpeed"));
        Assert.Equal((1, 2, 0, 0UL), (d.Level_FireSpeed, d.FireSpeed, d.CostMoney_FireSpeed, d.Money));
        Assert.DoesNotContain("[SDK] event 主界面强化射速", log);

        // With 1 coin the purchase goes through: level 2, FireSpeed 3, the 1 paid recorded in
        // CostMoney_FireSpeed, and the event reported.
        d.Money = 1;
        log = Play.Printed(() => Play.Do("click UpFireSpeed"));
        Assert.Contains("[SDK] event 主界面强化射速", log);
        Assert.Equal((2, 3, 1, 0UL), (d.Level_FireSpeed, d.FireSpeed, d.CostMoney_FireSpeed, d.Money));
        Assert.Equal("3/s", Play.Text("FireSpeed"));
        Assert.Equal("2", Play.Text("FireSpeedCost")); // (int)(1 + 8^0.035)

        // Level 30 after paying 100: 100 + 8^(0.035*29) = 108.25, truncated to 108.
        d.Level_FireSpeed = 30;
        d.CostMoney_FireSpeed = 100;
        // 107 is one short of the 108 cost, so nothing changes and nothing is reported. 108 then
        // buys level 31.
        d.Money = 107;
        log = Play.Printed(() => Play.Do("click UpFireSpeed"));
        Assert.Equal((30, 3, 100, 107UL), (d.Level_FireSpeed, d.FireSpeed, d.CostMoney_FireSpeed, d.Money));
        Assert.DoesNotContain("主界面强化射速", log);
        d.Money = 108;
        Play.Do("click UpFireSpeed");
        Assert.Equal((31, 4, 108, 0UL), (d.Level_FireSpeed, d.FireSpeed, d.CostMoney_FireSpeed, d.Money));
        Assert.Equal("116", Play.Text("FireSpeedCost")); // (int)(108 + 8^1.05)
    }

    [Fact]
    public void MoneyBeyondIntRangeStillBuysAnUpgrade()
    {
        Play.Boot();
        // 3,000,000,000 is above int.MaxValue (2,147,483,647), so the upgrade only goes through if
        // the money check keeps the full unsigned value. Exactly one coin is spent.
        Play.Data.Money = 3_000_000_000UL; // as an int this is negative
        Play.Do("click UpFireSpeed");
        Assert.Equal(2, Play.Data.Level_FireSpeed);
        Assert.Equal(2_999_999_999UL, Play.Data.Money);
    }

    [Fact]
    public void DevelopmentModeAdUpgradeIsGrantedOnceWithoutAnAd()
    {
        Play.Boot();
        // In development mode, AdFireSpeed raises FireSpeed from 2 to 3 within 0.5 s without
        // playing an interstitial and without spending money.
        Gm.DevelopmentMode = true;
        string log = Play.Printed(() =>
        {
            Play.Do("click AdFireSpeed");
            Engine.Run(0.5f);
        });
        Assert.Equal(3, Play.Data.FireSpeed);
        Assert.Equal("3/s", Play.Text("FireSpeed"));
        Assert.Equal(0UL, Play.Data.Money);
        Assert.DoesNotContain("[SDK] interstitial ad plays", log);
    }

    [Fact]
    public void FastFireHoldsMiniDeltaAndAddsBulletsPerVolleyInASpread()
    {
        Play.Boot();
        var player = SingleMono<Player>.Instance;
        var creater = SingleMono<Creater>.Instance;
        // At 50 frames per second, a 0.2 s volley spacing is 10 frames. With 2.4 bullets per
        // volley, each volley must carry 2 or 3 bullets, and the share of threes should be near
        // 0.4.
        Play.Data.FireSpeed = 12; // 5 volleys/s, 12/5 = 2.4 bullets each
        Play.Do("click Start", "press 360 150");
        var seen = new HashSet<Bullet>();
        var volleys = new List<(int frame, float[] xs)>();
        for (int f = 0; f < 300; f++)
        {
            Engine.Frame();
            // seen.Add returns true only for a bullet not met before, so each frame yields just
            // the new ones, and a frame with any new bullets counts as a volley.
            var fresh = Under<Bullet>(creater).Where(b => b.name == "Bullet(Clone)" && seen.Add(b)).ToArray();
            if (fresh.Length > 0)
            {
                volleys.Add((f, fresh.Select(b => b.transform.position.x).OrderBy(x => x).ToArray()));
            }
        }
        Assert.True(volleys.Count >= 20);
        for (int i = 1; i < volleys.Count; i++)
        {
            Assert.Equal(10, volleys[i].frame - volleys[i - 1].frame); // 0.2 s
        }
        foreach (var v in volleys)
        {
            // Bullets in a volley sit 20 apart, centred on the cannon at x 360: 350 and 370 for
            // two, or 340, 360 and 380 for three.
            Assert.True(v.xs.SequenceEqual(new[] { 350f, 370f }) || v.xs.SequenceEqual(new[] { 340f, 360f, 380f }), string.Join(",", v.xs));
        }
        float threes = volleys.Count(v => v.xs.Length == 3) / (float)volleys.Count;
        Assert.InRange(threes, 0.2f, 0.6f);

        Play.Do("release");
        // After release, the private CreateBullet is called through reflection with counts of 1, 4
        // and 5 to check the same spread: 4 gives 330 to 390 and 5 gives 320 to 400.
        var create = typeof(Player).GetMethod("CreateBullet", BindingFlags.Instance | BindingFlags.NonPublic);
        foreach (var (count, xs) in new[] { (1, new[] { 360f }), (4, new[] { 330f, 350f, 370f, 390f }), (5, new[] { 320f, 340f, 360f, 380f, 400f }) })
        {
            create.Invoke(player, new object[] { count });
            var fresh = Under<Bullet>(creater).Where(b => b.name == "Bullet(Clone)" && seen.Add(b));
            Assert.Equal(xs, fresh.Select(b => b.transform.position.x).OrderBy(x => x).ToArray());
        }
    }

    [Fact]
    public void BallSplitHalvesTheValueAndColourFollowsTheBands()
    {
        Play.Boot();
        var creater = SingleMono<Creater>.Instance;
        // Splitting gives two children one level lower, each holding half the value rounded down
        // (51 gives 25), but never less than 1 (1 gives 1).
        foreach (var (source, half, level) in new[] { (51UL, 25UL, 3), (1UL, 1UL, 2) })
        {
            var ball = creater.CreateIns();
            ball.Level = level;
            ball.Number = ball.SourceNumber = source;
            var before = Under<Ball>(creater).ToHashSet();
            ball.Split();
            var kids = Under<Ball>(creater).Where(b => !before.Contains(b)).ToArray();
            Assert.Equal(2, kids.Length);
            foreach (var kid in kids)
            {
                Assert.Equal((half, half, level - 1), (kid.SourceNumber, kid.Number, kid.Level));
            }
        }

        var player = SingleMono<Player>.Instance;
        // Damage 2 and speed 3 make the band unit 6, so each band starts at p × 6 + offset.
        player.FireDamage = 2;
        player.FireSpeed = 3;
        var bands = creater.ballPrefab.hardWithColors;
        float[] at = bands.Select(h => h.p * 6 + h.offset).ToArray();
        var probe = creater.CreateIns();
        Color Shown(float n)
        {
            probe.Number = (ulong)n;
            return probe.GetComponent<Image>().color;
        }
        var c = bands.Select(h => h.color).ToArray();
        // At the first band's start the ball is white. One above it, the colour is 1/(at[1] -
        // at[0]) of the way from band 0 to band 1; at at[1] it is fully band 1's colour. Ten past
        // at[1] it is 10/(at[2] - at[1]) of the way towards band 2, and past the last band it
        // stays band 2's colour.
        AssertMix(Color.white, Color.white, 0, Shown(at[0]));
        AssertMix(c[0], c[1], 1 / (at[1] - at[0]), Shown(at[0] + 1));
        AssertMix(c[0], c[1], 1, Shown(at[1]));
        AssertMix(c[1], c[2], 10 / (at[2] - at[1]), Shown(at[1] + 10));
        AssertMix(c[2], c[2], 0, Shown(at[2] + 1));
    }

    [Fact]
    public void CreaterPicksLevelsByWeightAndSetsTheLevelTarget()
    {
        Play.Boot();
        var creater = SingleMono<Creater>.Instance;
        creater.HardLevel = 0;
        // A fixed seed keeps the weighted draws the same from run to run.
        UnityEngine.Random.InitState(5);
        int[] Levels(int[] weights, int n)
        {
            // Null weights keep the scene's createStrs. The returned levels come only from balls
            // made by these Create calls.
            creater.hardInfos[0].createStrs = weights ?? creater.hardInfos[0].createStrs;
            var before = Under<Ball>(creater).ToHashSet();
            for (int i = 0; i < n; i++)
            {
                creater.Create();
            }
            return Under<Ball>(creater).Where(b => !before.Contains(b)).Select(b => b.Level).ToArray();
        }
        // The ratio of level-1 to level-2 balls: weights {2, 1} should give about 2 and {1, 3}
        // about 1/3, while {0, 0} is expected to give level 1 every time.
        float Ratio(int[] levels) => levels.Count(l => l == 1) / (float)levels.Count(l => l == 2);
        var scene = Levels(null, 600); // the scene's {2, 1}
        Assert.Equal(600, scene.Count(l => l == 1 || l == 2));
        Assert.InRange(Ratio(scene), 1.6f, 2.5f);
        Assert.InRange(Ratio(Levels(new[] { 1, 3 }, 400)), 0.25f, 0.45f);
        Assert.All(Levels(new[] { 0, 0 }, 20), l => Assert.Equal(1, l));

        Play.Data.FireDamage = 2;
        Play.Data.FireSpeed = 3;
        // level 0..4 use entry 0 (FinishHpP 2, fixed 6); from 5 entry 1 (FinishHpP 3, fixed 20)
        foreach (var (level, target) in new[] { (0, 6f), (4, 54f), (5, 110f), (7, 146f) })
        {
            // The targets fit fixed + level × FinishHpP × damage × speed. For example, 6 + 4 × 2 ×
            // 6 = 54 and 20 + 7 × 3 × 6 = 146.
            creater.HardLevel = level;
            Assert.Equal(target, creater.LevelProcess.y);
        }
    }

    [Fact]
    public void NumberBigToStringSwitchesUnitAtEachBoundary()
    {
        var cases = new (ulong n, string s)[]
        {
            (999, "999"), (1000, "1.00K"), (999_999, "1000.00K"), (1_000_000, "1.00M"),
            (1_000_000_000, "1.00G"), (1_000_000_000_000, "1.00T"), (1_000_000_000_000_000, "1.00P"),
            (1_000_000_000_000_000_000, "1.00E"), (ulong.MaxValue, "18.45E"),
        };
        // The unit is chosen from the value itself, not its rounded display, so 999,999 stays in K
        // as 1000.00K. ulong.MaxValue, about 18.446 × 10^18, shows as 18.45E.
        foreach (var (n, s) in cases)
        {
            Assert.Equal(s, MoneyShow.NumberBigToString(n));
        }
        Assert.Equal("999", MoneyShow.NumberBigToString(999));
        Assert.Equal("1.50K", MoneyShow.NumberBigToString(1500));
        Assert.Equal("2.15G", MoneyShow.NumberBigToString(int.MaxValue));
    }

    [Fact]
    public void OfflinePayIsCappedAt360Minutes()
    {
        BootAway(500, 150, 50); // 360 * 1.5 * 0.5
        var offline = SingleMono<OffLineGot>.Instance;
        Assert.True(offline.gameObject.activeSelf);
        // add holds the offline pay truncated to a whole number, so 22.5 becomes 22.
        Assert.Equal(270u, offline.add);
        Assert.Equal("270", Play.Text("OffLineMoney"));

        BootAway(30, 150, 50); // 30 * 1.5 * 0.5 = 22.5
        Assert.Equal(22u, SingleMono<OffLineGot>.Instance.add);
    }

    [Fact]
    public void SavedFlagsMergeOntoTheDefaultsByName()
    {
        Play.Boot();
        var d = Play.Data;
        var weapons = SingleMono<SkinsWeapon>.Instance.skinsWeaponStrs;
        GameManager.SkinStr Skin(string name, bool on) => new GameManager.SkinStr(d.skinStrs[0]) { sceneName = name, Enable = on, info = "saved" };
        SkinsWeaponStr Weapon(string name, bool on) => new SkinsWeaponStr(weapons[0]) { sceneName = name, Enable = on, info = "saved" };
        // The saved lists differ from the defaults: Skin9 and Gun are unknown names, and Laser is
        // missing from the weapons. After the reboot the defaults' order and info are kept, flags
        // come from saved entries of the same name, unknown entries are dropped, and missing ones
        // keep their default flag.
        d.skinStrs = new[] { Skin("Skin2", true), Skin("Skin9", true) };
        d.skinsWeaponStrs = new[] { Weapon("Cannon", false), Weapon("Rocket", true), Weapon("Gun", true) };
        PlayerPrefs.SetString("developData", JsonUtility.ToJson(d));
        Engine.Quit();
        Play.Boot(keepSave: true);

        var skins = Play.Data.skinStrs;
        Assert.Equal(new[] { "Skin0", "Skin1", "Skin2", "Skin3" }, skins.Select(s => s.sceneName));
        Assert.Equal(new[] { true, false, true, false }, skins.Select(s => s.Enable));
        Assert.Equal("累计花费50金币解锁", skins[2].info);
        weapons = SingleMono<SkinsWeapon>.Instance.skinsWeaponStrs;
        Assert.Equal(new[] { "Cannon", "Laser", "Rocket" }, weapons.Select(w => w.sceneName));
        Assert.Equal(new[] { false, false, true }, weapons.Select(w => w.Enable));
        Assert.All(weapons, w => Assert.NotNull(w.skinObj));
    }

    [Fact]
    public void SecondSingleMonoIsDisabledAndDestroyed()
    {
        Play.Boot();
        var first = SingleMono<ShockManager>.Instance;
        var go = new GameObject("SecondShock");
        // A second ShockManager is disabled at once while the first stays the instance, and its
        // GameObject is destroyed by the next frame.
        var second = go.AddComponent<ShockManager>();
        Assert.Same(first, SingleMono<ShockManager>.Instance);
        Assert.False(second.enabled);
        Assert.False(go == null);
        Engine.Frame();
        Assert.True(go == null);
        Assert.Same(first, SingleMono<ShockManager>.Instance);
        Assert.True(first.enabled);
    }

    [Fact]
    public void ResultIsTakenOnlyFromPlaying()
    {
        Play.Boot();
        var menu = Play.Find<GameMenu>().GetComponent<Animator>();
        int plays = Play.Data.gamePlayCount;
        // From Ready, a request for Result is ignored: the state does not change, no menu trigger
        // fires and no play is counted. From Playing, the request goes through and counts one
        // play.
        Gm.ChangeState(GameManager.GameState.Result);
        Assert.Equal(GameManager.GameState.Ready, Gm.gameState);
        Assert.NotEqual("ToResult", menu.lastTrigger);
        Assert.Equal(plays, Play.Data.gamePlayCount);

        Play.Do("click Start");
        Gm.ChangeState(GameManager.GameState.Result);
        Assert.Equal(GameManager.GameState.Result, Gm.gameState);
        Assert.Equal("ToResult", menu.lastTrigger);
        Assert.Equal(plays + 1, Play.Data.gamePlayCount);
    }

    [Fact]
    public void CallbackEntryExpiresAfter300UnscaledSeconds()
    {
        Engine.Reset();
        Time.timeScale = 0; // paused: entries still age
        var a = new CallbackInfo();
        a.Add("k", () => { });
        string keyA = CallbackManager.Set(a);
        // After 200 s and then 100.2 s, entry a is 300.2 s old, past the limit, while b is only
        // 100.2 s old.
        Engine.Run(200);
        var b = new CallbackInfo();
        string keyB = CallbackManager.Set(b);
        Assert.Same(a, CallbackManager.Get(keyA));
        Engine.Run(100.2f);
        Assert.Same(a, CallbackManager.Get(keyA)); // swept only by Set
        // Set(null) here serves only to trigger the sweep. Afterwards keyA gives a new empty info
        // with no k entry, while keyB still maps to b.
        CallbackManager.Set(null);
        var gone = CallbackManager.Get(keyA);
        Assert.NotSame(a, gone);
        Assert.Null(gone.Get("k"));
        Assert.Same(b, CallbackManager.Get(keyB));
        // timeScale is process-wide, so it is put back for the tests that follow.
        Time.timeScale = 1;
    }

    [Fact]
    public void FailingSubscriberDoesNotStopTheOthers()
    {
        var info = new CallbackInfo();
        var calls = new List<string>();
        // A throwing subscriber is logged with its exception type and message, and the others
        // still run, for both the plain and the int overloads.
        info.Add("k", () => calls.Add("a"));
        info.Add("k", () => throw new InvalidOperationException("boom0"));
        info.Add("k", () => calls.Add("c"));
        info.Add<int>("k", v => calls.Add("a" + v));
        info.Add<int>("k", v => throw new InvalidOperationException("boom1"));
        info.Add<int>("k", v => calls.Add("c" + v));
        string log = Play.Printed(() =>
        {
            info.Run("k");
            info.Run("k", 5);
        });
        Assert.Equal(new[] { "a", "c", "a5", "c5" }, calls);
        Assert.Contains("Exception: InvalidOperationException: boom0", log);
        Assert.Contains("Exception: InvalidOperationException: boom1", log);
    }

    [Fact]
    public void GiftCodeNeedsLengthHeadAndRangeInclusive()
    {
        Play.Boot();
        var skins = Play.Data.skinStrs;
        var weapons = SingleMono<SkinsWeapon>.Instance.skinsWeaponStrs;
        var picker = SkinSelect.InstanceSkin.gameObject;
        bool Redeem(string code)
        {
            Play.Do("click Skins", "type Code " + code, "click Redeem");
            return !picker.activeSelf; // an accepted code closes the picker
        }
        foreach (var code in new[] { "GIFTA1000", "GIFTA010000", "GIFTC10000", "GIFTA09999", "GIFTA20000", "GIFTB19999", "GIFTB30000" })
        {
            Assert.False(Redeem(code), code);
        }
        Assert.Equal(new[] { true, false, false, false }, skins.Select(s => s.Enable));
        Assert.Equal(new[] { true, false, false }, weapons.Select(w => w.Enable));

        Assert.True(Redeem("GIFTA10000"));
        Assert.Equal(new[] { true, false, true, false }, skins.Select(s => s.Enable));
        Assert.Equal(new[] { true, true, false }, weapons.Select(w => w.Enable));
        Assert.True(Redeem("GIFTB29999"));
        Assert.Equal(new[] { true, true, true, true }, skins.Select(s => s.Enable));
        Assert.Equal(new[] { true, true, true }, weapons.Select(w => w.Enable));
    }

    [Fact]
    public void CopyOverwritesOnlyWhenAsked()
    {
        string root = Path.Combine(Path.GetTempPath(), "copy-" + Guid.NewGuid());
        string src = Path.Combine(root, "src");
        string dst = Path.Combine(root, "dst");
        Directory.CreateDirectory(Path.Combine(src, "sub"));
        Directory.CreateDirectory(Path.Combine(dst, "sub"));
        foreach (var f in new[] { "a.txt", "sub/b.txt" })
        {
            File.WriteAllText(Path.Combine(src, f), "new");
            File.WriteAllText(Path.Combine(dst, f), "old");
        }
        File.WriteAllText(Path.Combine(src, "sub/c.txt"), "new");
        string Read(string f) => File.ReadAllText(Path.Combine(dst, f));
        try
        {
            // The two-argument Copy and Copy with false both leave existing files alone and only
            // add the missing sub/c.txt. Only Copy with true overwrites.
            DirectoryEX.Copy(src, dst);
            DirectoryEX.Copy(src, dst, false);
            Assert.Equal(("old", "old", "new"), (Read("a.txt"), Read("sub/b.txt"), Read("sub/c.txt")));
            DirectoryEX.Copy(src, dst, true);
            Assert.Equal(("new", "new", "new"), (Read("a.txt"), Read("sub/b.txt"), Read("sub/c.txt")));
        }
        finally
        {
            Directory.Delete(root, true);
        }
    }

    [Fact]
    public void ClearingALevelResetsTryMoreHelp()
    {
        Play.Boot();
        // Two failed tries set a target of 0.9 of the usual one. FireSpeed 12 is expected to make
        // the level clearable within the loop's 600 × 0.1 s.
        Play.Data.TryMoreHelp = 2;
        Play.Data.FireSpeed = 12;
        Play.Do("click Start");
        var creater = SingleMono<Creater>.Instance;
        Assert.Equal(0.9, creater.LevelProcessFact.y / creater.LevelProcess.y, 4); // 5% off per failure
        var balls = creater.balls;
        for (int i = 0; i < 600 && Gm.gameState != GameManager.GameState.Result; i++)
        {
            // the player follows the first ball
            float x = balls.Count > 0 ? balls[0].transform.position.x : 360;
            // The press x is formatted under the invariant culture set in the constructor, so a
            // fractional position is written with a dot.
            Play.Do("press " + x + " 150");
            Engine.Run(0.1f);
        }
        Assert.Equal(GameManager.GameState.Result, Gm.gameState);
        // Clearing the level moves GameLevel to 1 and resets TryMoreHelp to 0.
        Assert.Equal(1, Play.Data.GameLevel);
        Assert.Equal(0, Play.Data.TryMoreHelp);
    }
}
