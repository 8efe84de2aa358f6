using System;
using UnityEngine;

/// <summary>The start: builds the scene, runs its first frame, then takes one command a line.</summary>
public static class Program
{
    public static void Main()
    {
        Scene.Build();
        Engine.Frame();
        Console.WriteLine("Bowling is running; type 'help' for the commands.");
        while (!Engine.quitRequested && Commands.Run(Console.ReadLine() ?? "quit")) { }
    }
}
