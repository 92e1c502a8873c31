using System;
using UnityEngine;

/// <summary>
/// Starts the game as Unity would: loads the save, builds and wakes the scene, then runs one command
/// a line from standard input (see README.md).
/// </summary>
public static class Program
{
    public static void Main(string[] args)
    {
        Engine.Reset();
        PlayerPrefs.Load(args.Length > 0 ? args[0] : "playerprefs.txt");
        SceneBuilder.Build();

        var host = new Host(Console.Out);
        string line;
        while ((line = Console.ReadLine()) != null && host.Execute(line))
        {
        }
    }
}
