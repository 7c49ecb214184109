using System;
using System.IO;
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
    }

    static string FindRoot([CallerFilePath] string file = "")
    {
        return Path.GetDirectoryName(Path.GetDirectoryName(file));
    }
}
