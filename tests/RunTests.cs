/*
 * Plays runs from a fresh launch and checks the game-over results, pausing, and lane moves. The
 * run test relies on the unit staying in the middle lane, so the saved score, the coins, the texts
 * and the leaderboard all come from one collected coin and one hit. The pause test samples a
 * moving set's z position. The lane test turns the unit's collider off so the unit can move
 * without ending the run.
 */
using System.Collections.Generic;
using System.Linq;
using TMPro;
using UnityEngine;
using Xunit;

public class RunTests
{
    [Fact]
    public void RunEndsInGameOverWithScoreAndCoinsSaved()
    {
        MainControllerScript game = TestGame.Launch();
        TestGame.Play();

        // The unit stays in the middle lane: it takes the first tutorial set's coin and hits the second's block.
        Assert.True(TestGame.RunUntil(() => game.failMenu.activeSelf, 20));

        Assert.Equal(1, game.CoinsCount);
        Assert.Equal(1, (int)TestGame.Saved("coinsCount"));
        Assert.True(game.CurrentScore > 0);
        // The saved totalScore, the score text, the Top line and the leaderboard entry must all
        // carry the same CurrentScore value.
        Assert.Equal(game.CurrentScore, (int)TestGame.Saved("totalScore"));
        Assert.Equal(game.CurrentScore.ToString(), game.scoreText.text);
        Assert.Equal("Top: " + game.CurrentScore, Engine.Find("TopScore").GetComponent<TextMeshPro>().text);
        Assert.True(Engine.Find("NewHiScore").activeSelf);
        Assert.Equal("1", Engine.Find("CoinsAdded").GetComponent<TextMeshPro>().text);
        Assert.Equal(game.CurrentScore, SA_Singleton<GooglePlayManager>.Instance.leaderboards["leaderboard_cr"]);
        Assert.False(game.gameMenu.activeSelf);
        Assert.False(game.RollButton.activeSelf);
        // With the single collected coin, the roll button stays hidden and its text reads 99 coins
        // to roll.
        Assert.Equal("99 COINS TO ROLL BOX", game.rollButtonText.text);
        Assert.True(game.GiftButton.activeSelf);
        // The unit is gone after game over, yet the tutorial flag is still saved as true.
        Assert.Null(TestGame.Unit);
        Assert.True((bool)TestGame.Saved("needSingleTutorial"));
    }

    [Fact]
    public void PauseStopsGameTimeAndMutesUntilResumed()
    {
        MainControllerScript game = TestGame.Launch();
        TestGame.Play();
        GameObject set = Engine.All(true).First(g => g.GetComponent<SetMovementScript>() != null);

        Player.Tap("PauseButton");
        float z = set.transform.position.z;
        // Running the engine for one second while paused must leave the set's z unchanged, with
        // timeScale at 0.
        Engine.Run(1);

        Assert.Equal(0, Time.timeScale);
        Assert.Equal(z, set.transform.position.z);
        Assert.True(game.pauseScreen.activeSelf && !game.pauseButton.activeSelf);
        Assert.True(SoundsEventsPull.Instance.musicSource.mute);
        Assert.Equal(0, TestGame.Unit.transform.position.x);

        Player.Tap("ResumeButton");
        // After resume, half a second of running must move the set forward to a smaller z and
        // unmute the music.
        Engine.Run(0.5f);

        Assert.Equal(1, Time.timeScale);
        Assert.True(set.transform.position.z < z);
        Assert.True(!game.pauseScreen.activeSelf && game.pauseButton.activeSelf);
        Assert.False(SoundsEventsPull.Instance.musicSource.mute);
    }

    [Fact]
    public void UnitMovesALaneWithinTheRoadOnlyWhileTouchIsOn()
    {
        TestGame.Launch();
        BoxScript unit = TestGame.Play();
        // Without its collider the unit cannot hit blocks, so the lane moves can be checked
        // without a game over.
        unit.GetComponent<BoxCollider>().enabled = false;
        Transform camera = Camera.main.transform;

        Player.Key(KeyCode.LeftArrow);
        Engine.Run(1);
        Assert.Equal(-1, unit.transform.position.x);
        // One move left also turns the camera to 27.5 degrees around y, checked to 2 decimal
        // places.
        Assert.Equal(27.5f, camera.eulerAngles.y, 2);

        // A second left press from x -1 keeps the unit at -1, so that lane is the road's edge.
        Player.Key(KeyCode.LeftArrow);
        Assert.Equal(-1, unit.transform.position.x);

        Player.Tap("RightHalf");
        Assert.Equal(0, unit.transform.position.x);

        // With touch off, neither the arrow key nor the tap may move the unit from x 0.
        TouchEventSystem.Instance.Enabled = false;
        Player.Key(KeyCode.RightArrow);
        Player.Tap("RightHalf");
        Assert.Equal(0, unit.transform.position.x);
    }
}
