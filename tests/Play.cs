using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Runs the game as the player does: a fresh launch from the menu, then the player's commands.
public static class Play
{
    public static StringWriter printed;

    // prefs such as "Coins=500 Ball1=1" are saved before the launch
    public static string Start(string prefs = "", string promo = "missing.xml")
    {
        PlayerPrefs.DeleteAll();
        foreach (string p in prefs.Split(' ', StringSplitOptions.RemoveEmptyEntries))
            PlayerPrefs.SetInt(p.Split('=')[0], int.Parse(p.Split('=')[1]));
        PlayServices.I.Logout();
        printed = new StringWriter();
        Console.SetOut(printed);
        Program.Launch(promo);
        return Program.Screen();
    }

    // the screen after the commands
    public static string Do(params string[] commands)
    {
        foreach (string c in commands)
            printed.Write(Program.Command(c));
        return Program.Screen();
    }

    public static string Hole(string hole = "1", string ball = "Ball0") => Do("click " + hole, "click " + ball, "key");

    // the meter runs for the given seconds, then the ball rolls until it stops
    public static string Shot(string meter) => Do("click Shoot", "wait " + meter, "click Shoot", "wait 9");

    public static string Win() => Shot("0.4");
}
