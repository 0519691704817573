using System;
using UnityEngine;

/// <summary>
/// Boots the game and runs the typed commands of standard input until it ends or the game quits.
/// </summary>
public static class Program
{
    public static void Main()
    {
        Commands.Boot();
        string line;
        while (!Engine.quitRequested && (line = Console.In.ReadLine()) != null)
        {
            string result = Commands.Execute(line);
            if (!string.IsNullOrEmpty(result))
            {
                Console.WriteLine(result);
            }
        }
    }
}
