/*
 * Drives the main menu and the editor menu commands through Player taps and menu calls, then reads
 * game state, saved values and the captured log. The tests cover switching from single to double
 * mode, reporting a run's score to the mode's leaderboard, a failing rewarded ad, music fades, and
 * the editor sort and clear commands. Each test starts from its own TestGame.Launch.
 */
using System;
using System.Linq;
using TMPro;
using UnityEngine;
using Xunit;

public class ModeAndMenuTests
{
    [Fact]
    public void ModeSwitchChangesAvatarSetsAndUnit()
    {
        MainControllerScript game = TestGame.Launch();
        // The child's offset is set before the switch, so the check afterwards shows that the new
        // avatar keeps the old avatar's local position.
        Vector3 place = new Vector3(0.5f, 0.25f, 0);
        game.avatarObject.transform.GetChild(0).localPosition = place;

        // Logged captures the output written while the tap runs, and the mode switch must also log
        // the leaderboard_cr board.
        string log = TestGame.Logged(() => Player.Tap("ModeButton"));

        Assert.Equal(Block_Type.BT_DOUBLE, game.currentPlayerType);
        Assert.Equal((int)Block_Type.BT_DOUBLE, (int)TestGame.Saved("currentMode"));
        Assert.Equal("double avatar: model 1", TestGame.Label(game.avatarObject));
        Assert.Equal(place, game.avatarObject.transform.GetChild(0).localPosition);
        Assert.Contains("leaderboard leaderboard_cr", log);

        // After the switch, Play spawns a double unit. The first numbered set must hold a block
        // named 01 at x 1, an active Coin1 and an inactive 02.
        BoxScript unit = TestGame.Play();
        Assert.Equal("DoubleUnit0(Clone)", unit.name);
        // RunUntil returns false if the condition still fails at the limit of 5, so the assert
        // fails instead of waiting forever.
        Assert.True(TestGame.RunUntil(() => TestGame.SetNumbered(1) != null, 5));
        GameObject first = TestGame.SetNumbered(1);
        Assert.Equal(1, first.transform.Find("01").localPosition.x);
        Assert.True(first.transform.Find("Coin1").gameObject.activeSelf && !first.transform.Find("02").gameObject.activeSelf);
    }

    [Fact]
    public void LeaderboardShowsTheModesBoardWithTheReportedScore()
    {
        MainControllerScript game = TestGame.Launch();
        TestGame.PlayUntilGameOver(game);
        Player.Tap("HomeButton");

        string log = TestGame.Logged(() => Player.Tap("LeaderboardButton"));

        Assert.True(SA_Singleton<GooglePlayConnection>.Instance.IsConnected);
        Assert.Contains("leaderboard leaderboard_cr: " + SA_Singleton<GooglePlayManager>.Instance.leaderboards["leaderboard_cr"], log);
        // The reported board value may be higher than this run's TotalScore but must never be
        // lower.
        Assert.True(game.TotalScore <= SA_Singleton<GooglePlayManager>.Instance.leaderboards["leaderboard_cr"]);
    }

    [Fact]
    public void RewardedAdFailsAndTouchComesBack()
    {
        TestGame.Launch();

        string log = TestGame.Logged(() => Player.Tap("AdButton"));

        Assert.Contains("rewardBasedAdFailedEvent", log);
        // Even after the ad fails, touch input must be back on. The two settings taps exercise
        // this: the first shows MusicOffButton and the second hides it.
        Assert.True(TouchEventSystem.Instance.Enabled);
        Player.Tap("SettingsButton");
        Assert.True(Engine.Find("MusicOffButton").activeSelf);
        Player.Tap("SettingsButton");
        Assert.False(Engine.Find("MusicOffButton").activeSelf);
    }

    [Fact]
    public void MusicFadesInAtTheStartAndOutOnStop()
    {
        MainControllerScript game = TestGame.Launch();
        AudioSource music = SoundsEventsPull.Instance.musicSource;

        // At launch the volume starts near zero and reaches full after FaderStartMusicDuration.
        // The extra 0.1 allows for the frame steps.
        Assert.True(music.volume < 0.1f);
        Engine.Run(game.FaderStartMusicDuration + 0.1f);
        Assert.Equal(1f, music.volume);

        game.StopMusic();
        // Halfway through FaderOffDuration the volume must be about half, within 0.4 to 0.6, and
        // the source must still be playing. Only after the full duration is it silent and stopped.
        Engine.Run(game.FaderOffDuration / 2);
        Assert.InRange(music.volume, 0.4f, 0.6f);
        Assert.True(music.isPlaying);
        Engine.Run(game.FaderOffDuration / 2 + 0.1f);
        Assert.Equal(0f, music.volume);
        Assert.False(music.isPlaying);
    }

    [Fact]
    public void EditorMenusSortByNameAndClearOnlyUnitsAndAvatars()
    {
        MainControllerScript game = TestGame.Launch();
        SetsParams random = Engine.Find("SingleRandom").GetComponent<SetsParams>();
        // Reversing the random set's array gives the sort something to put back in order.
        Array.Reverse(random.setsArray);

        Assert.True(Player.Menu("MainController", "Sort Sets by Name"));
        Assert.True(Player.Menu("SingleRandom", "Sort Sets by Name"));

        Assert.Equal(new[] { "SingleOrdered", "SingleRandom", "SingleTutorial" }, game.singleSets.Select(s => s.name));
        // Units sort by plain string order, so SingleUnit10 comes before any later single-digit
        // unit and follows SingleUnit1.
        Assert.Equal(new[] { "SingleUnit0", "SingleUnit1", "SingleUnit10" }, game.singleUnits.Take(3).Select(u => u.name));
        Assert.Equal(new[] { "SR1", "SR2", "SR3" }, random.setsArray.Select(s => s.name));

        // Clear Sets empties the unit and avatar lists. The double sets keep their 3 entries and
        // the player models keep GameScene.ModelCount.
        Assert.True(Player.Menu("MainController", "Clear Sets"));

        Assert.Empty(game.singleUnits);
        Assert.Empty(game.doubleAvatars);
        Assert.Equal(3, game.doubleSets.Length);
        Assert.Equal(GameScene.ModelCount, game.playerModels.Length);
    }
}
