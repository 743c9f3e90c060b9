using System;
using UnityEngine;

/// <summary>
/// The start: registers the assets, loads the first scene (MainMenu unless one is named) and reads
/// commands from standard input, one a line.
/// </summary>
public static class Program
{
    public static void Main(string[] args)
    {
        Console.OutputEncoding = System.Text.Encoding.UTF8;
        Game.Setup();
        var shell = new Shell(Console.WriteLine);
        shell.Execute("scene " + (args.Length > 0 ? args[0] : "MainMenu"));
        Console.WriteLine($"scene {EngineLoop.activeScene} loaded; type commands (see README), quit to end");
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            Console.WriteLine("> " + line);
            if (!shell.Execute(line)) break;
        }
    }
}

/// <summary>
/// Unity's project settings (layers, collision matrix, script order is the builders' creation
/// order), the assets of Assets/Resources and the scene builders.
/// </summary>
public static class Game
{
    static bool ready;

    public static void Setup()
    {
        if (ready) return;
        ready = true;
        string[] layers = { "Ground", "Role", "SimBuild", "Bullet", "Line" };
        for (int i = 0; i < layers.Length; i++) LayerMask.layerNames[8 + i] = layers[i];
        // Bullets and the lines (loss line, boundaries) only meet roles.
        foreach (var l in new[] { "Bullet", "Line" })
            for (int other = 0; other < 32; other++)
                if (other != LayerMask.NameToLayer("Role")) Physics.IgnoreLayerCollision(LayerMask.NameToLayer(l), other);
        EngineLoop.creatingAssets = true;
        try { Assets.Register(); }
        finally { EngineLoop.creatingAssets = false; }
        EngineLoop.sceneBuilder = Scenes.Build;
    }
}
