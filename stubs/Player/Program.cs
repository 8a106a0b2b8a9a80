// Start for a person: plays the part of the Unity player. It loads the first scene's start object (GameMain),
// runs frames and reads the typed commands (see README) from standard input until `quit` or its end. A script's
// name as argument (`-- NetTest`) loads it as its test scene held it: on an object made as a prefab's (its inspector
// values from InspectorValues.json), after GameMain's boot objects.
using System;
using UnityEngine;

static class Program
{
    static void Main(string[] args)
    {
        new GameObject("GameMain").AddComponent<GameMain>();
        Engine.Wait(2f);
        if (args.Length > 0) ((GameObject)GameObject.Instantiate(Resources.Load(args[0]))).AddComponent(args[0]);
        Console.WriteLine(PlayerCommands.Run("help"));
        string line;
        while ((line = Console.ReadLine()) != null && line.Trim() != "quit")
        {
            if (line.Trim().Length > 0)
            {
                Console.WriteLine(PlayerCommands.Run(line));
                Engine.Wait(0.2f);
            }
        }
        Environment.Exit(0);
    }
}
