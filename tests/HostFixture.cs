using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test starts the host's engine on a fresh save folder and loads a scene through the host's
/// builders, typing the same commands a player would.
/// </summary>
public abstract class HostTest : IDisposable
{
    protected readonly List<string> Log = new List<string>();
    protected readonly Shell Shell;
    readonly string saveDir = Path.Combine(Path.GetTempPath(), "game-tests-" + Guid.NewGuid().ToString("N"));

    protected HostTest()
    {
        Game.Setup();
        Application.persistentDataPath = saveDir;
        Debug.logger = Log.Add;
        UnityEngine.Random.InitState(1);
        Shell = new Shell(Log.Add);
        GameResMgr.LocalDataConf.levelConf = Assets.Levels[0];
    }

    public void Dispose()
    {
        Time.timeScale = 1;
        if (Directory.Exists(saveDir)) Directory.Delete(saveDir, true);
    }

    protected void Run(params string[] lines)
    {
        foreach (var l in lines) Shell.Execute(l);
    }

    protected static GameObject Find(string path) => Shell.Find(path);
    protected static T Find<T>(string path) => Shell.Find(path).GetComponent<T>();

    protected void NoErrors() => Assert.DoesNotContain(Log, l => l.StartsWith("Exception") || l.StartsWith("Error") || l.StartsWith("error"));
}
