using System;
using System.IO;
using System.Linq;
using System.Reflection;
using TMPro;
using UnityEngine;

// Launches the game as the start does, on the scene it builds, and reads back what shows.
static class TestGame
{
    public static string SavedFile { get { return Path.Combine(Application.persistentDataPath, "userdefaults.dat"); } }

    /// <summary>A new launch: the game's singletons start anew, over the saved file unless fresh.</summary>
    public static MainControllerScript Launch(bool fresh = true)
    {
        if (fresh) File.Delete(SavedFile);
        foreach (System.Type t in new[] { typeof(ELNETROUserDefaults), typeof(ShoppingArray), typeof(TouchEventSystem) })
            Forget(t);
        return GameScene.Load();
    }

    /// <summary>Drops a singleton, so that its next use makes it anew, as at a new launch.</summary>
    public static void Forget(System.Type singleton)
    {
        singleton.GetField("_instance", BindingFlags.Static | BindingFlags.NonPublic).SetValue(null, null);
    }

    public static object Saved(string key) { return ELNETROUserDefaults.standardUserDefaults.objectForKey(key); }

    public static void Save(string key, object value)
    {
        ELNETROUserDefaults defaults = ELNETROUserDefaults.standardUserDefaults;
        defaults.setObjectForKey(key, value);
        defaults.synchronize();
    }

    public static string Label(GameObject holder)
    {
        return holder.transform.GetChild(holder.transform.childCount - 1).Find("Label").GetComponent<TextMeshPro>().text;
    }

    /// <summary>Runs frames until done() holds, for at most the given game seconds.</summary>
    public static bool RunUntil(Func<bool> done, float seconds)
    {
        for (float t = 0; t < seconds && !done(); t += Engine.FrameTime) Engine.Step();
        return done();
    }

    public static BoxScript Unit { get { return Engine.All(true).Select(g => g.GetComponent<BoxScript>()).FirstOrDefault(b => b != null); } }

    /// <summary>The recycled set that shows this number, if any.</summary>
    public static GameObject SetNumbered(int number)
    {
        return Engine.All(true).FirstOrDefault(g => g.transform.Find("NumberOfSet")?.GetComponent<TextMeshPro>().text == number.ToString());
    }

    /// <summary>Taps play and runs until the unit's controls are joined.</summary>
    public static BoxScript Play()
    {
        Player.Tap("PlayButton");
        RunUntil(() => Unit != null, 3);
        Engine.Run(Unit.GetComponent<MainUnitController>().mainUnitEmergingTime + 0.1f);
        return Unit;
    }

    /// <summary>Plays a run in the middle lane until the fail menu shows.</summary>
    public static void PlayUntilGameOver(MainControllerScript game)
    {
        Play();
        RunUntil(() => game.failMenu.activeSelf, 30);
    }

    /// <summary>What the game and the stand-ins log while the action runs.</summary>
    public static string Logged(Action action)
    {
        TextWriter console = Console.Out;
        StringWriter log = new StringWriter();
        Console.SetOut(log);
        try { action(); }
        finally { Console.SetOut(console); }
        return log.ToString();
    }
}
