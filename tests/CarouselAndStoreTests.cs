/*
 * Tests for the model-selection carousel and the store. Each test launches the game through the
 * test host, acts through simulated taps and swipes, and advances time with Engine.Run. It then
 * checks the visible state: cell scales, texts, buttons and materials. It also checks the data
 * persisted under "shoppingItems" and "currentModel". A model is locked while its item's
 * "needToBuy" flag is true. Purchases succeed only while Prime31.GoogleIAB.SetPaying(true) is in
 * force.
 */
using System.Collections;
using UnityEngine;
using Xunit;

public class CarouselAndStoreTests
{
    static GameObject Model(int i) { return Engine.Find("CellModel" + i); }
    /// <summary>
    /// Reads item i of the persisted "shoppingItems" list and returns its "needToBuy" flag, so true
    /// means model i is still locked in the saved data.
    /// </summary>
    static bool Locked(int i) { return (bool)((Hashtable)((ArrayList)TestGame.Saved("shoppingItems"))[i])["needToBuy"]; }
    static ScrollController Carousel { get { return ScrollController.Instance; } }

    [Fact]
    public void CarouselSnapsWrapsAndBackSavesTheCentredModel()
    {
        // The first launch creates the save, which is then edited to unlock item 2. The relaunch
        // with fresh: false makes the game start from that edited save instead of a new one.
        TestGame.Launch();
        ArrayList items = (ArrayList)TestGame.Saved("shoppingItems");
        ((Hashtable)items[2])["needToBuy"] = false;
        TestGame.Save("shoppingItems", items);
        MainControllerScript game = TestGame.Launch(fresh: false);
        Player.Tap("SelectButton");
        Engine.Run(1);

        // Just after opening the carousel, the centred model 0 is scaled to 1.5 and its neighbour
        // stays at 1. Only the centred model has been turned (y angle above zero).
        Assert.Equal(1.5f, Model(0).transform.localScale.x, 2);
        Assert.Equal(1f, Model(1).transform.localScale.x, 2);
        Assert.True(Model(0).transform.eulerAngles.y > 0);
        Assert.Equal(0, Model(1).transform.eulerAngles.y);

        // A 300 swipe from cell 0 wraps to the last cell, 19. Names are shown one-based ("MODEL
        // 20"), and the locked model shows a price.
        Player.Swipe(300);
        Assert.Equal(19, Carousel.GetCurrentCellNum());
        Assert.Equal("MODEL: MODEL 20", Carousel.modelNameText.text);
        Assert.Equal("19.0 USD", Carousel.modelPriceText.text);
        // Two opposite swipes step 19 → 0 → 1, crossing the wrap point in the other direction.
        Player.Swipe(-300);
        Player.Swipe(-300);

        Assert.Equal(1, Carousel.GetCurrentCellNum());
        Assert.Equal("MODEL: MODEL 2", Carousel.modelNameText.text);
        Assert.True(Carousel.buyButton.activeSelf && !Carousel.backButton.activeSelf);
        Assert.Equal("locked", Model(1).GetComponent<Renderer>().material.name);
        // Centring cell 1 leaves the cell strip shifted left by exactly one cell width, so
        // localPosition.x + cellWidth is 0.
        Assert.Equal(0f, Carousel.cells.transform.localPosition.x + Carousel.cellWidth, 3);
        // Only the last two animator triggers are compared: a hide followed by a select on each
        // snap.
        Assert.Equal(new[] { "hide", "select" }, Carousel.selectionAnimator.triggers.GetRange(Carousel.selectionAnimator.triggers.Count - 2, 2));

        Player.Swipe(-300);
        Assert.Equal("MODEL: MODEL 3", Carousel.modelNameText.text);
        // Model 3 was unlocked through the save, so it shows no price and its own material instead
        // of "locked".
        Assert.Equal("", Carousel.modelPriceText.text);
        Assert.Equal("model 3", Model(2).GetComponent<Renderer>().material.name);
        Player.Tap("BackButton");

        Assert.True(game.mainMenu.activeSelf && !game.selectMenu.activeSelf);
        // Back persists the centred index 2, and the main menu's avatar becomes model 3.
        Assert.Equal(2, (int)TestGame.Saved("currentModel"));
        Assert.Equal("single avatar: model 3", TestGame.Label(game.avatarObject));
    }

    [Fact]
    public void BuyingIsRefusedUnpaidAndOwnsTheModelOncePaid()
    {
        TestGame.Launch();
        Player.Tap("SelectButton");
        Player.Swipe(-300);

        Player.Tap("BuyButton");
        Engine.Run(0.5f);
        // The first buy is made while the store is not paying, so the item stays locked, the buy
        // button stays and touch input is enabled again.
        Assert.True(Locked(1));
        Assert.True(Carousel.buyButton.activeSelf);
        Assert.True(TouchEventSystem.Instance.Enabled);

        // The finally block turns paying back off even if the tap throws, so the setting cannot
        // leak into other tests.
        Prime31.GoogleIAB.SetPaying(true);
        try
        {
            Player.Tap("BuyButton");
            Engine.Run(0.5f);
        }
        finally
        {
            Prime31.GoogleIAB.SetPaying(false);
        }
        Assert.False(Locked(1));
        Assert.True(Carousel.backButton.activeSelf && !Carousel.buyButton.activeSelf);
        Assert.Equal("model 2", Model(1).GetComponent<Renderer>().material.name);
        Assert.True(TouchEventSystem.Instance.Enabled);
    }

    [Fact]
    public void RestoreUnlocksWhatTheStoreOwnsAndNothingElse()
    {
        TestGame.Launch();
        Prime31.GoogleIAB.SetPaying(true);
        // Buys model 2 directly while paying, then launches again so the store holds the purchase
        // while the save does not.
        ShoppingArray.Instance.PurchaseModel(2, null);
        Prime31.GoogleIAB.SetPaying(false);
        TestGame.Launch();
        Player.Tap("SelectButton");
        Assert.True(Locked(2));

        Player.Tap("RestorePurchasesButton");
        Engine.Run(0.5f);

        // Restore unlocks only model 2, which the store owns, and leaves model 3 locked. It also
        // updates the carousel cell's DescriptionInfo and clears that item's price.
        Assert.False(Locked(2));
        Assert.True(Locked(3));
        Assert.False(Model(2).GetComponent<DescriptionInfo>().needToBuy);
        Assert.Equal("", (string)((Hashtable)ShoppingArray.Instance.GetShoppingItems()[2])["price"]);
    }
}
