/*
 * Points PlayerPrefs at a file beside the executable and starts the scene named by the first
 * argument, or startscreen. It then passes each input line to Player.Command until input ends or a
 * quit is requested, printing every non-empty reply.
 */
using System;
using System.IO;
using UnityEngine;

/// <summary>The player: starts a scene and runs the commands read from standard input.</summary>
public static class Program
{
    public static void Main(string[] args)
    {
        PlayerPrefs.UseFile(Path.Combine(AppContext.BaseDirectory, "PlayerPrefs.txt"));
        try
        {
            Player.Start(args.Length > 0 ? args[0] : "startscreen");
        }
        catch (ArgumentException ex)
        {
            // An unknown scene name ends the run with this line.
            Console.WriteLine("error: " + ex.Message);
            return;
        }
        for (string line = Console.ReadLine(); line != null && !Engine.QuitRequested; line = Console.ReadLine())
        {
            string reply = Player.Command(line);
            if (reply.Length > 0) Console.WriteLine(reply);
        }
    }
}
