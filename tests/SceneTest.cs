using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Starts the program as the README does, on a fresh data folder, with the random generator at seed 1 so each test
/// plays the same world and spawns; fails when a script threw.</summary>
public abstract class SceneTest : IDisposable
{
    /// <summary>
    /// Each test gets its own temporary folder, which Dispose deletes.
    /// </summary>
    protected readonly string Data = Directory.CreateTempSubdirectory("sandbox").FullName;

    protected SceneTest() : this(false) { }

    protected SceneTest(bool mobile)
    {
        // These statics outlive a test, so they are reset here. Tests run one at a time because
        // they share this state.
        Engine.Exceptions = 0;
        Load._newGame = 0;
        UnityEngine.Random.InitState(1);
        Program.Start(Data, mobile);
    }

    protected static string Run(params string[] commands) => string.Concat(commands.Select(Program.Execute));

    /// <summary>
    /// Throws NullReferenceException when no active object has the name.
    /// </summary>
    protected static T Get<T>(string name) => GameObject.Find(name).GetComponent<T>();

    /// <summary>From the main menu: names a new game in the slot and plays it.</summary>
    protected static void Play(int slot = 1)
    {
        Run("click Start", "click Slot" + slot, "click Create", "type NameField Game" + slot, "click Save", "click Slot" + slot, "click Play", "wait 2");
        Assert.Equal(3, Engine.Scene);
    }

    /// <summary>
    /// A chunk covers 16 cells from its position; one at 0 holds x 0 to 15.
    /// </summary>
    protected static Chunk ChunkAt(int x, int y)
        => GameObject.FindGameObjectWithTag("ChunkRoot").transform.Cast<Transform>().Select(t => t.GetComponent<Chunk>())
            .FirstOrDefault(c => x >= c._position.x && x < c._position.x + 16 && y >= c._position.y && y < c._position.y + 16);

    /// <summary>The tile's name at a world cell of the loaded foreground chunks, "" for none.</summary>
    protected static string TileAt(int x, int y)
    {
        var chunk = ChunkAt(x, y);
        // Throws when no loaded chunk holds the cell.
        return chunk._chunk.GetTile(new Vector3Int(x - chunk._position.x, y - chunk._position.y, 0))?.name ?? "";
    }

    public void Dispose()
    {
        // Deletes the folder first so it goes even when the exception check fails.
        Directory.Delete(Data, true);
        Assert.Equal(0, Engine.Exceptions);
    }
}
