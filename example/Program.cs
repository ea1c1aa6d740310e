// The host: starts the player on the build's scenes and turns typed commands into input.
using System;
using System.Globalization;
using StandIn;
using UnityEngine;

/// <summary>
/// Parses flag and value pairs from the command line, configures and starts the player on the
/// scenes and prefabs listed in Scenes.BuildList, then reads standard input line by line and turns
/// each command into the matching Player call. The loop ends when the player has quit, when input
/// runs out or when "quit" arrives. Exit code 2 means bad arguments; 0 means a normal end.
/// </summary>
static class Program
{
    const string Usage = "usage: [--platform Windows|Android|iOS] [--scene NAME] [--data DIR] [--network URL]";

    static int Main(string[] args)
    {
        string platform = "Windows", scene = "Title", data = "data", network = null;
        // Arguments are read in pairs and the loop stops when no value follows, so a trailing flag
        // with no value is ignored. Any unknown flag ends the program with code 2.
        for (int i = 0; i + 1 < args.Length; i += 2)
        {
            switch (args[i])
            {
                case "--platform": platform = args[i + 1]; break;
                case "--scene": scene = args[i + 1]; break;
                case "--data": data = args[i + 1]; break;
                case "--network": network = args[i + 1]; break;
                default:
                    Console.Error.WriteLine(Usage);
                    return 2;
            }
        }

        // Configure runs before Start. Argument and URL format errors from either call are printed
        // with the usage text and end the program with code 2.
        try
        {
            Player.Configure(platform, data, network);
            Player.Start(typeof(Scenes.BuildList).Assembly, Scenes.BuildList.scenes, Scenes.BuildList.prefabs, scene);
        }
        catch (Exception e) when (e is ArgumentException || e is UriFormatException)
        {
            Console.Error.WriteLine(e.Message);
            Console.Error.WriteLine(Usage);
            return 2;
        }

        string line;
        while (!Player.hasQuit && (line = Console.ReadLine()) != null)
        {
            // The line is split into at most three words, so "type a b c" gives "type", "a" and "b
            // c".
            string[] parts = line.Trim().Split(' ', 3, StringSplitOptions.RemoveEmptyEntries);
            if (parts.Length == 0)
                continue;
            // arg keeps everything after the command word, inner spaces included. It is null for a
            // bare command, so commands that parse arg fall into the bad-argument handler.
            string arg = parts.Length > 1 ? line.Trim().Substring(parts[0].Length).Trim() : null;
            try
            {
                switch (parts[0])
                {
                    case "wait": Player.Wait(float.Parse(arg, CultureInfo.InvariantCulture)); break;
                    case "tap": Player.Tap(); break;
                    case "click": Player.Click(arg); break;
                    case "hold": Player.Hold(arg); break;
                    case "release": Player.Release(); break;
                    case "key": Player.Key(Enum.Parse<KeyCode>(arg)); break;
                    case "hold-key": Player.HoldKey(Enum.Parse<KeyCode>(arg)); break;
                    case "release-key": Player.ReleaseKey(Enum.Parse<KeyCode>(arg)); break;
                    // The first word after the command goes first and the remainder second; with
                    // no third word the second argument is an empty string.
                    case "type": Player.Type(parts[1], parts.Length > 2 ? parts[2] : string.Empty); break;
                    case "gui": Player.Gui(arg); break;
                    case "pause": Player.Pause(true); break;
                    case "resume": Player.Pause(false); break;
                    case "screen":
                        Console.WriteLine("--- screen ---");
                        foreach (string s in Player.Screen())
                            Console.WriteLine(s);
                        Console.WriteLine("--- end ---");
                        break;
                    // Returns 0 at once, without any further Player call.
                    case "quit": return 0;
                    default: Console.WriteLine("[Host] unknown command: " + parts[0]); break;
                }
            }
            catch (Exception e) when (e is FormatException || e is ArgumentException || e is ArgumentNullException)
            {
                // Only format and argument errors are caught here; the loop then goes on with the
                // next line.
                Console.WriteLine("[Host] bad argument: " + line);
            }
        }
        return 0;
    }
}
