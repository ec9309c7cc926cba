using System;
using UnityEngine;

/// <summary>
/// The start: plays the engine's part. Registers the scenes, loads "Menu", then steps the game
/// while it reads typed commands; the end of input quits through Application.Quit.
/// </summary>
public static class Program
{
    public static void Main()
    {
        Scenes.Register();
        Engine.LoadScene("Menu");
        Engine.Step();
        Host host = new Host(Console.Out);
        string line;
        while (Engine.Running && (line = Console.ReadLine()) != null)
            host.Run(line);
        if (Engine.Running) Application.Quit();
    }
}
