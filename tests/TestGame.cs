using System.IO;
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
        foreach (System.Type t in new[] { typeof(ShoppingArray), typeof(TouchEventSystem) })
            t.GetField("_instance", BindingFlags.Static | BindingFlags.NonPublic).SetValue(null, null);
        return GameScene.Load();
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
}
