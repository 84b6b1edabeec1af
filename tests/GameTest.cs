using System;
using System.IO;
using UnityEngine;
using Xunit;

// The engine stand-in is one world per process: tests take turns.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test starts from an empty world with its own save folder, and fails on an exception the
/// engine would only have logged.
/// </summary>
public abstract class GameTest : IDisposable
{
    readonly string saveFolder = Path.Combine(Path.GetTempPath(), "game-tests-" + Guid.NewGuid().ToString("N"));

    protected GameTest()
    {
        Environment.SetEnvironmentVariable("GAME_DATA_DIR", saveFolder);
        EngineHost.Reset();
    }

    public void Dispose()
    {
        string[] errors = EngineHost.log.FindAll(line => line.StartsWith("Error: ") && !line.Contains("Could not read the saved") && !line.StartsWith("Error: Achievement Unlocked: ")).ToArray();
        EngineHost.Reset();
        if (Directory.Exists(saveFolder))
        {
            Directory.Delete(saveFolder, true);
        }
        Assert.Empty(errors);
    }

    protected static string SavePath(string id)
    {
        return Path.Combine(Application.persistentDataPath, id + ".xml");
    }
}
