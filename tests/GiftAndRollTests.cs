/*
 * Tests for the free gift, the paid roll box and the gift reminder notification. Each test
 * launches the game through the test host and drives it with taps, Engine.Run time steps and focus
 * changes. It then checks coins, texts, the persisted "coinsCount", "nextGiftTime" and
 * "currentModel" values, and the pending Android notifications. Times are OLE Automation dates
 * counted in days, so an hour is 1/24 and a minute is 1/1440.
 */
using System;
using System.Collections;
using SA.Android.Notifications;
using TMPro;
using UnityEngine;
using Xunit;

public class GiftAndRollTests
{
    /// <summary>
    /// Returns the TextMeshPro text of the scene object with that name.
    /// </summary>
    static string Text(string name) { return Engine.Find(name).GetComponent<TextMeshPro>().text; }

    [Fact]
    public void FreeGiftGivesCoinsOnceAndSetsTheNextGiftThreeHoursOn()
    {
        MainControllerScript game = TestGame.Launch();
        TestGame.PlayUntilGameOver(game);
        int before = game.CoinsCount;

        Assert.Equal("FREE GIFT", game.giftButtonText.text);
        Player.Tap("GiftButton");
        Assert.True(game.giftMenu.activeSelf && !game.failMenu.activeSelf);
        Assert.False(Engine.Find("GiftNextButton").activeSelf);
        Player.Tap("PrizeBox");
        Engine.Run(4);
        // The prize box is tapped a second time, yet only one "open" trigger is expected below, so
        // a second tap must neither reopen the box nor pay again.
        Player.Tap("PrizeBox");
        Engine.Run(4);

        int gift = int.Parse(game.giftCountText.text);
        // The gift amount is expected to fall in the range 30 to 59.
        Assert.InRange(gift, 30, 59);
        Assert.Equal(before + gift, game.CoinsCount);
        Assert.Equal((before + gift).ToString(), game.giftMenuCoinsText.text);
        Assert.Equal(before + gift, (int)TestGame.Saved("coinsCount"));
        // The next gift is expected 3 hours ahead, which is 0.125 days. The 0.001-day tolerance
        // allows about 86 seconds.
        Assert.Equal(DateTime.Now.ToOADate() + 3.0 / 24, (double)TestGame.Saved("nextGiftTime"), 0.001);
        Assert.Equal(new[] { "open" }, Engine.Find("PrizeBox").GetComponent<Animator>().triggers);
        Assert.True(Engine.Find("GiftNextButton").activeSelf);
        Assert.Equal(-6, Engine.Find("GiftCancelButton").transform.localPosition.y, 2);

        Player.Tap("GiftNextButton");
        Assert.True(game.mainMenu.activeSelf && !game.giftMenu.activeSelf);
        Assert.True(TouchEventSystem.Instance.isEnabledGroups(8));
        Assert.Equal(30, Camera.main.transform.eulerAngles.y);
        Assert.True(SoundsEventsPull.Instance.musicSource.isPlaying);
    }

    [Fact]
    public void RollTakesItsCoinsAndMakesTheDrawnModelCurrentAndOwned()
    {
        TestGame.Launch();
        TestGame.Save("coinsCount", 150);
        MainControllerScript game = TestGame.Launch(fresh: false);
        TestGame.PlayUntilGameOver(game);
        int before = game.CoinsCount;
        ArrayList items = ShoppingArray.Instance.GetShoppingItems();
        bool[] locked = new bool[items.Count];
        for (int i = 0; i < items.Count; i++) locked[i] = (bool)((Hashtable)items[i])["needToBuy"];

        Assert.True(game.RollButton.activeSelf);
        Assert.Equal("FREE ROLL BOX", game.rollButtonText.text);
        Player.Tap("RollButton");
        Player.Tap("RollBox");
        Engine.Run(2);

        int won = game.currentPlayerUnitNum;
        // A roll costs 100 coins. The save started with 150 before the played round, so the price
        // is always affordable here.
        Assert.Equal(before - 100, game.CoinsCount);
        Assert.Equal(before - 100, (int)TestGame.Saved("coinsCount"));
        Assert.Equal("MODEL " + (won + 1), Text("WinModelText"));
        // "NEW" is expected only if the drawn model was locked before the roll, and "TRY AGAIN"
        // for a model already owned.
        Assert.Equal(locked[won] ? "NEW" : "TRY AGAIN", Text("NewModelText"));
        Assert.Equal("model " + (won + 1), TestGame.Label(Engine.Find("WinModelPreview")));
        Assert.Equal(won, (int)TestGame.Saved("currentModel"));
        Assert.False((bool)((Hashtable)((ArrayList)TestGame.Saved("shoppingItems"))[won])["needToBuy"]);

        Player.Tap("RollNextButton");
        Assert.Equal("single avatar: model " + (won + 1), TestGame.Label(game.avatarObject));

        // Any model can be drawn, the last one too.
        bool[] drawn = new bool[GameScene.ModelCount];
        // Calls Roll directly 300 times and records every drawn index. This checks that the draw
        // range reaches the last model index.
        for (int i = 0; i < 300; i++) { game.Roll(Engine.Find("RollBox")); drawn[game.currentPlayerUnitNum] = true; }
        Assert.True(drawn[GameScene.ModelCount - 1]);
    }

    [Fact]
    public void GiftReminderIsScheduledOnLeavingAndCancelledOnReturning()
    {
        TestGame.Launch();
        // Puts the next gift 130.5 minutes (7830 s) ahead. The reminder is expected at 7860 s,
        // which is 131 whole minutes.
        TestGame.Save("nextGiftTime", DateTime.Now.ToOADate() + (2 * 60 + 10.5) / 1440.0);
        MainControllerScript game = TestGame.Launch(fresh: false);
        AndroidNotificationManager notifications = SA_Singleton<AndroidNotificationManager>.instance;
        notifications.CancelAllLocalNotifications();

        Engine.Focus(false);
        Assert.Equal(7860, Assert.Single(notifications.pending).seconds);

        Engine.Focus(true);
        Assert.Empty(notifications.pending);
        // The remaining 130.5 minutes is shown as 2 hours.
        Assert.Equal("2 HOURS TO GET GIFT", game.giftButtonText.text);

        // Once the gift is already due, leaving the game schedules no reminder.
        game.NextGiftTime = DateTime.Now.ToOADate();
        Engine.Focus(false);
        Assert.Empty(notifications.pending);
    }

    [Fact]
    public void GiftTextRoundsHoursAndNamesMinutes()
    {
        MainControllerScript game = TestGame.Launch();
        // Sets the gift time minutes + 0.5 ahead and reads the button text. For example, 149.5
        // minutes gives "2 HOURS" and 150.5 minutes gives "3 HOURS", while 70.5 gives "1 HOUR",
        // 45.5 gives "45 MINUTES" and 1.5 gives "A MINUTE".
        string In(double minutes) { game.NextGiftTime = DateTime.Now.ToOADate() + (minutes + 0.5) / 1440; return game.GetGiftButtonText(); }

        Assert.Equal("FREE GIFT", In(-10));
        Assert.Equal("3 HOURS TO GET GIFT", In(150));
        Assert.Equal("2 HOURS TO GET GIFT", In(149));
        Assert.Equal("1 HOUR TO GET GIFT", In(70));
        Assert.Equal("45 MINUTES TO GET GIFT", In(45));
        Assert.Equal("A MINUTE TO GET GIFT", In(1));
    }

    [Fact]
    public void GiftAndRollMenusStayShutBeforeTheirTime()
    {
        MainControllerScript game = TestGame.Launch();
        // The gift is still an hour away, and 99 coins is one short of the 100 a roll costs, so
        // neither menu may open.
        game.NextGiftTime = DateTime.Now.ToOADate() + 1.0 / 24;
        game.CoinsCount = 99;

        game.ShowGiftMenu();
        game.ShowRollMenu();
        Engine.Run(0.5f);

        Assert.False(game.giftMenu.activeSelf);
        Assert.False(game.rollMenu.activeSelf);
    }
}
