/*
 * Boots the game and checks the first scene, Ready state, weapon skin data and a shown cost, then
 * edits money and a skin, saves, quits and reboots with the save kept, so that the edits must
 * survive.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class StartTests
{
    [Fact]
    public void StartShowsReadyAndReadsTheSaveBack()
    {
        Play.Boot();
        Assert.Equal("Skin0", SceneManager.GetActiveScene().name);
        Assert.Equal(GameManager.GameState.Ready, SingleMono<GameManager>.Instance.gameState);
        Assert.NotNull(SingleMono<SkinsWeapon>.Instance.skinsWeaponStrs);
        Assert.Contains("FireSpeedCost: \"1\"", Play.Screen());

        Play.Data.Money = 42;
        Play.Data.skinStrs[2].Enable = true;
        SingleMono<GameManager>.Instance.SaveData();
        Engine.Quit();
        // keepSave makes this second boot load the save written above.
        Play.Boot(keepSave: true);
        Assert.Equal(42UL, Play.Data.Money);
        Assert.True(Play.Data.skinStrs[2].Enable);
        // Only index 2 was enabled, so index 1 is expected to stay disabled after the reload.
        Assert.False(Play.Data.skinStrs[1].Enable);
    }
}
