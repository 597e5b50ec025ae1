using System;
using System.IO;
using UnityEngine;
using Xunit;

// Engine state is static, so tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Launches the start program's build list with given saved progress, as a player would.</summary>
static class Game
{
    static Game()
    {
        Environment.SetEnvironmentVariable("PLAYERPREFS_FILE", Path.Combine(Path.GetTempPath(), "cube-puzzle-tests-" + Environment.ProcessId));
    }

    /// <summary>Clears saved progress, saves the given ints in English, boots and waits past the splash.</summary>
    public static void Launch(params (string key, int value)[] saved)
    {
        PlayerPrefs.DeleteAll();
        PlayerPrefs.SetString("GameLang", "EN");
        foreach (var (key, value) in saved) PlayerPrefs.SetInt(key, value);
        Player.Boot(Scenes.BuildList);
        Player.Run(1.2f);
    }

    public static void Click(string id) => Player.Click(Player.Find(id) ?? throw new Exception("no UI object " + id));
    public static void Click(float x, float y) => Player.Click(new Vector2(x, y));
    public static bool Shown(string id) => Player.Find(id) != null;
    public static int Scene => UnityEngine.SceneManagement.SceneManager.GetActiveScene().buildIndex;
}
