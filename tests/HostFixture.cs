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

    /// <summary>Loads FightScene1 on a level, as the level-choose screen does, with these roles owned.</summary>
    protected void Fight(int level, params string[] roles)
    {
        Run("scene MainMenu");
        DataSaveMgr.Instance.AddPlayerRole(roles.Select(r => Assets.Roles[r]).ToList());
        GameResMgr.LocalDataConf.levelConf = Assets.Levels[level];
        Run("scene FightScene1");
    }

    /// <summary>Chooses roles by name in the roster, then starts the battle.</summary>
    protected void Choose(params string[] roles)
    {
        foreach (var r in roles) Run("click " + ChooseCard(r));
        Run("click Canvas/选人/开始战斗");
    }

    protected static string ChooseCard(string role) => "Canvas/选人/角色列表/RoleChooseCard(Clone)#" + Cards("Canvas/选人/角色列表").FindIndex(c => c.GetComponent<RoleChooseCardCo>().roleAbConf.roleName == role);
    protected static string HandCard(string role) => "Canvas/手牌/RoleCard(Clone)#" + Cards("Canvas/手牌").FindIndex(c => c.GetComponent<RoleCardCo>().roleAbConf.roleName == role);
    static List<Transform> Cards(string path) => Shell.Find(path).transform.Cast<Transform>().ToList();

    protected static float Stock(SimResType type) => ResMgr.Instance.resList.First(r => r.simResType == type).resNum;
    protected static void SetStock(SimResType type, float num) => ResMgr.Instance.resList.First(r => r.simResType == type).resNum = num;
    protected static List<GameObject> Team(string tag) => GameObject.FindGameObjectsWithTag(tag).Where(g => g.GetComponent<RoleCo>() != null).ToList();
    protected static string Tile(int col, int row) => $"{Scenes.TileX(col)} {Scenes.TileY(row)}";

    protected static GameObject Find(string path) => Shell.Find(path);
    /// <summary>Components of type T on the object and everything under it, inactive included.</summary>
    protected static List<T> All<T>(string path) => Below(Find(path).transform).Select(t => t.GetComponent<T>()).Where(c => c != null).ToList();
    static IEnumerable<Transform> Below(Transform t) => new[] { t }.Concat(t.Cast<Transform>().SelectMany(Below));
    protected static T Find<T>(string path) => Shell.Find(path).GetComponent<T>();

    protected void NoErrors() => Assert.False(Log.Any(l => l.StartsWith("Exception") || l.StartsWith("Error") || l.StartsWith("error")), string.Join("\n", Log.Where(l => l.StartsWith("Exception") || l.StartsWith("Error") || l.StartsWith("error")).Take(3)));
}
