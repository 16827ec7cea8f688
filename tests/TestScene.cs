using System;
using System.IO;
using System.Reflection;
using UnityEngine;
using Xunit;

// The game's statics and the engine's frame loop are shared, so the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Starts a run through the same setup as the host: a fresh profile, the selections, GameScene through LoadingPage.
public static class TestScene
{
    static readonly string PrefsPath = Path.Combine(Path.GetTempPath(), "game-test-prefs-" + Environment.ProcessId + ".txt");

    public static void Start(int level = 1, int hero = 101, bool endless = false, bool newPlayer = false)
    {
        ResetSingletons();
        Program.Setup(level, hero, endless, newPlayer, PrefsPath);
        Assert.True(Program.RunUntilStarted(), "the run did not start");
    }

    public static void Run(float seconds)
    {
        PlayerLoop.Run(seconds);
    }

    // Plain singletons (SingletonBase<T>, e.g. PlayerData, FlyBombManager) would outlive a test: forget them.
    static void ResetSingletons()
    {
        foreach (Type t in typeof(GameController).Assembly.GetTypes())
        {
            Type b = t.BaseType;
            if (b == null || !b.IsGenericType || b.GetGenericTypeDefinition() != typeof(SingletonBase<>)) continue;
            FieldInfo f = b.GetField("instance", BindingFlags.NonPublic | BindingFlags.Static);
            if (f != null) f.SetValue(null, null);
        }
    }
}
