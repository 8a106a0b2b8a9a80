// Start for a person: plays the part of the Unity player. It loads the first scene's start object (GameMain),
// runs frames and reads the typed commands of DESIGN rule 7 from standard input until `quit` or its end.
using System;
using UnityEngine;

static class Program
{
    static void Main()
    {
        new GameObject("GameMain").AddComponent<GameMain>();
        Engine.Wait(2f);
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
