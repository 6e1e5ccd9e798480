/*
 * Plays whole games through the command runner and checks terrain layers, chunk streaming to
 * files, saving and reloading, player movement and animation, pausing, parallax and, in
 * MobileTests, the on-screen controls. Helpers turn a chunk's tiles and a chunk's trees into
 * strings, so a world read before a step can be compared with the world read after it. Time passes
 * only through "wait" and timed "key" commands, so every distance and velocity checked follows
 * from those durations.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

public class GameTests : SceneTest
{
    static Transform Player => GameObject.FindGameObjectWithTag("Player").transform;

    /// <summary>
    /// A chunk is 16 by 16 cells, read row by row: index i is cell (i % 16, i / 16), so i = 17 is
    /// (1, 1). An empty cell gives an empty field, which keeps all 256 places in the string.
    /// </summary>
    static string ChunkTiles(Chunk chunk) => string.Join(",", Enumerable.Range(0, 256).Select(i => chunk._chunk.GetTile(new Vector3Int(i % 16, i / 16, 0))?.name));

    /// <summary>
    /// Tree positions are sorted as strings, so the order of the children in the tree root does not
    /// affect the comparison.
    /// </summary>
    static string Trees(int chunkX) => string.Join(";", GameObject.FindGameObjectWithTag("ChunkRoot").transform.Cast<Transform>()
        .Where(c => c.GetComponent<Chunk>()._position.x == chunkX).SelectMany(c => c.GetComponent<Chunk>()._treeRoot.transform.Cast<Transform>())
        .Select(t => t.position.ToString()).OrderBy(p => p));

    [Fact]
    public void ANewGameGeneratesLayeredGroundFromASavedSeedAndThePlayerLandsOnIt()
    {
        Play();
        var g = Get<Generation>("Generation");
        Assert.Equal(g.seed, SaveSystem.LoadSeed(1)._seed);

        for (int x = -32; x < 48; x++)
        {
            int surface = g.GetMapHeight(x);
            Assert.Equal("", TileAt(x, surface));
            Assert.Equal("Grass", TileAt(x, surface - 1));
            Assert.Contains(TileAt(x, surface - 2), new[] { "Dirt", "Stone" });
            for (int depth = 2; depth < 48; depth++)
            {
                var tile = TileAt(x, surface - depth);
                // Depth is counted down from the surface cell: Dirt appears only above depth 10,
                // Coal only from 4 to 59, Iron only from 20 down, and an empty cell only from
                // depth 7 down. Any other named tile may lie at any depth.
                Assert.True(tile == "Dirt" ? depth < 10 : tile == "Coal" ? depth >= 4 && depth < 60 : tile == "Iron" ? depth >= 20 : tile != "" || depth >= 7, $"{tile} at depth {depth}");
            }
        }
        var trees = GameObject.FindGameObjectWithTag("ChunkRoot").transform.Cast<Transform>().SelectMany(c => c.GetComponent<Chunk>()._treeRoot.transform.Cast<Transform>()).ToList();
        Assert.NotEmpty(trees);
        // Each tree stands on Grass seven cells below its position.
        Assert.All(trees, t => Assert.Equal("Grass", TileAt((int)t.position.x, (int)t.position.y - 7)));

        // The player's feet are taken as 0.9 below its position. They must rest between the
        // surface and two cells above it at the rounded x.
        var feet = Player.position.y - 0.9f;
        Assert.True(Get<PlayerMovement>("Player")._isGrounded);
        Assert.InRange(feet - g.GetMapHeight((int)MathF.Round(Player.position.x)), -0.01f, 2.01f);
    }

    [Fact]
    public void WalkingAwayUnloadsChunksToFilesAndWalkingBackLoadsTheSameTiles()
    {
        Play();
        var left = ChunkAt(-48, 48);
        var tiles = ChunkTiles(left);

        Run("key D+Space+LeftShift 6");

        // The test uses == null, not Assert.Null, because Unity's overloaded equality makes a
        // destroyed component compare equal to null.
        Assert.True(left == null);
        // Unloading writes the chunk to a file in slot one's MapData1 folder.
        Assert.True(File.Exists(Path.Combine(Data, "MapData1", "000001.-48,480")));
        Assert.NotNull(ChunkAt(64, 48));

        // The extra wait gives the chunk time to load again before its tiles are compared with
        // those taken at the start.
        Run("key A+Space+LeftShift 10", "wait 1");

        Assert.Equal(tiles, ChunkTiles(ChunkAt(-48, 48)));
    }

    [Fact]
    public void SavingFromThePauseMenuBringsBackTheSameWorldAndPlayerAndEachSlotHasItsOwn()
    {
        Play();
        Run("key D+Space 1", "wait 1.5");
        var g = Get<Generation>("Generation");
        // The world and the player's position are taken after a short walk, so the save holds a
        // changed position.
        var (seed, tiles, trees, position) = (g.seed, ChunkTiles(ChunkAt(0, 48)), Trees(0), Player.position);
        var start = Get<LoadManager>("LoadManager");
        var (startX, startY) = (start._startX, start._startY);

        Run("key Escape", "click SaveAndMenu", "click Start", "click Slot1", "click Play");

        Assert.Equal(position.x, Player.position.x);
        // The saved x comes back exactly, while y comes back between 0.9 and 1.01 higher than the
        // saved y.
        Assert.InRange(Player.position.y - position.y, 0.9f, 1.01f);
        Run("wait 2");
        Assert.Equal(seed, Get<Generation>("Generation").seed);
        Assert.Equal(tiles, ChunkTiles(ChunkAt(0, 48)));
        Assert.Equal(trees, Trees(0));
        Assert.Equal((startX, startY), (Get<LoadManager>("LoadManager")._startX, Get<LoadManager>("LoadManager")._startY));

        Run("key Escape", "click SaveAndMenu");
        // A second slot generates its own seed, and slot one's saved seed is left untouched.
        Play(2);
        Assert.NotEqual(seed, Get<Generation>("Generation").seed);
        Assert.Equal(seed, SaveSystem.LoadSeed(1)._seed);
    }

    [Fact]
    public void ThePlayerWalksRunsTurnsAndJumpsOnlyFromTheGroundWearingTheSlotsLook()
    {
        // The look is made green for all parts before the game is created, so the new slot starts
        // with it.
        Run("click Start", "click Create", "click EditLook", "click AllParts", "type ColorField #00FF00", "wait 0.05", "click SaveLook", "click Close",
            "type NameField A", "click Save", "click Slot1", "click Play", "wait 2");
        var anim = Get<Animator>("Player");
        var body = Get<Rigidbody2D>("Player");
        Assert.Equal(new Color(0, 1, 0), Get<SpriteRenderer>("Player/Body").color);
        // A desktop start has no joystick; MobileTests starts with one.
        Assert.Null(GameObject.Find("Joystick"));

        Run("key D 0.1");
        Assert.True(anim.GetBool("Walk"));
        Run("key LeftShift+D 0.1");
        // Holding Shift turns Walk off and Run on; both are never set at once.
        Assert.True(anim.GetBool("Run") && !anim.GetBool("Walk"));
        Run("key A 0.1");
        // Walking left mirrors the player by setting localScale.x to -1.
        Assert.Equal(-1, Player.localScale.x);
        Run("wait 0.5");
        Assert.False(anim.GetBool("Run") || anim.GetBool("Walk"));

        Run("key Space");
        Assert.True(anim.GetBool("Jump") && body.velocity.y > 10);
        Run("wait 0.3", "key Space");
        // A second Space 0.3 s into the jump does not push the upward speed back above 10, so
        // there is no jump from the air.
        Assert.True(body.velocity.y < 10);
        Run("wait 1.5");
        Assert.False(anim.GetBool("Jump"));

        // Each move starts from a jump, so ground friction plays no part in the distance. The
        // first run walks and the second runs for the same 0.3 s.
        float x = Player.position.x;
        Run("key Space", "key D 0.3");
        float walked = Player.position.x - x;
        Run("wait 1.5");
        x = Player.position.x;
        Run("key Space", "key LeftShift+D 0.3");
        Assert.InRange(walked, 1.5f, 2);
        Assert.InRange(Player.position.x - x, 1.3f * walked, 1.7f * walked); // 1.5 times, give or take a fixed step
    }

    [Fact]
    public void EscapePausesTimeAndResumesAndQuitEndsTheProgram()
    {
        Play();
        var pa = Get<PlayerAnims>("Player");
        // Escape is pressed during a jump. While paused, holding D must not move the player, and
        // _jump1 must not become true.
        Run("key Space", "key Escape");
        Assert.NotNull(GameObject.Find("PausePanel"));
        var position = Player.position;

        Run("key D 1");
        Assert.Equal(position, Player.position);
        Assert.False(pa._jump1);

        // _jump1 turns true only once time runs again after the pause.
        Run("key Escape", "wait 0.45");
        Assert.Null(GameObject.Find("PausePanel"));
        Assert.True(pa._jump1);

        // The Resume button unpauses as Escape does.
        Run("key Escape", "click Resume", "key D 0.3");
        Assert.NotEqual(position.x, Player.position.x);

        Run("key Escape", "click QuitGame");
        Assert.True(Engine.Quitting);
    }

    [Fact]
    public void ParallaxLayersFollowTheCameraByTheirFactorsAndWrapByTheirLength()
    {
        Play();
        var camera = Camera.main.transform;
        var hills = Get<Transform>("Hills");
        // At the start, the Hills layer sits at half the camera's x and at -6 plus 0.7 times the
        // camera's y.
        Assert.Equal(camera.position.x * 0.5f, hills.position.x, 3);
        Assert.Equal(-6 + camera.position.y * 0.7f, hills.position.y, 3);

        Run("key D+Space+LeftShift 7");

        Assert.InRange(camera.position.x, 40, 114);
        // After the run the layer has moved ahead by 37 beyond half the camera's x; with the
        // camera at 80, hills x is 37 + 40 = 77.
        Assert.Equal(37 + camera.position.x * 0.5f, hills.position.x, 3);
    }
}

public class MobileTests : SceneTest
{
    /// <summary>
    /// Passing true starts the program in mobile mode, with on-screen controls.
    /// </summary>
    public MobileTests() : base(true) { }

    [Fact]
    public void TheJoystickMovesThePlayerAndTheJumpButtonJumps()
    {
        Play();
        var player = GameObject.FindGameObjectWithTag("Player").transform;
        float x = player.position.x;

        // The joystick is pressed at (200, 200) and dragged 100 to the right while the jump button
        // is held.
        Run("pointer JumpButton down", "pointer Joystick down 200 200", "pointer Joystick drag 300 200", "wait 0.3");

        Assert.True(player.GetComponent<Animator>().GetBool("Jump"));
        Assert.InRange(player.position.x - x, 1.5f, 2);
        Run("pointer Joystick up", "pointer JumpButton up", "wait 0.1");
        // Letting go of the joystick sets the horizontal speed to exactly 0 within 0.1 s.
        Assert.Equal(0, player.GetComponent<Rigidbody2D>().velocity.x);
    }
}
