// The host: boots the game from its launch scene and plays the engine's part, one command a line
// from standard input (see README.md).
using System;
using System.Globalization;
using UnityEngine;

public static class Program
{
    public static void Main(string[] args)
    {
        Host.Start(args.Length > 0 ? args[0] : "save");
        Console.WriteLine(Host.TopWindow());
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            var parts = line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
            if (parts.Length == 0) continue;
            // Parsed with the invariant culture, so "0.5" reads the same under any locale. A
            // missing or non-numeric argument throws and ends the host.
            float Arg(int i) => float.Parse(parts[i], CultureInfo.InvariantCulture);
            switch (parts[0])
            {
                case "wait": Host.Wait(Arg(1)); break;
                // The name is the whole rest of the line after "tap ", so it may hold spaces.
                case "tap": if (!Host.Tap(line.Trim().Substring(4))) Console.WriteLine($"no active, interactable '{line.Trim().Substring(4)}' to tap"); break;
                case "down": Host.Pointer(Arg(1), Arg(2), true); break;
                case "move": Host.Pointer(Arg(1), Arg(2), true); break;
                case "up": Host.Pointer(Arg(1), Arg(2), false); break;
                case "focus": Host.Focus(parts.Length > 1 && parts[1] == "1"); break;
                case "screen": Console.Write(Host.Screen()); break;
                case "quit": Host.Quit(); return;
                // The continue skips the window print and the quit check below.
                default: Console.WriteLine("commands: wait S | tap NAME[#N] | down X Y | move X Y | up X Y | focus 0|1 | screen | quit"); continue;
            }
            Console.WriteLine(Host.TopWindow());
            if (Application.QuitRequested) { Console.WriteLine("the game quit"); break; }
        }
        Host.Quit();
    }
}
