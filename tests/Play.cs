/*
 * Gives each test a fresh game: its constructor sets up a save file with a unique name, empties
 * the Play Games records and launches. Dispose deletes the file.
 */
using System;
using System.IO;
using GooglePlayGames;
using UnityEngine;

/// <summary>Launches the game as the start does, with the save in a file of the test's own.</summary>
public abstract class Play : IDisposable
{
    protected readonly string save = Path.Combine(Path.GetTempPath(), "playerprefs-" + Guid.NewGuid() + ".txt");
    protected readonly Datasheet datasheet = new Datasheet();

    protected Play()
    {
        // The platform instance is shared by every test, so earlier reports are cleared first.
        PlayGamesPlatform.Instance.achievements.Clear();
        PlayGamesPlatform.Instance.leaderboards.Clear();
        Launch();
    }

    protected void Launch() { Host.Launch(save); }

    protected static void Run(params string[] commands)
    {
        foreach (var command in commands) Host.Run(command);
    }

    protected static T Find<T>() where T : UnityEngine.Object { return UnityEngine.Object.FindObjectsOfType<T>()[0]; }

    protected static MainMenu Menu { get { return Find<MainMenu>(); } }

    public void Dispose() { File.Delete(save); }
}
