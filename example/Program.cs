using System;
using UnityEngine;

/// <summary>The start: loads the scene, then runs one frame after each typed command.</summary>
public static class Program
{
    public static void Main()
    {
        Engine.Load();
        string line;
        while ((line = Console.ReadLine()) != null && line.Trim() != "quit") Engine.Frame();
    }
}
