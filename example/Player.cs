// The engine's part: the player's input, fed to the engine as the device would, and what the screen
// shows, read back as text.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using TMPro;
using UnityEngine;

/// <summary>
/// Drives the game as a player would and reports what it shows. Tap, Swipe and Key push mouse or
/// key input through Input, then advance the engine with Engine.Step or Engine.Run, so the game's
/// own Update calls see that input on later frames. Menu calls methods marked with ContextMenu
/// through reflection, without stepping the engine. Screen turns the active menus and the road near
/// the unit into lines of text, and uses Shown for each menu's buttons and texts.
/// </summary>
public static class Player
{
    /// <summary>A tap on the named active object: the mouse goes down on it and up a frame later.</summary>
    public static bool Tap(string name)
    {
        // The name must match exactly, and only objects with a BoxCollider count, because the
        // press aims at that collider's centre. The first match found wins.
        GameObject target = Engine.All(true).FirstOrDefault(g => g.name == name && g.GetComponent<BoxCollider>() != null);
        if (target == null) return false;
        Input.Press(Camera.main.WorldToScreenPoint(target.transform.position + target.GetComponent<BoxCollider>().center));
        // Press and release fall on separate frames, so GetMouseButtonDown sees one press.
        // Run(0.1f) then lets the tap's effects play out.
        Engine.Step();
        Input.Release();
        Engine.Run(0.1f);
        return true;
    }

    public static void Key(KeyCode key)
    {
        Input.PressKey(key);
        Engine.Step();
    }

    /// <summary>A drag across the carousel, in screen pixels (negative to the left), then the release.</summary>
    public static bool Swipe(float pixels)
    {
        GameObject carousel = Engine.All(true).FirstOrDefault(g => g.GetComponent<ScrollController>() != null);
        if (carousel == null) return false;
        Vector3 start = Camera.main.WorldToScreenPoint(carousel.transform.position);
        Input.Press(start);
        Engine.Step();
        // There is one move per 10 pixels, and at least one. For example, -250 gives 25 moves of
        // -10 each, and 5 gives a single move of 5.
        int steps = Math.Max(1, (int)Math.Abs(pixels) / 10);
        for (int i = 1; i <= steps; i++)
        {
            Input.Move(start + Vector3.right * (pixels * i / steps));
            Engine.Step();
        }
        Input.Release();
        Engine.Run(1.5f);
        return true;
    }

    /// <summary>Runs an editor context-menu item of the named object.</summary>
    public static bool Menu(string objectName, string item)
    {
        GameObject target = Engine.Find(objectName);
        // A missing object gives an empty list, so Menu returns false instead of throwing. Every
        // matching method on every component runs, including non-public ones.
        var calls = target == null ? new List<(Component, MethodInfo)>() : (from c in target.GetComponents<Component>()
            from m in c.GetType().GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
            where m.GetCustomAttribute<ContextMenu>()?.menuItem == item select (c, m)).ToList();
        foreach (var (component, method) in calls) method.Invoke(component, null);
        return calls.Count > 0;
    }

    /// <summary>What shows: the active menus with their buttons and texts, and the road during a run.</summary>
    public static string Screen(MainControllerScript game)
    {
        List<string> lines = new List<string>();
        GameObject[] menus = { game.mainMenu, game.gameMenu, game.pauseScreen, game.failMenu, game.giftMenu, game.rollMenu, game.selectMenu };
        // Menus are listed in this array's order, and only those active in the hierarchy.
        foreach (GameObject menu in menus.Where(m => m.activeInHierarchy))
            lines.Add(menu.name + ": " + string.Join(" ", Shown(menu)));
        if (game.failMenu.activeInHierarchy)
            lines.Add("Scores: " + string.Join(" ", Shown(game.totalScores)));
        BoxScript unit = Engine.All(true).Select(g => g.GetComponent<BoxScript>()).FirstOrDefault(b => b != null);
        if (unit != null)
        {
            float z = unit.transform.position.z;
            lines.Add(string.Format("Road: unit at x={0:0.#}", unit.transform.position.x));
            // Only sets from 1 unit behind to 15 units ahead of the unit are listed, nearest
            // first, with z relative to the unit. A child counts only if it is active and has a
            // collider. Children whose names start with a digit print as blocks, and all others
            // print as coins.
            foreach (GameObject set in Engine.All(true).Where(g => g.GetComponent<SetMovementScript>() != null && g.transform.position.z > z - 1 && g.transform.position.z < z + 15).OrderBy(g => g.transform.position.z))
                lines.Add(string.Format("  set {0} at z={1:0.0}:{2}", set.transform.Find("NumberOfSet").GetComponent<TextMeshPro>().text, set.transform.position.z - z,
                    string.Concat(Engine.Tree(set).Where(c => c != set && c.activeSelf && c.GetComponent<BoxCollider>() != null).Select(c => string.Format(" {0} x={1:0.#} z={2:0.#}", char.IsDigit(c.name[0]) ? "block" : "coin", c.transform.position.x, c.transform.position.z - z)))));
        }
        // A screen with nothing to report still returns one line.
        if (lines.Count == 0) lines.Add("(no menu shows)");
        return string.Join(Environment.NewLine, lines);
    }

    static IEnumerable<string> Shown(GameObject menu)
    {
        foreach (GameObject go in Engine.Tree(menu).Where(g => g.activeInHierarchy))
        {
            // Touchable objects print as [name], except names ending in Half. Texts that are empty
            // are skipped.
            if (go.GetComponent<OnTouchScript>() != null && !go.name.EndsWith("Half")) yield return "[" + go.name + "]";
            TextMeshPro text = go.GetComponent<TextMeshPro>();
            if (text != null && text.text != "") yield return go.name + "=\"" + text.text + "\"";
        }
    }
}
