using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

// The engine stand-in is global, so the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Starts the game as the host does: memory-only prefs, a fixed random seed, the host's own scene
/// builders and typed commands.
/// </summary>
static class TestGame
{
    /// <summary>A player on the menu (scene 0) with the given prefs; no prefs is a first start.</summary>
    public static void Menu(params (string key, int value)[] prefs)
    {
        PlayerPrefs.FilePath = null;
        PlayerPrefs.DeleteAll();
        foreach (var p in prefs)
        {
            PlayerPrefs.SetInt(p.key, p.value);
        }
        Application.SetPlatform(RuntimePlatform.WindowsPlayer);
        Random.Seed(1);
        Commands.Start();
    }

    /// <summary>
    /// Map idmap's gameplay (scene 1), reached from scene 0 as the level button does, with the
    /// tutorial done unless firstRun.
    /// </summary>
    public static void Play(int idmap = 0, bool firstRun = false, params (string key, int value)[] prefs)
    {
        Menu(prefs.Concat(new[] { ("Idmap", idmap), ("Tutorial", firstRun ? 0 : 1) }).ToArray());
        SceneManager.LoadScene(1);
        Engine.Step();
    }

    /// <summary>Runs typed commands, one a line, and returns what they printed.</summary>
    public static string Run(params string[] lines)
    {
        return string.Join("\n", lines.Select(Commands.Run));
    }

    /// <summary>The live GameObject whose name or path ends with name, active or not.</summary>
    public static GameObject Go(string name)
    {
        return Engine.AllObjects.First(g => g.name == name || Commands.Path(g).EndsWith("/" + name));
    }

    public static T Get<T>(string name) where T : Component
    {
        return Go(name).GetComponent<T>();
    }
}
