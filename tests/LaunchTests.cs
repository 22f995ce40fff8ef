/*
 * Checks game start-up through TestGame.Launch. A fresh launch must write the default saved values
 * and show the main menu with the first avatar and the first theme playing on a loop. A launch
 * with fresh: false must then show the coins, model and mode that an earlier launch saved.
 */
using UnityEngine;
using Xunit;

public class LaunchTests
{
    [Fact]
    public void FirstLaunchWritesDefaultsAndShowsMainMenu()
    {
        MainControllerScript game = TestGame.Launch();

        Assert.Equal(0, (int)TestGame.Saved("coinsCount"));
        Assert.Equal(0, (int)TestGame.Saved("currentModel"));
        Assert.Equal((int)Block_Type.BT_SINGLE, (int)TestGame.Saved("currentMode"));
        Assert.True((bool)TestGame.Saved("needSingleTutorial"));
        // The shop list is stored as an ArrayList, and a fresh launch must fill it with exactly 20
        // entries.
        Assert.Equal(20, ((System.Collections.ArrayList)TestGame.Saved("shoppingItems")).Count);
        Assert.True(game.mainMenu.activeSelf);
        Assert.Equal("0", game.mainMenuCoinsText.text);
        // The avatar label joins the mode with a model number that counts from 1, so the saved
        // currentModel 0 shows as "model 1".
        Assert.Equal("single avatar: model 1", TestGame.Label(game.avatarObject));
        AudioSource music = SoundsEventsPull.Instance.musicSource;
        Assert.True(music.isPlaying && music.loop);
        Assert.Equal("theme 1", music.clip.name);
    }

    [Fact]
    public void SecondLaunchShowsSavedCoinsModelAndMode()
    {
        TestGame.Launch();
        TestGame.Save("coinsCount", 150);
        // Model index 3 is shown below as "model 4", following the same count-from-1 label.
        TestGame.Save("currentModel", 3);
        TestGame.Save("currentMode", (int)Block_Type.BT_DOUBLE);

        // fresh: false keeps the values just saved instead of writing defaults over them.
        MainControllerScript game = TestGame.Launch(fresh: false);

        Assert.Equal("150", game.mainMenuCoinsText.text);
        Assert.Equal(Block_Type.BT_DOUBLE, game.currentPlayerType);
        Assert.Equal("double avatar: model 4", TestGame.Label(game.avatarObject));
    }
}
