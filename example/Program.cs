// The host's part (what Unity would do): start-up options, the first scene, then one typed command a line.
using System;
using System.IO;
using UnityEngine;

public static class Program
{
    public static int Main(string[] args)
    {
        string prefs = "playerprefs.json";
        bool callPocket = false;
        for (int i = 0; i < args.Length; i++)
        {
            if (args[i] == "--prefs" && i + 1 < args.Length)
                prefs = args[++i];
            else if (args[i] == "--call-pocket")
                callPocket = true;
            else
            {
                Console.WriteLine("Usage: Example [--prefs FILE] [--call-pocket]");
                return 2;
            }
        }

        PlayerPrefs.filePath = Path.GetFullPath(prefs);
        Scenes.Register(callPocket);
        Engine.LoadSceneNow("Login");
        // As in Unity, the first frame runs (Start) before any input.
        Engine.Step(1f / Commands.framesPerSecond);

        string line;
        while (!Engine.QuitRequested && (line = Console.ReadLine()) != null)
            Commands.Run(line);
        if (Engine.QuitRequested)
            Console.WriteLine("Quit");
        return 0;
    }
}
