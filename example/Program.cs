// The host: does the engine's part for a player. It starts the scene Start (or the scene named on
// the command line), then reads commands, one a line, from standard input (see Host.Run).
using System;
using UnityEngine;

public static class Program
{
    public static void Main(string[] args)
    {
        Host.Start(args.Length > 0 ? args[0] : "Start");
        string line;
        while (!Engine.QuitRequested && (line = Console.ReadLine()) != null)
        {
            if (line.Trim().Length == 0) continue;
            Console.WriteLine("> " + line.Trim());
            if (!Host.Run(line, Console.Out)) break;
        }
        if (Engine.QuitRequested) Console.WriteLine("(the game quit)");
    }
}
