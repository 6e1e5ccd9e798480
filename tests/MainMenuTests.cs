/*
 * Lets the main menu's world stream chunks, then checks that both the foreground and background
 * roots hold chunks with tiles. It then drives Program.Main with standard input to check that a
 * malformed command is reported and that the next command still runs.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.Tilemaps;
using Xunit;

public class MainMenuTests : SceneTest
{
    [Fact]
    public void TheMenuWorldStreamsChunksWithTilesInForegroundAndBackground()
    {
        Run("wait 3");

        foreach (var root in new[] { "ChunkRoot", "BackGroundChunkRoot" })
        {
            var chunks = GameObject.FindGameObjectWithTag(root).transform.Cast<Transform>().ToList();
            Assert.NotEmpty(chunks);
            Assert.Contains(chunks, c => c.GetComponentInChildren<Tilemap>().GetTile(new Vector3Int(0, 0, 0)) != null);
        }

        var output = new StringWriter();
        // "key D x" gives a duration that is not a number; "click Start" afterwards must still
        // reach scene 2.
        Console.SetIn(new StringReader("key D x\nclick Start\n"));
        Console.SetOut(output);
        Program.Main(new[] { "--data", Data });
        // Standard output is set back to the console so later output is not captured into the
        // StringWriter.
        Console.SetOut(new StreamWriter(Console.OpenStandardOutput()) { AutoFlush = true });
        Assert.Contains("'x'", output.ToString()); // a number that isn't one is told, nothing is held, the next command runs
        Assert.False(Input.GetKey(KeyCode.D));
        Assert.Equal(2, Engine.Scene);
    }
}
