// The start: a console program that does Unity's part. It builds scene 0 (menu), runs the player loop in 1/60 s
// frames, and takes typed commands from standard input (see Commands and README.md).
using System;
using System.IO;
using UnityEngine;

/// <summary>
/// Parses the command-line options into the prefs file path and an optional platform, then runs the
/// commands read from standard input one line at a time until input ends or a quit command runs,
/// and saves the prefs on both ways out.
/// </summary>
public static class Program
{
    public static int Main(string[] args)
    {
        string prefs = "game.prefs";
        string platform = null;
        for (int i = 0; i < args.Length; i++)
        {
            switch (args[i])
            {
                // The guard means an option given last, with no value after it, falls through to
                // the default case and exits with code 2.
                case "--prefs" when i + 1 < args.Length: prefs = args[++i]; break;
                case "--platform" when i + 1 < args.Length: platform = args[++i]; break;
                case "-h":
                case "--help":
                    Console.WriteLine("usage: dotnet run --project host -- [--prefs FILE] [--platform Android]");
                    Console.WriteLine(Commands.Help);
                    return 0;
                default:
                    Console.Error.WriteLine("unknown option '" + args[i] + "'; usage: [--prefs FILE] [--platform Android]");
                    return 2;
            }
        }

        // A relative name is resolved against the current directory at start-up, so the default is
        // game.prefs in that directory.
        PlayerPrefs.FilePath = Path.GetFullPath(prefs);
        if (platform != null)
        {
            // The match ignores case, so "android" selects the Android value.
            if (!Enum.TryParse(platform, true, out RuntimePlatform p))
            {
                Console.Error.WriteLine("unknown platform '" + platform + "'");
                return 2;
            }
            Application.SetPlatform(p);
        }

        Commands.Start();
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            // Blank or whitespace-only lines are neither echoed nor run.
            if (line.Trim().Length == 0) continue;
            Console.WriteLine("> " + line.Trim());
            string output = Commands.Run(line);
            if (output.Length > 0) Console.WriteLine(output);
            // The quit test comes after Run, so the quit command's own output is still printed
            // before the loop ends.
            if (Commands.IsQuit(line)) break;
        }
        PlayerPrefs.Save();
        return 0;
    }
}
