// The start: plays Unity's part. Loads scene 0 (the loading screen), which moves on to the main
// scene, then passes the player's typed commands (see README.md) until quit or the input closes.
using System;
using UnityEngine;

public static class Program
{
    public static void Main(string[] args)
    {
        Console.OutputEncoding = System.Text.Encoding.UTF8;
        Scenes.Register();
        Engine.LoadScene(0);
        foreach (string line in Player.Changes(new System.Collections.Generic.SortedDictionary<string, string>(), Player.Screen()))
        {
            Console.WriteLine(line);
        }
        string command;
        while ((command = Console.ReadLine()) != null)
        {
            Console.WriteLine("> " + command);
            if (!Player.Run(command, Console.WriteLine))
            {
                return;
            }
        }
        Engine.Call(Application.Quit);
    }
}
