// The test harness: one game run as the start (stubs/Player) runs it, in a fresh data folder.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using UnityEngine;

[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

public sealed class GameSession : IDisposable
{
    /// <summary>The database file's name, as DataService names it.</summary>
    public static readonly string DbFile = (string)typeof(DataService)
        .GetField("DB_FILENAME", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static).GetValue(null);

    /// <summary>
    /// Resets the engine, points GAME_DATA_PATH at a fresh temp folder, applies the options
    /// ("Type.field=value" settings), fills the tables and builds the first scene.
    /// </summary>
    public GameSession(bool editor = false, string platform = null, params string[] settings)
    {
        Directory.SetCurrentDirectory(RepoRoot());
        Host.Reset();
        DataPath = Path.Combine(Path.GetTempPath(), "game_test_" + Guid.NewGuid().ToString("N"));
        Directory.CreateDirectory(DataPath);
        Environment.SetEnvironmentVariable(Application.DataPathVariable, DataPath);
        Application.logMessageReceived += (condition, stackTrace, type) =>
        {
            if (type == LogType.Error || type == LogType.Exception || type == LogType.Assert)
                Errors.Add(condition);
        };
        var args = new List<string>();
        if (editor)
            args.Add("--editor");
        if (platform != null)
            args.AddRange(new[] { "--platform", platform });
        foreach (string setting in settings)
            args.AddRange(new[] { "--set", setting });
        Program.Boot(args.ToArray());
    }

    /// <summary>The temp data folder (saves, PlayerPrefs, logs).</summary>
    public string DataPath { get; }

    /// <summary>Debug.LogError/LogException messages seen since the start.</summary>
    public List<string> Errors { get; } = new List<string>();

    /// <summary>One or more Player command lines separated by '\n', run as the Player runs them.</summary>
    public void Do(string commands)
    {
        foreach (string line in commands.Split('\n'))
            if (!Program.Run(line))
                break;
    }

    /// <summary>What the `screen` command prints.</summary>
    public string Screen() => Program.ScreenText();

    /// <summary>The active component of that type, or null.</summary>
    public T Find<T>() where T : Component => Host.ActiveComponents(typeof(T)).Cast<T>().FirstOrDefault();

    /// <summary>Runs frames for that many seconds of game time.</summary>
    public void Wait(float seconds) => Host.RunFor(seconds);

    /// <summary>Destroys the scene and deletes the data folder.</summary>
    public void Dispose()
    {
        Host.Reset();
        try
        {
            Directory.Delete(DataPath, true);
        }
        catch (IOException)
        {
        }
        catch (UnauthorizedAccessException)
        {
        }
    }

    /// <summary>The folder holding Game.slnx, above the working folder or above this source file.</summary>
    private static string RepoRoot([CallerFilePath] string source = "")
    {
        foreach (string start in new[] { Directory.GetCurrentDirectory(), Path.GetDirectoryName(source) })
            for (DirectoryInfo d = new DirectoryInfo(start); d != null; d = d.Parent)
                if (File.Exists(Path.Combine(d.FullName, "Game.slnx")))
                    return d.FullName;
        throw new DirectoryNotFoundException("Game.slnx not found above " + Directory.GetCurrentDirectory());
    }
}
