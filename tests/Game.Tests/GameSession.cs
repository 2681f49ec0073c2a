// The test harness: one game run as the start (stubs/Player) runs it, in a fresh data folder.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using UnityEngine;

[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

public sealed class GameSession : IDisposable
{
    /// <summary>The database file's name, as DataService names it.</summary>
    public static readonly string DbFile = (string)typeof(DataService)
        .GetField("DB_FILENAME", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null);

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
            Logs.Add(condition);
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

    /// <summary>Every message logged since the start.</summary>
    public List<string> Logs { get; } = new List<string>();

    /// <summary>One or more Player command lines separated by '\n', run as the Player runs them.</summary>
    public void Do(string commands)
    {
        foreach (string line in commands.Split('\n'))
            if (!Program.Run(line))
                break;
    }

    /// <summary>The messages logged while the commands run.</summary>
    public List<string> Logged(string commands)
    {
        int from = Logs.Count;
        Do(commands);
        return Logs.GetRange(from, Logs.Count - from);
    }

    /// <summary>Main menu → slot 1 → character creation under that name → the main game, on the morning of day 1.</summary>
    public GameSession NewGame(string nickname = "Bob")
    {
        Do("click MainMenuCanvas.startGameButton\nclick SaveSlotWindow._newGameButton\n" +
           "type CharacterCreationCanvas.characterName " + nickname + "\nclick CharacterCreationCanvas.StartButton\nwait 2");
        return this;
    }

    /// <summary>A new game as GameManager starts it, in the scene at hand, in its first phase (a game with no phase is empty and never loads).</summary>
    public static Game StartGame()
    {
        GameManager.Instance.StartNewGame("Tester", DatabaseManager.Instance.DataService.GetAllAvatar()[0], DifficultyLevel.NORMAL);
        GameManager.Instance.Game.GamePhase = GamePhase.StartDay;
        return GameManager.Instance.Game;
    }

    /// <summary>The value of a (private) field.</summary>
    public static T Field<T>(object owner, string name)
    {
        for (Type t = owner.GetType(); t != null; t = t.BaseType)
            if (t.GetField(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly) is FieldInfo f)
                return (T)f.GetValue(owner);
        throw new MissingFieldException(owner.GetType().Name, name);
    }

    /// <summary>True while the Animator beside the active T is in that state.</summary>
    public bool In<T>(string state) where T : Component => Find<T>().GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).IsName(state);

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
