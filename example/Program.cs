// Starts the game as the phone's engine would and plays it by typed commands, one a line.
using System;
using UnityEngine;

public class Program
{
    /// <summary>
    /// dotnet run --project example [-- --seed N --prefs FILE], then commands on standard input.
    /// </summary>
    static void Main(string[] args)
    {
        int seed = 0;
        string prefsFile = null;
        for (int i = 0; i + 1 < args.Length; i += 2)
        {
            if (args[i] == "--seed")
            {
                seed = int.Parse(args[i + 1]);
            }
            else if (args[i] == "--prefs")
            {
                prefsFile = args[i + 1];
            }
        }
        Game.Start(seed, prefsFile);
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            if (!Game.Command(line))
            {
                return;
            }
        }
        EngineHost.Quit();
    }
}
