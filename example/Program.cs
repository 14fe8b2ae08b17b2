// The start: registers the two scenes with the engine stand-in, plays scene 0 and reads commands,
// one a line, until the input ends or the game quits.
using System;
using UnityEngine;

public static class Program
{
    public static void Main()
    {
        Boot();
        string line;
        while (!Engine.quit && (line = Console.ReadLine()) != null)
        {
            try
            {
                Commands.Run(line);
            }
            catch (Exception e)
            {
                Console.WriteLine("Cannot " + line + ": " + e.Message);
            }
        }
    }

    public static void Boot()
    {
        Engine.scenes.Clear();
        Engine.Register("Menu", MenuScene.Build);
        Engine.Register("Game2", GameScene.Build);
        Engine.quit = false;
        Engine.Load(0);
    }
}
