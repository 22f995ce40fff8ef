/*
 * Writes several value types into the standard user defaults, saves them, drops the loaded
 * instance with TestGame.Forget and reads the values back from a new instance. It checks that an
 * int, a double with a fraction, a bool, a string containing & and angle brackets, and a list of
 * hashtables all come back equal.
 */
using System.Collections;
using Xunit;

public class UserDefaultsTests
{
    [Fact]
    public void SavedProgressSurvivesARestart()
    {
        ELNETROUserDefaults defaults = ELNETROUserDefaults.standardUserDefaults;
        defaults.clearUserDefaults();
        ArrayList items = new ArrayList { new Hashtable { { "needToBuy", true }, { "productId", "p1" }, { "price", "1.0 USD" } } };
        defaults.setObjectForKey("coinsCount", 42);
        defaults.setObjectForKey("nextGiftTime", 46000.125);
        defaults.setObjectForKey("needSingleTutorial", false);
        defaults.setObjectForKey("name", "a & <b>");
        defaults.setObjectForKey("shoppingItems", items);
        defaults.synchronize();

        // Set through one call and saved through another, as over an existing file.
        ELNETROUserDefaults.standardUserDefaults.setObjectForKey("coinsCount", 43);
        ELNETROUserDefaults.standardUserDefaults.synchronize();

        // Forget makes the next standardUserDefaults access build a new instance, so the values
        // read after it must come from what was saved.
        TestGame.Forget(typeof(ELNETROUserDefaults));
        ELNETROUserDefaults reloaded = ELNETROUserDefaults.standardUserDefaults;

        Assert.Equal(43, (int)reloaded.objectForKey("coinsCount"));
        Assert.Equal(46000.125, (double)reloaded.objectForKey("nextGiftTime"));
        Assert.False((bool)reloaded.objectForKey("needSingleTutorial"));
        Assert.Equal("a & <b>", (string)reloaded.objectForKey("name"));
        Hashtable item = (Hashtable)((ArrayList)reloaded.objectForKey("shoppingItems"))[0];
        Assert.True((bool)item["needToBuy"]);
        Assert.Equal("1.0 USD", (string)item["price"]);
    }
}
