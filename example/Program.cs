/*
 * Reads typed commands line by line, passes each to the scene, and prints either the returned
 * error or the redrawn screen. This goes on until input ends, "quit" is typed or the engine asks
 * to quit. "restart" resets the engine and builds a fresh scene in place of the old one.
 */
using System;
using UnityEngine;

/// <summary>
/// Starts the game as the engine would and plays it from typed commands: see README.md.
/// </summary>
public static class Program
{
    public static void Main(string[] args)
    {
        // An integer first argument seeds Random, so the same seed and the same commands replay
        // the same game.
        if (args.Length > 0 && int.TryParse(args[0], out int seed)) UnityEngine.Random.InitState(seed);
        Console.OutputEncoding = System.Text.Encoding.UTF8;
        Scene scene = Launch();
        string line;
        while (!Engine.QuitRequested && (line = Prompt()) != null)
        {
            line = line.Trim();
            if (line == "quit") break;
            if (line == "restart")
            {
                // The reset comes before Launch so the new scene is built on an empty engine
                // rather than beside the old objects.
                Engine.Reset();
                scene = Launch();
                continue;
            }
            string error = scene.Execute(line);
            Console.WriteLine(error ?? scene.Screen());
        }
    }

    static Scene Launch()
    {
        Scene scene = Scene.Build();
        // Three seconds of frames run before the first screen is printed, so the scripts' Awake
        // and Start have run and their labels are filled.
        Engine.Run(3);
        Console.WriteLine(scene.Screen());
        return scene;
    }

    static string Prompt()
    {
        // The prompt is shown only at a console, so piped input gives output with no prompts in
        // it.
        if (!Console.IsInputRedirected) Console.Write("> ");
        return Console.ReadLine();
    }
}
