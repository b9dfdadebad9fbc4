using System;
using System.IO;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Plays the game as host/ builds it, in a save folder of its own.</summary>
public abstract class Play : IDisposable
{
    protected readonly string SaveFile = Path.Combine(Directory.CreateTempSubdirectory().FullName, "saveFile.tiny");

    protected Play()
    {
        Environment.SetEnvironmentVariable("PERSISTENT_DATA_PATH", Path.GetDirectoryName(SaveFile));
        UnityEngine.Random.InitState(7);
    }

    /// <summary>No script threw: Unity would have logged it as an error.</summary>
    public void Dispose() => Assert.Empty(Engine.Errors);

    /// <summary>Scene 0, then two seconds of frames into the Game scene and its first frame.</summary>
    protected void StartGame(string save = null)
    {
        if (save != null)
            File.WriteAllText(SaveFile, save);
        Host.Start();
        Engine.Run(2);
        Engine.Frame();
    }

    protected static Hero Hero => Game.Current.myHero;
    protected static T Find<T>() where T : Object => Object.FindObjectOfType<T>();

    protected static void Do(params string[] commands)
    {
        foreach (var command in commands)
            Host.Execute(command, TextWriter.Null);
    }

    protected static void RunUntil(Func<bool> done, float seconds = 20)
    {
        for (int i = 0; i < seconds * 60 && !done(); i++)
            Engine.Frame();
        Assert.True(done());
    }

    /// <summary>From now on only that prefab of the Controller spawns: 0 enemy, 1 chest, 2 background item.</summary>
    protected static Controller SpawnOnly(int prefab)
    {
        var controller = Find<Controller>();
        controller.Spawnables = new[] { controller.Spawnables[prefab] };
        return controller;
    }

    protected static GameObject ItemIn(int slot) => Find<Inventory>().slots[slot].GetComponentInChildren<ItemData>()?.gameObject;
    protected static GameObject UseButton => Find<ItemPreview>().transform.GetChild(1).gameObject;
}
