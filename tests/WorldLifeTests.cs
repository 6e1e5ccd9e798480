/*
 * Plays the game scene through scripted input and checks the day cycle: the sun's orbit around the
 * player, a global light that fades per second rather than per frame, stars and torch radius at
 * night, and the saved sun time. Other tests cover the held torch's flame animation, night enemies
 * that approach, take sword hits and leave by day, a tree felled by axe hits, and the pickaxe
 * animation timing. Each test starts with Play, then feeds commands to Run or steps single frames
 * with Engine.Frame, reading component fields found by name or tag.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.Experimental.Rendering.Universal;
using Xunit;

public class WorldLifeTests : SceneTest
{
    static Transform Player => GameObject.FindGameObjectWithTag("Player").transform;
    static float Intensity(string light) => Get<Light2D>(light).intensity;
    /// <summary>
    /// Outer radius of the light under the first child of the eighth held item, index 7.
    /// </summary>
    static float TorchRadius => Get<HoldingItem>("Player")._holdingItems[7].transform.GetChild(0).GetComponent<Light2D>().pointLightOuterRadius;
    static bool StarsShown => GameObject.Find("StarLayer1") != null;

    /// <summary>
    /// Collects every tree under each chunk's tree root, across all chunks below the object tagged
    /// ChunkRoot.
    /// </summary>
    static List<Transform> Trees() => GameObject.FindGameObjectWithTag("ChunkRoot").transform.Cast<Transform>()
        .SelectMany(c => c.GetComponent<Chunk>()._treeRoot.transform.Cast<Transform>()).ToList();

    /// <summary>Walks (jumping where it is stuck) until the player stands within 0.3 of x.</summary>
    static void WalkTo(float x)
    {
        for (int i = 0; i < 200 && Math.Abs(x - Player.position.x) > 0.3f; i++)
        {
            float before = Player.position.x;
            // Each step is a 0.05 s key press, capped at 200, and every tenth step adds Space so
            // the player jumps when stuck.
            Run((x > before ? "key D" : "key A") + (i % 10 == 9 ? "+Space" : "") + " 0.05");
        }
        Run("wait 1");
    }

    [Fact]
    public void TheSunCirclesTheLightsFollowDayAndNightAndTheSkyIsSaved()
    {
        Play();
        Run("click Slot1", "click Slot1", "key Space", "key D 0.4", "wait 0.5");
        var sm = Get<SunMovement>("SunMovement");
        var torch = GameObject.Find("ItemsRoot").transform.GetChild(0).GetComponentInChildren<Light2D>();
        // The sun sits on an ellipse centred on the player's x, radius 40 across and 60 up, at
        // angle _timeCounter, checked to one decimal.
        Assert.Equal(Mathf.Cos(sm._timeCounter) * 40 + Player.position.x, sm._sun.transform.position.x, 1);
        Assert.Equal(Mathf.Sin(sm._timeCounter) * 60, sm._sun.transform.position.y, 1);
        Assert.False(StarsShown);

        // Holding T for 0.45 s moves the angle to about pi (2.8 to 3.1), where sine is near zero
        // and the sun is level with the player.
        Run("key T 0.45");
        Assert.InRange(sm._timeCounter, 2.8f, 3.1f);
        float dusk = Intensity("GlobalLight");
        Run("wait 1");
        float fading = dusk - Intensity("GlobalLight");
        Application.targetFrameRate = 30; // the light fades by the second, not by the frame
        Run("wait 1");
        Application.targetFrameRate = 60;
        // The drop over the second second, at half the frame rate, must stay within 10% of the
        // first second's drop.
        Assert.InRange(dusk - fading - Intensity("GlobalLight"), fading * 0.9f, fading * 1.1f);
        Run("wait 6");
        Assert.True(Intensity("GlobalLight") < 0.4f && StarsShown);
        // The first item under ItemsRoot, placed by the Slot1 clicks, widens past 15 at night just
        // like the player's torch.
        Assert.True(TorchRadius > 15 && torch.pointLightOuterRadius > 15);

        Run("key T 0.42", "wait 10");
        Assert.True(Intensity("GlobalLight") > 0.9f && !StarsShown);
        // 2 is the daytime radius.
        Assert.Equal(2, torch.pointLightOuterRadius);

        Run("key T 0.2", "wait 0.05");
        Assert.Equal(1, Intensity("GlobalLight"));
        float time = sm._timeCounter;

        // Saving to the menu and reloading slot 1 must restore the angle, with the light data
        // written under Data/Light1.
        Run("key Escape", "click SaveAndMenu", "click Start", "click Slot1", "click Play");
        Assert.Equal(time, Get<SunMovement>("SunMovement")._timeCounter, 1);
        Assert.Equal(1, SaveSystem.LoadLight(1, false)._sunLight);
        Assert.True(File.Exists(Path.Combine(Data, "Light1", "lightDataTrue")));
    }

    [Fact]
    public void TheTorchShowsOneFlameAtATimeAndItsLightFlickers()
    {
        Play();
        var flames = Get<TorchAnim>("Player/HeldTorch")._anims;
        var frames = new List<(string flame, float radius)>();
        for (int i = 0; i < 60; i++)
        {
            Engine.Frame();
            // Exactly one flame is active on every frame.
            Assert.Single(flames, f => f.activeSelf);
            frames.Add((flames.Single(f => f.activeSelf).name, TorchRadius));
        }

        // The sky light sets the radius (2 by day) each frame; the torch's 0.2 s ticks change it, up and down.
        Assert.InRange(frames.Count(f => f.radius != 2), 4, 5);
        Assert.Contains(frames, f => f.radius > 2);
        Assert.Contains(frames, f => f.radius < 2);
        var changes = frames.Zip(frames.Skip(1)).Where(p => p.First.flame != p.Second.flame).ToList();
        Assert.True(changes.Count >= 2);
        // The frame after each flame switch shows a radius other than 2, so the switch and the
        // flicker share one tick.
        Assert.All(changes, p => Assert.NotEqual(2, p.Second.radius));
    }

    [Fact]
    public void EnemiesComeAtNightWalkToThePlayerDieOfFourSwordHitsAndGoByDay()
    {
        Play();
        var enemies = GameObject.Find("Enemies").transform;
        Run("key T 0.7");
        Assert.True(Get<SunMovement>("SunMovement")._sun.transform.position.y < -30);
        while (enemies.childCount == 0) Engine.Frame();
        var first = enemies.GetChild(0);
        // Spawns within 30.5 of the player and on the ground height at its integer x.
        Assert.InRange(first.position.x - Player.position.x, -30.5f, 30.5f);
        Assert.Equal(Get<Generation>("Generation").GetMapHeight((int)first.position.x), first.position.y);

        Transform near = null;
        // Polls up to 60 half-second waits for an enemy within 1 unit of the player.
        for (int i = 0; i < 60 && near == null; i++)
        {
            Run("wait 0.5");
            near = enemies.Cast<Transform>().FirstOrDefault(e => Math.Abs(e.position.x - Player.position.x) < 1);
        }
        Assert.NotNull(near);
        var enemy = near.GetComponent<SpriteRenderer>();

        Run("click Slot7", "click Sword", "wait 0.45");
        // A hit tints the enemy orange, then 0.3 s later it returns to (0, 0.6, 0).
        Assert.Equal(new Color(1, 0.6f, 0), enemy.color);
        Run("wait 0.3");
        Assert.Equal(new Color(0, 0.6f, 0), enemy.color);
        Run("click Sword", "wait 0.6", "click Sword", "wait 0.6");
        Assert.True(enemy);
        Run("click Sword", "wait 0.6");
        // The fourth hit destroys it, and a destroyed Unity object converts to false.
        Assert.False(enemy);
        Run("wait 8");
        Assert.All(enemies.Cast<Transform>(), e => Assert.InRange(Engine.Running(e.GetComponent<EnemyScript>()), 1, 2)); // its speed and one idle

        Run("key T 0.3", "wait 6");
        Assert.Equal(0, enemies.childCount);
    }

    [Fact]
    public void FourAxeHitsFellATreeAndWalkingPutsTheAxeAway()
    {
        Play();
        var trees = Trees();
        // Picks the nearest tree with no other tree within 4 units, so axe hits reach only that
        // one.
        var tree = trees.Where(t => trees.All(o => o == t || Math.Abs(o.position.x - t.position.x) > 4)).OrderBy(t => Math.Abs(t.position.x - Player.position.x)).First();
        WalkTo(tree.position.x);
        var objects = tree.GetComponent<Objects>();
        Run("click Slot6");

        for (int hit = 1; hit <= 3; hit++)
        {
            Run("click Axe", "wait 1.1");
            Assert.Equal(objects._dents[hit], tree.GetComponent<SpriteRenderer>().sprite);
            // Each hit takes one from inventory slot 5, which starts at 1000.
            Assert.Equal(1000 - hit, Get<Inventory>("Inventory")._itemNumber[5]);
        }
        Run("click Axe", "wait 1.1");
        // The fourth hit frees the rigidbody so the tree falls, and it is gone 3.5 s later.
        Assert.Equal(RigidbodyConstraints2D.None, tree.GetComponent<Rigidbody2D>().constraints);
        Run("wait 3.5");
        Assert.False(tree);

        Run("click Axe", "wait 0.35");
        var hitbox = Get<Transform>("Player/HeldAxe").GetChild(0).gameObject;
        Assert.True(hitbox.activeSelf);
        Run("key D 0.1");
        // A 0.1 s walk hides the axe hitbox again.
        Assert.False(hitbox.activeSelf);
    }

    [Fact]
    public void ThePickaxeButtonPlaysItsAnimationForEightTenthsOfASecond()
    {
        Play();
        var pa = Get<PlayerAnims>("Player");
        Run("click PickAxe");
        Assert.True(pa._block && pa._anim.GetBool("PickAxe"));
        Run("wait 0.8");
        // Both the block flag and the PickAxe bool clear after 0.8 s.
        Assert.False(pa._block || pa._anim.GetBool("PickAxe"));
    }
}
