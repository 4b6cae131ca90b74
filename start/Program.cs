using System;
using System.Globalization;
using UnityEngine;

/// <summary>
/// Starts the farm on the engine stand-in: loads the main scene on the save file, runs frames for
/// the given seconds (or until the game quits), saves, and prints the main screen's four texts.
/// Usage: Start [seconds] [save file]
/// </summary>
public static class Program
{
    public static void Main(string[] args)
    {
        float seconds = args.Length > 0 ? float.Parse(args[0], CultureInfo.InvariantCulture) : 10;
        string save = args.Length > 1 ? args[1] : "farm.save";
        var scene = MainScene.Launch(save);
        EngineHost.Run(seconds);
        PlayerPrefs.Save();
        Console.WriteLine("Level " + scene.txtLevel.text + "  Exp " + scene.txtExp.text + "  Gold " + scene.txtGold.text + "  Gem " + scene.txtGem.text);
    }
}
