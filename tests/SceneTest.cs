using System.IO;
using UnityEngine;
using Xunit;

// The engine state is static, as in Unity: one test at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Each test starts the program afresh: a clean engine, no preferences, the menu scene.</summary>
public abstract class SceneTest
{
    static readonly string prefs = Path.Combine(Path.GetTempPath(), "ragdoll-tests-playerprefs.txt");

    protected SceneTest()
    {
        Engine.Reset();
        PlayerPrefs.EngineLoad(prefs);
        PlayerPrefs.DeleteAll();
        Program.Start();
    }

    /// <summary>A new start of the program, which reads the preferences from their file.</summary>
    protected static void Restart()
    {
        PlayerPrefs.EngineLoad(prefs);
        Program.Start();
    }

    protected static bool Run(params string[] commands)
    {
        foreach (var command in commands)
            if (!Program.Execute(command)) return false;
        return true;
    }

    protected static GameObject Find(string name) => Program.Find(name);
    protected static SpriteRenderer Sprite(string path) => Find(path).GetComponent<SpriteRenderer>();

    /// <summary>Hits every part of the enemy hard enough to kill it.</summary>
    protected static void HitAllParts(string enemy)
    {
        foreach (var part in new[] { "head", "torso", "armL", "armR", "legL", "legR" }) Run("hit armR " + enemy + "/" + part + " 20");
    }
}
