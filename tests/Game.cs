using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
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
    public static void Launch(params (string key, int value)[] saved) => Launch("EN", saved);

    public static void Launch(string lang, params (string key, int value)[] saved)
    {
        PlayerPrefs.DeleteAll();
        if (lang != null) PlayerPrefs.SetString("GameLang", lang);
        foreach (var (key, value) in saved) PlayerPrefs.SetInt(key, value);
        Player.Boot(Scenes.BuildList);
        Player.Run(1.2f);
    }

    public static void Click(string id) => Player.Click(Player.Find(id) ?? throw new Exception("no UI object " + id));
    public static void Click(float x, float y) => Player.Click(new Vector2(x, y));
    public static bool Shown(string id) => Player.Find(id) != null;
    public static string Text(string id) => Player.Find(id).GetComponent<Text>().text;
    public static Color Colour(string id) => Player.Find(id).GetComponent<Graphic>().color;

    /// <summary>Chooses the panel entry, clicks the entry tile and lets the blend end.</summary>
    public static void Spawn(string entry, float x, float y)
    {
        Click(entry);
        Click(x, y);
        Player.Run(0.5f);
    }

    /// <summary>Selects the cube at from, clicks to and lets the slide end.</summary>
    public static void Slide(Vector2 from, Vector2 to)
    {
        Player.Click(from);
        Player.Click(to);
        Player.Run(2);
    }

    /// <summary>The cubes on the board, by position.</summary>
    public static Dictionary<Vector2, Color> Cubes() =>
        GameObject.FindGameObjectsWithTag("Player").ToDictionary(c => (Vector2)c.transform.position, c => c.GetComponent<SpriteRenderer>().color);
    public static int Scene => UnityEngine.SceneManagement.SceneManager.GetActiveScene().buildIndex;
}
