using UnityEngine;
using Xunit;

public class GenerationTests
{
    [Fact]
    public void PerlinEligibilityRefusesTilesOutsideTheirDepthBandAndFillers()
    {
        var g = new GameObject("Generation").AddComponent<Generation>();
        var tile = new Vector3Int(3, 40, 0); // 10 below a surface at 50

        Assert.False(g.CheckPerlinEligibility(tile, 12, 30, 0.1f, 0, 50)); // too shallow for the band
        // Depth 10 with a maximum of 10 is refused, so the maximum is exclusive. Depth is 50 − 40
        // = 10.
        Assert.False(g.CheckPerlinEligibility(tile, 0, 10, 0.1f, 0, 50)); // depthMax is outside the band
        Assert.True(g.CheckPerlinEligibility(tile, 5, 30, 0.1f, 0, 50)); // in the band, any noise reaches level 0
        Assert.False(g.CheckPerlinEligibility(tile, 5, 30, 0, 0, 50)); // a filler: no noise to check
    }
}
