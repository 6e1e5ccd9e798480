using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Starts the program as the README does, on a fresh data folder; fails when a script threw.</summary>
public abstract class SceneTest : IDisposable
{
    protected readonly string Data = Directory.CreateTempSubdirectory("sandbox").FullName;

    protected SceneTest() : this(false) { }

    protected SceneTest(bool mobile)
    {
        Engine.Exceptions = 0;
        Load._newGame = 0;
        Program.Start(Data, mobile);
    }

    protected static string Run(params string[] commands) => string.Concat(commands.Select(Program.Execute));

    protected static T Get<T>(string name) => GameObject.Find(name).GetComponent<T>();

    public void Dispose()
    {
        Directory.Delete(Data, true);
        Assert.Equal(0, Engine.Exceptions);
    }
}
