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
    }
}
