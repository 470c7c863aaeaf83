/*
 * Drives the game end to end through Play's text commands (click, press, wait, menu, type) and
 * Engine's clock, then checks saved data, screen text and object state. The static helpers build
 * on one another. Score spawns and bursts one ball, and ClearRound and FailRound use it to finish
 * a round either by clearing it or by giving up after HitCannon. Each test starts with Play.Boot.
 * Calling Play.Boot(keepSave: true) after Engine.Quit restarts on the saved PlayerPrefs, which is
 * how persistence is checked.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

/// <summary>One test per job of issue 3, driven through the start's commands.</summary>
public class JobTests
{
    /// <summary>
    /// Gm and Creater read the singleton instance on every access, so after a scene load or a
    /// replaced object they give the current one rather than one held from earlier in the test.
    /// </summary>
    static GameManager Gm => SingleMono<GameManager>.Instance;
    static Creater Creater => SingleMono<Creater>.Instance;

    /// <summary>
    /// activeInHierarchy is false when the object or any parent is inactive, so a panel counts as
    /// hidden even if only its container is switched off.
    /// </summary>
    static bool Active(string name) => Play.Find<Transform>(name).gameObject.activeInHierarchy;

    /// <summary>A ball of the given value, spawned by Creater and burst, scores its value.</summary>
    static void Score(ulong points)
    {
        // The ball is moved to (200, 700) and left 0.3 s so it is in play before it is burst.
        // Number and SourceNumber are both set so that the given value is what scores. Damage of
        // int.MaxValue is far above any value these tests give a ball, so one hit bursts it, and
        // the final frame lets the burst be processed.
        var ball = Creater.CreateIns();
        ball.transform.position = new Vector3(200, 700);
        ball.Number = ball.SourceNumber = points;
        Engine.Run(0.3f);
        ball.Damage(int.MaxValue);
        Engine.Frame();
    }

    /// <summary>A round played to a cleared level: one big ball, then every ball burst.</summary>
    static void ClearRound()
    {
        // Scoring 100000 at once is expected to fill the level. The loop then bursts every ball on
        // the board, including any children made by splitting, one frame at a time for at most 300
        // frames until the state reaches Result.
        Play.Do("click Start");
        Score(100000);
        for (int i = 0; i < 300 && Gm.gameState != GameManager.GameState.Result; i++)
        {
            // ToArray takes a snapshot, so the loop is unaffected if bursting adds or removes
            // entries in Creater.balls.
            foreach (var ball in Creater.balls.ToArray())
            {
                ball.Damage(int.MaxValue);
            }
            Engine.Frame();
        }
        Assert.Equal(GameManager.GameState.Result, Gm.gameState);
    }

    /// <summary>A ball dropped on the cannon.</summary>
    static void HitCannon()
    {
        // A fresh ball placed on the Player's own position, with 0.1 s to register the contact, is
        // how the tests cause a hit on the cannon.
        var ball = Creater.CreateIns();
        ball.transform.position = SingleMono<Player>.Instance.transform.position;
        Engine.Run(0.1f);
    }

    /// <summary>A round given up after scoring the given points.</summary>
    static void FailRound(ulong points)
    {
        // A round ended this way goes through the relive offer: GiveUp is clicked while the game
        // is paused on it, then 0.1 s lets the result come up.
        Play.Do("click Start");
        Score(points);
        HitCannon();
        Play.Do("click GiveUp");
        Engine.Run(0.1f);
        Assert.Equal(GameManager.GameState.Result, Gm.gameState);
    }

    [Fact]
    public void OfflineEarningsAreCollectedPlainOrMultipliedByAd()
    {
        Play.Boot();
        // The SetDaTime menu backdates the save, so the next boot sees a long absence. The
        // expected 360 matches the 360-minute cap checked in OfflinePayIsCappedAt360Minutes.
        Play.Do("menu GameManager SetDaTime");
        Engine.Quit();
        Play.Boot(keepSave: true);
        Assert.True(Active("OffLineGot"));
        Assert.Equal("360", Play.Text("OffLineMoney"));
        Play.Do("click Collect");
        Assert.Equal(360UL, Play.Data.Money);
        Assert.False(Active("OffLineGot"));

        // On the second visit the save is backdated again, and this time the pay is taken through
        // the ad button, whose label ends in the multiplier 2, 4 or 8.
        Play.Do("menu GameManager SetDaTime");
        Engine.Quit();
        Play.Boot(keepSave: true);
        Assert.True(Active("OffLineGot"));
        string label = Play.Text("CollectXLabel");
        Assert.Matches("^收入X[248]$", label);
        // Substring(3) skips the three-character label prefix and leaves the digit. For example, a
        // label ending in 4 gives x = 4 and an expected total of 360 + 360 × 4 = 1800: the first
        // collection plus the multiplied second one.
        ulong x = ulong.Parse(label.Substring(3));
        Play.Do("click CollectX");
        Engine.Run(0.1f);
        Assert.Equal(360UL + 360UL * x, Play.Data.Money);
        Assert.False(Active("OffLineGot"));
    }

    [Fact]
    public void DocumentedRoundClearsLevelZero()
    {
        Play.Boot();
        // Holding fire at (360, 150) for 30 s with no other input is expected to clear level 0.
        // After that GameLevel has moved to 1 and some money has been earned.
        Play.Do("click Start", "press 360 150", "wait 30");
        Assert.Equal(GameManager.GameState.Result, Gm.gameState);
        Assert.Equal("第0关通过", Play.Text("ResultPercent"));
        Assert.Equal(1, Play.Data.GameLevel);
        Assert.True(Play.Data.Money > 0);
    }

    [Fact]
    public void DeathOffersReliveOnceAndGiveUpShowsFailedResult()
    {
        Play.Boot();
        Play.Do("click Start");
        // A value of 2 is scored before dying, and the result screen later reports it as the best.
        Score(2);
        HitCannon();
        // Hitting the cannon pauses the game with timeScale 0 while the relive offer is shown. A
        // countdown fill below 1 shows the countdown has already started even though the game is
        // paused.
        Assert.Equal(0f, Time.timeScale);
        Assert.True(Active("ReliveArea"));
        Assert.True(Play.Find<Image>("Countdown").fillAmount < 1);
        Play.Do("click GiveUp");
        Engine.Run(0.1f);
        Assert.Equal(1f, Time.timeScale);
        Assert.False(Active("ReliveArea"));
        Assert.Equal(GameManager.GameState.Result, Gm.gameState);
        Assert.Equal("33%已完成", Play.Text("ResultPercent"));
        Assert.Equal("新纪录!2", Play.Text("ResultBest"));

        // In the second round, Next returns to the menu and Start begins again. The waits let the
        // menu transitions finish before the cannon is hit.
        Play.Do("click Next", "wait 0.5", "click Start", "wait 0.2");
        HitCannon();
        Assert.Equal(0f, Time.timeScale);
        Assert.NotEmpty(Creater.balls);
        // Relive resumes at normal speed and clears every ball from the board. One second later
        // the round must still be Playing.
        Play.Do("click Relive");
        Engine.Run(0.1f);
        Assert.Equal(1f, Time.timeScale);
        Assert.False(Active("ReliveArea"));
        Assert.Empty(Creater.balls);
        Engine.Run(1);
        Assert.Equal(GameManager.GameState.Playing, Gm.gameState);

        // No second relive: after the shield (3 s) the next hit ends the round.
        Engine.Run(2.5f);
        // The round may already have ended by itself during the extra 2.5 s, so the cannon is only
        // hit if play is still going. Either way a Result is expected, which shows that relive is
        // not offered a second time.
        if (Gm.gameState == GameManager.GameState.Playing)
        {
            HitCannon();
            Engine.Run(0.1f);
        }
        Assert.Equal(GameManager.GameState.Result, Gm.gameState);
        Assert.EndsWith("%已完成", Play.Text("ResultPercent"));
        Assert.Equal("最高分:2", Play.Text("ResultBest"));

        // A round that ends under the shield stops its flash, colours reset.
        Play.Do("click Next", "wait 0.5", "click Start", "wait 0.2");
        HitCannon();
        Play.Do("click Relive");
        Engine.Run(0.5f);
        // The state is forced to Result half a second into the relive shield. Then, every 0.1 s
        // for one second, each flash target must stay white, so an ended round must not leave the
        // flash running.
        Gm.ChangeState(GameManager.GameState.Result);
        for (int i = 0; i < 10; i++)
        {
            Engine.Run(0.1f);
            Assert.All(SingleMono<Player>.Instance.reliveFlashTargets, image => Assert.Equal(Color.white, image.color));
        }
    }

    [Fact]
    public void NextGoesBackToReadyWithGiftsGoneWeaponOnAndEveryThirdInterstitial()
    {
        Play.Boot();
        // gamePlayCount starts at 1 so the interstitial schedule begins in a known place. The
        // weapon picker is confirmed and closed before play so a fresh cannon is in place.
        Play.Data.gamePlayCount = 1;
        Play.Do("click Weapons", "click WeaponPickerSure", "click WeaponPickerClose");
        Engine.Run(0.2f);
        Play.Do("click Start");
        // Value-1 balls are scored, up to 20 times, until at least one Gift appears under Creater,
        // so the round ends with unclaimed gifts on the board.
        for (int i = 0; i < 20 && Creater.GetComponentsInChildren<Gift>().Length == 0; i++)
        {
            Score(1);
        }
        HitCannon();
        Play.Do("click GiveUp");
        Engine.Run(0.1f);
        Assert.NotEmpty(Creater.GetComponentsInChildren<Gift>());
        var player = SingleMono<Player>.Instance;
        ulong money = Play.Data.Money;

        // Play.Printed captures the console output of this Next. The menu trigger is read straight
        // after, before later clicks can change it.
        string output = Play.Printed(() => Play.Do("click Next", "wait 0.2"));
        string trigger = Play.Find<Animator>("GameMenu").lastTrigger;
        Assert.Empty(Creater.GetComponentsInChildren<Gift>());
        // This uses == null rather than Assert.Null because a destroyed Unity object compares
        // equal to null while the C# reference is still held. It shows the old Player was
        // destroyed and a new Cannon(Clone) took its place.
        Assert.True(player == null);
        Assert.Equal("Cannon(Clone)", SingleMono<Player>.Instance.name);

        // Six Next clicks are made in all, counting the one above, and each entry records whether
        // its output announced an interstitial. Exactly two out of six, three apart (such as
        // clicks 0 and 3, or 2 and 5), fits an ad on every third Next.
        var ads = new[] { output }.Concat(Enumerable.Range(0, 5).Select(_ => Play.Printed(() => Play.Do("click Next", "wait 0.2"))))
            .Select(o => o.Contains("[SDK] interstitial ad plays")).ToArray();
        var shown = Enumerable.Range(0, ads.Length).Where(i => ads[i]).ToArray();
        Assert.Equal(2, shown.Length);
        Assert.Equal(3, shown[1] - shown[0]);

        // The gifts left are removed, not paid, and nothing plays after ToReady.
        Assert.Equal(money, Play.Data.Money);
        Assert.Equal("ToReady", trigger);
    }

    [Fact]
    public void UpgradesTakeMoneyRaiseValuesAndAdGivesOneFreeStep()
    {
        Play.Boot();
        // Play.Data.money is set to 1000 so every first-level upgrade, which costs 1, is
        // affordable. The local money tracks the expected balance.
        Play.Data.money = 1000;
        var rows = new[] { ("FireSpeed", "3/s", "110%"), ("FireDamage", "2", ""), ("MoneyP", "110%", ""), ("OffLineMoneyP", "110%", "") };
        // FireDamageRow starts hidden, but the loop's second pass expects it shown, so buying
        // FireSpeed is what reveals it.
        Assert.False(Active("FireDamageRow"));
        ulong money = 1000;
        foreach (var (name, value, _) in rows)
        {
            Assert.True(Active(name + "Row"));
            Assert.Equal("1", Play.Text(name + "Cost"));
            // Each first purchase costs 1, raises the level to 2 and shows the next cost as 2. The
            // --money check expects 999, 998, 997 and 996 over the four rows.
            Play.Do("click Up" + name);
            Assert.Equal(value, Play.Text(name));
            Assert.Equal("2", Play.Text(name + "Cost"));
            Assert.Equal(--money, Play.Data.Money);
        }
        var d = Play.Data;
        Assert.Equal((3, 2, 110, 110), (d.FireSpeed, d.FireDamage, d.MoneyP, d.OffLineMoneyP));
        Assert.Equal((2, 2, 2, 2), (d.Level_FireSpeed, d.Level_FireDamage, d.Level_MoneyP, d.Level_OffLineMoneyP));

        // With no money, a click changes neither the value nor the level.
        Play.Data.Money = 0;
        Play.Do("click UpFireSpeed");
        Assert.Equal("3/s", Play.Text("FireSpeed"));
        Assert.Equal((3, 2), (d.FireSpeed, d.Level_FireSpeed));

        // The ad button gives one free step: FireSpeed goes from 3 to 4 while the level and its
        // cost stay at 2 and money stays at 0. Both checked ad buttons are then hidden and are
        // still hidden 3 s later.
        Play.Do("click AdFireSpeed");
        Engine.Run(0.1f);
        Assert.Equal("4/s", Play.Text("FireSpeed"));
        Assert.Equal("2", Play.Text("FireSpeedCost"));
        Assert.Equal((4, 2, 0UL), (d.FireSpeed, d.Level_FireSpeed, d.Money));
        Assert.False(Active("AdFireSpeed"));
        Assert.False(Active("AdMoneyP"));
        Engine.Run(3);
        Assert.False(Active("AdFireSpeed"));
    }

    [Fact]
    public void SkinPickerStepsLoadsUnlockedSkinAndRandomSwitches()
    {
        Play.Boot();
        Play.Do("click Skins", "wait 0.1");
        // Play.Screen renders the UI as text, one object per line, so four item lines mean one
        // entry per skin.
        Assert.Equal(4, Play.Screen().Split('\n').Count(l => l.Trim() == "[Item(Clone)]"));
        Assert.Equal("1/4", Play.Text("SkinPickerCount"));
        Assert.Equal("默认皮肤", Play.Text("SkinPickerInfo"));
        // Clicking an item scrolls the picker to it. 1/3 is index 1 of four evenly spaced
        // positions (0, 1/3, 2/3, 1), which is the skin whose Enable is set further down.
        Play.Do("click Item(Clone) 3");
        Assert.Equal(1 / 3f, Play.Find<ScrollRect>("SkinPicker").horizontalNormalizedPosition, 3);
        Assert.Equal("评价游戏解锁", Play.Text("SkinPickerInfo"));
        // Sure on a locked skin keeps the scene at Skin0. Once skinStrs[1] is enabled, the same
        // Sure loads Skin1, saves it as curSkin and returns to the Ready menu.
        Play.Do("click SkinPickerSure", "wait 0.5");
        Assert.Equal("Skin0", SceneManager.GetActiveScene().name);

        Play.Data.skinStrs[1].Enable = true;
        Play.Do("click SkinPickerSure", "wait 0.5");
        Assert.Equal("Skin1", SceneManager.GetActiveScene().name);
        Assert.Equal("Skin1", Play.Data.curSkin);
        Assert.Equal(GameManager.GameState.Ready, Gm.gameState);
        Assert.Equal("ToReady", Play.Find<Animator>("GameMenu").lastTrigger);
        Assert.Contains("[Start]", Play.Screen());

        // RandomOff is the button shown while random is off. Clicking it turns random on, shows
        // RandomOn and writes the flag to developData at once.
        Play.Do("click Skins", "click RandomOff");
        Assert.True(Play.Data.randomSkin);
        Assert.True(Active("RandomOn"));
        Assert.Contains("\"randomSkin\":true", PlayerPrefs.GetString("developData"));
        // With only Skin0 and Skin1 unlocked, each cleared round followed by Next is expected to
        // move to the other skin, starting from Skin1.
        foreach (var next in new[] { "Skin0", "Skin1" })
        {
            Play.Do("click SkinPickerClose");
            ClearRound();
            Play.Do("click Next", "wait 0.5");
            Assert.Equal(next, SceneManager.GetActiveScene().name);
            Assert.Equal(GameManager.GameState.Ready, Gm.gameState);
        }
    }

    [Fact]
    public void WeaponPickerSureReplacesTheCannonOnlyWhenUnlocked()
    {
        Play.Boot();
        var old = SingleMono<Player>.Instance;
        // Confirming the default weapon still replaces the cannon: the old Player is destroyed and
        // a new Cannon(Clone) becomes the instance.
        Play.Do("click Weapons", "click WeaponPickerSure", "wait 0.2");
        var player = SingleMono<Player>.Instance;
        Assert.True(old == null);
        Assert.Equal("Cannon(Clone)", player.name);
        Assert.Equal("Cannon", Play.Data.curSkinWeapon);

        // The second item is locked, so Sure keeps the same Player and leaves the saved weapon
        // unchanged.
        Play.Do("click Item(Clone) 1", "click WeaponPickerSure", "wait 0.2");
        Assert.Same(player, SingleMono<Player>.Instance);
        Assert.Equal("Cannon", Play.Data.curSkinWeapon);
    }

    [Fact]
    public void GiftCodeUnlocksOnce()
    {
        Play.Boot();
        // GIFTA12345 unlocks skin 2 and weapon 1, lists both in the gift message and closes the
        // picker.
        Play.Do("click Skins", "type Code GIFTA12345", "click Redeem");
        Assert.True(Play.Data.skinStrs[2].Enable);
        Assert.True(SingleMono<SkinsWeapon>.Instance.skinsWeaponStrs[1].Enable);
        Assert.Contains("GiftMessageText: \"获得皮肤:Skin2\\n获得皮肤:Laser\\n\"", Play.Screen());
        Assert.False(Active("SkinPicker"));

        // After 1.2 s, the same code entered again is turned away, which shows as a different gift
        // message.
        Play.Do("wait 1.2", "click Skins", "type Code GIFTA12345", "click Redeem");
        Assert.Contains("GiftMessageText: \"已使用该类型礼包\"", Play.Screen());
    }

    [Fact]
    public void RatingPanelAfterFourPlaysAndNewRecordUnlocksSkin3()
    {
        Play.Boot();
        // Starting from 3 plays, FailRound's result brings the count to 4. The rating panel is
        // expected on the following Next, not on the result screen itself.
        Play.Data.gamePlayCount = 3;
        FailRound(1);
        Assert.False(Active("RatePanel"));
        Play.Do("click Next");
        Assert.True(Active("RatePanel"));
        // Rating prints the SDK rate call, unlocks skin 3, sets hasMarking and hides the panel, so
        // a later Next does not show it again.
        string output = Play.Printed(() => Play.Do("click Rate"));
        Assert.Contains("[SDK] rate the game on", output);
        Assert.True(Play.Data.skinStrs[3].Enable);
        Assert.True(Play.Data.hasMarking);
        Assert.False(Active("RatePanel"));
        Play.Do("click Next");
        Assert.False(Active("RatePanel"));
    }

    [Fact]
    public void SoundOffIsSavedAndAppliedAtReady()
    {
        Play.Boot();
        // SoundOn is the button shown while sound plays, so clicking it mutes. The flag, the
        // GameManager's AudioSource and the saved JSON all change together.
        Play.Do("click SoundOn");
        Assert.True(Play.Data.voiceMute);
        Assert.True(Gm.GetComponent<AudioSource>().mute);
        Assert.Contains("\"voiceMute\":true", PlayerPrefs.GetString("developData"));

        Engine.Quit();
        // After a restart on the saved data, the mute is applied again and SoundOff is the button
        // shown. Clicking it reverses all three.
        Play.Boot(keepSave: true);
        Assert.True(Gm.GetComponent<AudioSource>().mute);
        Assert.True(Active("SoundOff"));
        Assert.False(Active("SoundOn"));
        Play.Do("click SoundOff");
        Assert.False(Play.Data.voiceMute);
        Assert.False(Gm.GetComponent<AudioSource>().mute);
        Assert.True(Active("SoundOn"));
    }

    [Fact]
    public void UnlockAllEnablesEverythingOnce()
    {
        Play.Boot();
        // Unlock-all enables every skin and weapon, sets money to 900000000 and hides its own
        // button. A PlayerPrefs key named All keeps the button hidden and the unlocks in place
        // after a restart.
        Play.Do("click All");
        Assert.All(Play.Data.skinStrs, s => Assert.True(s.Enable));
        Assert.All(SingleMono<SkinsWeapon>.Instance.skinsWeaponStrs, s => Assert.True(s.Enable));
        Assert.Equal(900000000UL, Play.Data.Money);
        Assert.False(Active("All"));

        Engine.Quit();
        Play.Boot(keepSave: true);
        Assert.True(PlayerPrefs.HasKey("All"));
        Assert.False(Active("All"));
        Assert.All(Play.Data.skinStrs, s => Assert.True(s.Enable));
        Assert.All(SingleMono<SkinsWeapon>.Instance.skinsWeaponStrs, s => Assert.True(s.Enable));
    }

    [Fact]
    public void SpendingAndLevelUnlockSkinsWithBadge()
    {
        Play.Boot();
        Play.Data.money = 1000;
        // Level-1 FireSpeed upgrades are bought until MoneyCostAll reaches 50, with at most 20
        // clicks. Skin 2 must stay locked and the badge hidden before each click, so the unlock
        // comes no earlier than the threshold.
        for (int i = 0; i < 20 && Play.Data.MoneyCostAll < 50; i++)
        {
            Assert.False(Play.Data.skinStrs[2].Enable);
            Assert.False(Active("SkinsNew"));
            Play.Do("click UpFireSpeed");
        }
        Assert.True(Play.Data.skinStrs[2].Enable);
        Assert.True(Active("SkinsNew"));

        // Opening the skin picker clears the SkinsNew badge. Clearing level 2 then moves to level
        // 3, unlocks skin 1 and raises the badge again.
        Play.Do("click Skins", "click SkinPickerClose");
        Assert.False(Active("SkinsNew"));
        Play.Data.gameLevel = 2;
        ClearRound();
        Assert.Equal(3, Play.Data.GameLevel);
        Assert.True(Play.Data.skinStrs[1].Enable);
        Assert.True(Active("SkinsNew"));
    }

    [Fact]
    public void NewPlayerHelpGivesOneCoinOnce()
    {
        Play.Boot();
        // After the first cleared round, Next grants one coin and shows the help panel. A second
        // Next grants nothing more and leaves the panel closed.
        ClearRound();
        ulong money = Play.Data.Money;
        Play.Do("click Next");
        Assert.Equal(money + 1, Play.Data.Money);
        Assert.True(Active("HelpPanel"));
        Play.Do("click HelpOk");
        Assert.False(Active("HelpPanel"));
        Assert.Equal(2, Play.Data.gamePlayCount);
        Play.Do("click Next");
        Assert.Equal(money + 1, Play.Data.Money);
        Assert.False(Active("HelpPanel"));
    }

    [Fact]
    public void LogConsoleShowsFiltersAndClearsLines()
    {
        Play.Boot();
        Debug.Log("job-log");
        Debug.LogWarning("job-warning");
        Debug.LogError("job-error");
        // Shows tells whether the console drew any line of the given kind whose message starts
        // with job-, the prefix used by the three entries logged above.
        bool Shows(string kind) => GUI.Drawn.Any(d => d.StartsWith(kind + ":job-"));

        // The first Log click opens the console. "Log 1" is a second control named Log, the log
        // filter, toggled like Warning and Error; each filter hides its kind until clicked again.
        Play.Do("click Log");
        Assert.Contains("[Clear]", GUI.Drawn);
        Assert.True(Shows("Log") && Shows("Warning") && Shows("Error"));
        Play.Do("click Log 1");
        Assert.True(!Shows("Log") && Shows("Warning") && Shows("Error"));
        Play.Do("click Warning");
        Assert.True(!Shows("Warning") && Shows("Error"));
        Play.Do("click Error");
        Assert.False(Shows("Error"));
        Play.Do("click Log 1", "click Warning", "click Error");
        Assert.True(Shows("Log") && Shows("Warning") && Shows("Error"));
        // Clear removes every entry. Clicking Log once more closes the console, leaving only its
        // Log button drawn.
        Play.Do("click Clear");
        Assert.False(Shows("Log") || Shows("Warning") || Shows("Error"));
        Play.Do("click Log");
        Assert.Equal(new[] { "[Log]" }, GUI.Drawn);
        Assert.DoesNotContain("GUI [Clear]", Play.Screen());
    }

    [Fact]
    public void LabelsShowFpsHighScoreAndMoney()
    {
        Play.Boot();
        // MaxScore and money are set directly, and 0.6 s is allowed for the labels to refresh.
        // 1234 shows as 1.23K, 2500000 as 2.50M, and the fps label as 50, the engine's frame rate.
        Play.Data.MaxScore = 1234;
        Play.Data.money = 2500000;
        Engine.Run(0.6f);
        Assert.Equal("50", Play.Text("Fps"));
        Assert.Equal("1.23K", Play.Text("HighScore"));
        Assert.Equal("2.50M", Play.Text("Money"));
    }
}
