// The start: registers the scenes, loads "Game" and hands standard input to the engine stand-in.
using System;
using UnityEngine;
using UnityEngine.SceneManagement;

public static class Program
{
    public static void Main()
    {
        Scenes.Register();
        SceneManager.LoadScene("Game");
        Host.Frame(); // the scene loads at the end of this frame
        Host.Frame(); // Start runs: top bar and home screen
        Host.Run(Console.In, Console.Out);
    }
}
