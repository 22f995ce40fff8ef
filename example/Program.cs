// The start: the engine's part as a console program. It builds the scene, runs its frames, and takes
// the player's input as typed commands, one a line, printing what shows after each.
using System;
using System.Globalization;
using UnityEngine;

public static class Program
{
    const string Help = "Commands: tap NAME | key left|right | swipe PIXELS | wait SECONDS | focus off|on | menu OBJECT ITEM | quit";

    public static void Main()
    {
        MainControllerScript game = GameScene.Load();
        Console.WriteLine(Help);
        Console.WriteLine(Player.Screen(game));
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            // The line splits into at most two words, so the argument keeps its inner spaces; menu
            // splits it once more, and "menu Shop Buy now" gives object "Shop" and item "Buy now".
            string[] words = line.Trim().Split(' ', 2, StringSplitOptions.RemoveEmptyEntries);
            if (words.Length == 0) continue;
            // End of input also ends the loop.
            if (words[0] == "quit") break;
            string arg = words.Length > 1 ? words[1].Trim() : "";
            bool done;
            switch (words[0])
            {
                case "tap": done = Player.Tap(arg); break;
                case "key": done = arg == "left" || arg == "right"; if (done) Player.Key(arg == "left" ? KeyCode.LeftArrow : KeyCode.RightArrow); break;
                // Numbers parse with the invariant culture, so "0.5" reads the same on any system.
                case "swipe": done = float.TryParse(arg, NumberStyles.Float, CultureInfo.InvariantCulture, out float px) && Player.Swipe(px); break;
                // Waiting steps whole frames of 1/60 s, so 0.5 runs about 30 frames.
                case "wait": done = float.TryParse(arg, NumberStyles.Float, CultureInfo.InvariantCulture, out float s); if (done) Engine.Run(s); break;
                // A frame is stepped after the focus message so its Update runs before the screen
                // prints.
                case "focus": done = arg == "off" || arg == "on"; if (done) { Engine.Focus(arg == "on"); Engine.Step(); } break;
                case "menu": string[] parts = arg.Split(' ', 2); done = parts.Length == 2 && Player.Menu(parts[0], parts[1]); break;
                default: done = false; break;
            }
            // An unknown or failed command prints the help instead of the screen.
            Console.WriteLine(done ? Player.Screen(game) : "Can't do that here. " + Help);
        }
    }
}
