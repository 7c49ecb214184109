using System;
using System.IO;
using System.Reflection;
using System.Runtime.CompilerServices;
using UnityEngine;

/// <summary>
/// Puts the engine stand-in back to an empty world, with the repo root as the current directory
/// (the game reads Assets/ from there) and a fresh PlayerPrefs file.
/// </summary>
public static class TestWorld
{
    public static readonly string Root = FindRoot();

    public static void Reset()
    {
        Directory.SetCurrentDirectory(Root);
        Host.Reset();
        PlayerPrefs.FilePath = Path.Combine(Path.GetTempPath(), "prefs-" + Guid.NewGuid().ToString("N") + ".json");
        VelbeTec.Singleton<GameSave>.Destroy();
        // The game's statics start over as in a new run.
        typeof(GameManager).GetField("hasInited", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, false);
        GameManager.SkipHomeMenuFlag = false;
        UIEditMain.TryPlayFlag = false;
        UIEditMain.firstEnter = false;
        UIEditMain.LastEditBoard = "";
        UIEditMain.LastEditCommand = "";
        UIEditMain.LastEditPairs = 6;
        UIEditMain.LastEditLevel = 1;
    }

    static string FindRoot([CallerFilePath] string file = "")
    {
        return Path.GetDirectoryName(Path.GetDirectoryName(file));
    }
}
