// The start: plays Unity's part. It registers the two scenes, loads EntryMainMenu, runs frames in
// real time and carries out the commands typed on standard input, one a line:
//   click NAME | key escape | type NAME TEXT | wait SECONDS | pause | resume | show | quit
// Settings: --server-host HOST --server-port PORT --prefs FILE
using System;
using System.Collections.Concurrent;
using System.Diagnostics;
using System.Globalization;
using System.Threading;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace TeenPattiHost
{
    public static class Program
    {
        /// <summary>
        /// About 16.7 milliseconds, so at most 60 frames a second.
        /// </summary>
        const float FrameSeconds = 1f / 60f;

        public static void Main(string[] args)
        {
            // Arguments are read as flag and value pairs. An unknown flag skips its value too, and
            // a trailing flag with no value is ignored. A port that is not an integer makes
            // int.Parse throw before any scene loads.
            for (int i = 0; i + 1 < args.Length; i += 2)
            {
                switch (args[i])
                {
                    case "--server-host":
                        Scenes.ServerHost = args[i + 1];
                        break;
                    case "--server-port":
                        Scenes.ServerPort = int.Parse(args[i + 1]);
                        break;
                    case "--prefs":
                        PlayerPrefs.FilePath = args[i + 1];
                        break;
                }
            }
            // Register must come after the settings, since it copies the server host and port into
            // the game's constants.
            Scenes.Register();
            SceneManager.LoadScene("EntryMainMenu");

            BlockingCollection<string> lines = new BlockingCollection<string>();
            // Standard input is read on its own thread, so a blocking ReadLine never stalls
            // frames. As a background thread it does not keep the process alive, and
            // CompleteAdding at end of input lets the main loop stop once the queue is empty.
            new Thread(() =>
            {
                string line;
                while ((line = Console.ReadLine()) != null)
                {
                    lines.Add(line);
                }
                lines.CompleteAdding();
            }) { IsBackground = true }.Start();

            Stopwatch clock = Stopwatch.StartNew();
            double lastFrame = 0, waitUntil = 0;
            while (!EngineLoop.QuitRequested)
            {
                double now = clock.Elapsed.TotalSeconds;
                // A wait only holds back commands; frames keep running until waitUntil has passed.
                if (now >= waitUntil)
                {
                    if (lines.TryTake(out string line))
                    {
                        waitUntil = Run(line.Trim(), now);
                    }
                    else if (lines.IsCompleted)
                    {
                        // Input has ended and every queued command has been taken, so the host
                        // stops without needing a quit command.
                        break;
                    }
                }
                // Frames run on real elapsed time: the delta passed is the actual gap, for example
                // 0.018 seconds when the loop wakes late, not a fixed 1/60.
                if (now - lastFrame >= FrameSeconds)
                {
                    EngineLoop.RunFrame((float)(now - lastFrame));
                    lastFrame = now;
                }
                // The short sleep keeps the loop from spinning a core while it polls both the
                // queue and the clock.
                Thread.Sleep(2);
            }
            // Quit handlers run before the engine state is reset.
            EngineLoop.RaiseApplicationQuit();
            EngineLoop.Reset();
        }

        /// <summary>Carries out one command; returns the time until which the next must wait.</summary>
        static double Run(string line, double now)
        {
            // The line is split into at most three parts, so "type NAME TEXT" keeps any spaces
            // inside TEXT as one word.
            string[] words = line.Split(' ', 3, StringSplitOptions.RemoveEmptyEntries);
            if (words.Length == 0)
            {
                return now;
            }
            bool done = true;
            switch (words[0])
            {
                case "click":
                    // Takes everything after "click " so that button names with spaces work:
                    // "click Play Now" looks for "Play Now".
                    done = words.Length > 1 && Commands.Click(line.Substring(6).Trim());
                    break;
                case "key":
                    done = words.Length > 1 && Commands.Key(words[1]);
                    break;
                case "type":
                    done = words.Length > 1 && Commands.Type(words[1], words.Length > 2 ? words[2] : "");
                    break;
                case "wait":
                    // Returns a future time instead of now: "wait 1.5" at 10 seconds holds
                    // commands until 11.5. The number is read with the invariant culture, so a dot
                    // is always the decimal mark.
                    return now + double.Parse(words[1], CultureInfo.InvariantCulture);
                case "pause":
                case "resume":
                    EngineLoop.RaiseApplicationPause(words[0] == "pause");
                    break;
                case "show":
                    Console.Write(Commands.Show());
                    Console.Out.Flush();
                    break;
                case "quit":
                    Application.Quit();
                    break;
                default:
                    done = false;
                    break;
            }
            if (!done)
            {
                // A failure is reported and the loop goes on to the next command.
                Console.WriteLine("could not: " + line);
            }
            return now;
        }
    }
}
