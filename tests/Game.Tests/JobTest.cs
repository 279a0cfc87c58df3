// Shared set-up of the job tests: a fresh server stand-in on a loopback port, a fresh engine and data folder, the
// app's language put back afterwards, and the example's scene registration.
using System;
using System.IO;
using GameServer;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public abstract class JobTest : IDisposable
{
    protected readonly ServerApp.Handle Server;
    // The app's language, put back after the test.
    readonly string language = AllSetting.SettingVelvimex.Language;

    static JobTest()
    {
        Scenes.RegisterAll();
    }

    protected JobTest(int tickMs = 1000, string dataFile = null)
    {
        Server = ServerApp.Start("http://127.0.0.1:0", dataFile, tickMs);
        Host.Reset();
        Host.ServerUrl = Server.Url;
        Host.Platform = RuntimePlatform.Android;
        Host.PersistentDataPath = Path.Combine(Path.GetTempPath(), "game-tests", Guid.NewGuid().ToString("N"));
        Directory.CreateDirectory(Host.PersistentDataPath);
    }

    public virtual void Dispose()
    {
        Host.Reset();
        Server.Dispose();
        AllSetting.SettingVelvimex.Language = language;
    }

    /// <summary>A copy of the server stand-in's data with one text replaced, for a server started from it.</summary>
    protected static string EditedData(string oldText, string newText)
    {
        string file = Path.Combine(Path.GetTempPath(), "game-tests", Guid.NewGuid().ToString("N") + ".json");
        Directory.CreateDirectory(Path.GetDirectoryName(file));
        File.WriteAllText(file, File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "data.json")).Replace(oldText, newText));
        return file;
    }

    /// <summary>Runs frames until the condition holds; fails the test when it never does.</summary>
    protected static void Until(Func<bool> done, string what, float maxGameSeconds = 60)
    {
        Assert.True(Host.RunUntil(done, maxGameSeconds), "timed out waiting for " + what + "\n" + Host.Screen());
    }

    /// <summary>Does what the example's typed command does (tap, type, focus ...).</summary>
    protected static string Do(string command)
    {
        return Program.Run(command.Split(' ', 3, StringSplitOptions.RemoveEmptyEntries));
    }

    protected static string TextOf(string nameOrPath)
    {
        return GameObject.Find(nameOrPath)?.GetComponent<Text>()?.text;
    }
}
