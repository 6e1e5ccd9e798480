// Helpers that build scene content in code, as Unity would load it from scene files: objects, inspector
// values and button wiring. Sprites and tiles are named blank placeholders.
using System;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.Experimental.Rendering.Universal;
using UnityEngine.Tilemaps;
using UnityEngine.UI;

/// <summary>
/// Builds in code the objects a scene would otherwise hold. A generic object maker and a component
/// adder sit under small helpers for sprites, labelled buttons, text and lights. The larger
/// builders use these for the character, the terrain with its tile rules and its chunk and tree
/// templates, the sky with sun, stars and two lights, parallax backdrops and the character editor
/// UI. Each builder sets its components' inspector fields through an init callback and hands in the
/// objects and components they need. The Parts list and the Editor's panel sizes follow one
/// ordering.
/// </summary>
public static class Build
{
    /// <summary>
    /// These are layer indices, not masks: a physics query needs 1 &lt;&lt; GroundLayer (256) to
    /// hit the foreground tilemap, which ChunkPrefab puts on this layer, while the character root
    /// goes on PlayerLayer.
    /// </summary>
    public const int GroundLayer = 8, PlayerLayer = 9;
    /// <summary>
    /// The order matters: Character places entries 0–5 at y 0.5, 6–8 at 0 and 9–12 at -0.6, and
    /// Editor's panel sizes 6, 2, 1 and 4 add up to these 13 entries in the same runs, so inserting
    /// a name shifts both.
    /// </summary>
    public static readonly string[] Parts = { "Head", "Eye", "Ear", "Hat", "EyeLid", "EyeBrow", "LeftArm", "RightArm", "Body", "LeftLeg", "RightLeg", "LeftFoot", "RightFoot" };

    public static GameObject Obj(string name, Transform parent = null, float x = 0, float y = 0, string tag = "Untagged", int layer = 0)
    {
        var go = new GameObject(name) { tag = tag, layer = layer };
        // The parent is set before the position, so x and y end up as offsets from the parent
        // rather than world coordinates.
        go.transform.SetParent(parent);
        go.transform.localPosition = new Vector3(x, y);
        return go;
    }

    public static T Add<T>(this GameObject go, Action<T> init = null) where T : Component, new()
    {
        var c = go.AddComponent<T>();
        // init runs on the new component before it is returned, and the builders fill inspector
        // fields there; a null init just adds the component.
        init?.Invoke(c);
        return c;
    }

    public static SpriteRenderer Sprite(this GameObject go, Sprite sprite, int order = 0)
        => go.Add<SpriteRenderer>(r => { r.sprite = sprite; r.sortingOrder = order; });

    public static Button Btn(string name, Transform parent, string label, params UnityAction[] onClick)
    {
        var go = Obj(name, parent);
        if (label != null) Text("Label", go.transform, label);
        var b = go.Add<Button>();
        // Each action becomes its own listener, in argument order; passing none leaves a button
        // that does nothing when clicked.
        foreach (var a in onClick) b.onClick.AddListener(a);
        return b;
    }

    public static TextMeshProUGUI Text(string name, Transform parent, string text)
        => Obj(name, parent).Add<TextMeshProUGUI>(t => t.text = text);

    public static Light2D Light(string name, Transform parent, float intensity, float radius = 1)
        => Obj(name, parent).Add<Light2D>(l => { l.intensity = intensity; l.pointLightOuterRadius = radius; });

    /// <summary>The character: 13 coloured parts under "Player", an Animator and PlayerAnims.</summary>
    public static PlayerAnims Character(float x, float y, bool mainMenu)
    {
        // The "Player" tag is what FindGameObjectWithTag("Player") finds, as in BlockPlacement.
        var player = Obj("Player", null, x, y, "Player", PlayerLayer);
        var look = new Sprite("Player", 0.5f, 0.5f);
        // All parts share one sprite and differ only in name and height: i = 3 (Hat) gives y 0.5,
        // i = 8 (Body) gives 0, and i = 11 (LeftFoot) gives -0.6, all drawn at sorting order 3.
        for (int i = 0; i < Parts.Length; i++)
            Obj(Parts[i], player.transform, 0, i < 6 ? 0.5f : i < 9 ? 0 : -0.6f).Sprite(look, 3);
        var anim = player.Add<Animator>();
        return player.Add<PlayerAnims>(p => { p._mainMenu = mainMenu; p._anim = anim; });
    }

    /// <summary>The terrain: tiles by depth, generation, the two chunk loaders with their prefabs and trees.</summary>
    public static Generation World(bool mainScene, PlayerAnims pa = null, HoldingItem hi = null, Inventory inv = null)
    {
        Obj("TileInformation", null, 0, 0, "TileInfo").Add<TileInformation>(ti =>
        {
            // 0 dirt, 1 grass, 2 stone are laid by height; from 3 on by depth and noise; 4 (empty) makes caves.
            ti._tile = new[] { new Tile("Dirt"), new Tile("Grass"), new Tile("Stone"), new Tile("Coal"), null, new Tile("Iron") };
            // Each array below has six entries that match _tile by index; for example, iron (5)
            // uses depths 20 to 1000, noise speed 0.25 and level 0.61.
            ti._depthMin = new float[] { 0, 0, 0, 4, 7, 20 };
            ti._depthMax = new float[] { 0, 0, 0, 60, 1000, 1000 };
            ti._perlinSpeed = new[] { 0, 0, 0, 0.3f, 0.09f, 0.25f };
            ti._perlinLevel = new[] { 0, 0, 0, 0.6f, 0.56f, 0.61f };
        });
        // dents[0] is the plain trunk that every tree starts with; all four sprites are 1 by 12,
        // the same size as a foreground tree's collider.
        var dents = new List<Sprite> { new Sprite("Trunk", 1, 12), new Sprite("Trunk dent 1", 1, 12), new Sprite("Trunk dent 2", 1, 12), new Sprite("Trunk dent 3", 1, 12) };
        var g = Obj("Generation", null, 0, 0, "Generation").Add<Generation>(gen =>
        {
            gen._size = 16;
            gen._mainScene = mainScene;
            gen._mapHeightValue = 24;
            gen._mapSmoothness = 40;
            gen._mapExtraHeight = mainScene ? -14 : 48;
            gen._stoneHeightValue = 5;
            gen._stoneSmoothness = 12;
            gen._stoneExtraHeight = 2;
            gen._trees = new[] { Tree("Tree", dents, 1, pa, hi, inv), Tree("BackTree", dents, -1, pa, hi, inv) };
        });
        Obj("ChunkRoot", null, 0, 0, "ChunkRoot");
        Obj("BackGroundChunkRoot", null, 0, 0, "BackGroundChunkRoot");
        // There is one loader per template: the foreground loader gets the solid chunk, and the
        // background loader gets the decorative chunk plus _background = true.
        Obj("LoadManager").Add<LoadManager>(l => l._chunk = ChunkPrefab(false));
        Obj("BackGroundLoadManager").Add<LoadManager>(l => { l._chunk = ChunkPrefab(true); l._background = true; });
        return g;
    }

    static GameObject ChunkPrefab(bool background)
    {
        var root = Engine.Prefab(Obj(background ? "BackGroundChunk" : "Chunk"));
        // A trigger box of the default 1 by 1 size reports overlaps without stopping bodies.
        root.Add<BoxCollider2D>(b => b.isTrigger = true);
        // Only the foreground tilemap goes on GroundLayer and gets a TilemapCollider2D, so only it
        // is solid and matches ground masks; the background one stays on layer 0 and draws at
        // order -2, behind it.
        var grid = Obj("Tilemap", root.transform, 0, 0, "Untagged", background ? 0 : GroundLayer);
        var map = grid.Add<Tilemap>();
        grid.Add<TilemapRenderer>(r => r.sortingOrder = background ? -2 : 0);
        if (!background) grid.Add<TilemapCollider2D>();
        var trees = Obj("Trees", root.transform);
        root.Add<Chunk>(c => { c._chunk = map; c._treeChance = 8; c._backGround = background; c._treeRoot = trees; });
        return root;
    }

    static GameObject Tree(string name, List<Sprite> dents, int order, PlayerAnims pa, HoldingItem hi, Inventory inv)
    {
        var tree = Engine.Prefab(Obj(name));
        tree.Sprite(dents[0], order);
        Obj("Leaves", tree.transform, 0, 5).Sprite(new Sprite("Leaves", 5, 5), order);
        if (order < 0) return tree; // background trees are scenery
        // FreezeAll pins both axes, so gravity never moves the tree; the 1 by 12 box matches the
        // trunk sprite.
        tree.Add<Rigidbody2D>(r => r.constraints = RigidbodyConstraints2D.FreezeAll);
        tree.Add<BoxCollider2D>(b => b.size = new Vector2(1, 12));
        tree.Add<Objects>(o => { o._dents = dents; o.pa = pa; o.hi = hi; o.i = inv; });
        return tree;
    }

    /// <summary>The sun, the stars and the two lights (the sky's and the stars').</summary>
    public static SunMovement Sky(GameObject player, bool menu, Transform starsParent, float starsX, float starsY,
        PauseMenu psm = null, PlayerMovement pm = null, GameObject itemRoot = null, GameObject playerTorch = null)
    {
        var sun = Obj("Sun");
        // Order -20 draws the sun behind the terrain (0 and -2) and the trees (1 and -1).
        sun.Sprite(new Sprite("Sun", 2, 2), -20);
        var sm = Obj("SunMovement").Add<SunMovement>(s =>
        {
            s._sun = sun;
            s._player = player;
            s._speed = menu ? 0.2f : 0.05f;
            s._width = menu ? 15 : 40;
            s._height = menu ? 5 : 60;
            s._mainScene = menu;
        });
        var stars = Obj("Stars", starsParent, starsX, starsY);
        var layers = new Tilemap[3];
        for (int i = 0; i < 3; i++)
            layers[i] = Obj("StarLayer" + (i + 1), stars.transform).Add<Tilemap>();
        foreach (var l in layers) l.gameObject.Add<TilemapRenderer>(r => r.sortingOrder = -10);
        var s = stars.Add<Stars>(st =>
        {
            st._foreGround1 = layers[0]; st._foreGround2 = layers[1]; st._foreGround3 = layers[2];
            st._star1 = new Tile("*1"); st._star2 = new Tile("*2"); st._star3 = new Tile("*3");
            st._width = 36; st._height = 20; st._mainMenu = menu;
        });
        // Two passes build the sky light at intensity 1 and the star light at 0.5. Each gets its
        // own SunLight, which _stars tells apart, and both share the sun, the SunMovement, the
        // Stars and the three star layers.
        foreach (var (name, isStars, start) in new[] { ("GlobalLight", false, 1f), ("StarLight", true, 0.5f) })
        {
            var light = Light(name, null, start);
            Obj(name == "GlobalLight" ? "SunLight" : "StarsLight").Add<SunLight>(l =>
            {
                l.sm = sm; l.psm = psm; l.pm = pm; l.s = s;
                l._sun = sun; l._light = light.gameObject; l._player = player;
                l._mainMenu = menu; l._stars = isStars; l._startLightIntensity = start;
                l._itemRoot = itemRoot; l._playerTorch = playerTorch;
                l._foreGround1 = layers[0]; l._foreGround2 = layers[1]; l._foreGround3 = layers[2];
            });
        }
        return sm;
    }

    public static void ParallaxLayers(Transform parent)
    {
        // Mountains draw behind hills (-30 against -25) and get larger parallax factors: 0.8 and
        // 0.9 against 0.5 and 0.7.
        Obj("Mountains", parent, 0, -4).Sprite(new Sprite("Mountains", 40, 3), -30).gameObject.Add<Parallax>(p => { p._parallaxEffectX = 0.8f; p._parallaxEffectY = 0.9f; });
        Obj("Hills", parent, 0, -6).Sprite(new Sprite("Hills", 20, 2), -25).gameObject.Add<Parallax>(p => { p._parallaxEffectX = 0.5f; p._parallaxEffectY = 0.7f; });
    }

    /// <summary>The character editor's UI: the open button, the group buttons, the four part panels, the
    /// colour picker (child 3 the hex field), save, back and close.</summary>
    public static PlayerEditor Editor(GameObject player, PlayerAnims pa, SaveName sn, bool mainMenu, GameObject menu)
    {
        var pe = Obj("PlayerEditor").Add<PlayerEditor>();
        var canvas = Obj("Editor").Add<Canvas>();
        var groups = Obj("Groups", canvas.transform);
        Btn("Head", groups.transform, "Head", pe.HeadParts);
        Btn("Arms", groups.transform, "Arms", pe.Arms);
        Btn("Body", groups.transform, "Body", pe.BodyParts);
        Btn("Legs", groups.transform, "Legs", pe.Legs);
        Btn("AllParts", groups.transform, "All", () => pe.SelectAll(1));
        var panels = new List<GameObject>();
        // Each panel gets count buttons that call its edit method with 0 to count-1, then an All
        // button. For example, the Arm panel holds Arm0, Arm1 and ArmAll, which call EditArms(0),
        // EditArms(1) and SelectAll(3).
        foreach (var (panel, count, edit, all) in new (string, int, Action<int>, int)[]
                 { ("Head", 6, pe.EditHead, 2), ("Arm", 2, pe.EditArms, 3), ("Body", 1, pe.EditBody, 4), ("Leg", 4, pe.EditLegs, 5) })
        {
            var p = Obj(panel + "Panel", canvas.transform);
            for (int i = 0; i < count; i++)
            {
                // This per-iteration copy is needed because capturing i itself would give every
                // button the loop's final value, count.
                int part = i;
                Btn(panel + i, p.transform, panel + " " + i, () => edit(part));
            }
            Btn(panel + "All", p.transform, "All", () => pe.SelectAll(all));
            panels.Add(p);
        }
        var picker = Obj("ColorPicker", canvas.transform);
        // These are created in this order so that the field added next becomes child 3 of the
        // picker.
        foreach (var n in new[] { "Hue", "Shade", "Preview" }) Obj(n, picker.transform);
        Obj("ColorField", picker.transform).Add<InputField>();
        var edit0 = Btn("EditLook", null, "Edit look", pe.openPlayerEditor);
        pe.pa = pa;
        pe.sn = sn;
        pe._playerEditor = canvas;
        pe._player = player;
        pe._buttons = groups;
        pe._colorPicker = picker;
        pe._saveButton = Btn("SaveLook", canvas.transform, "Save", pe.SaveLook).gameObject;
        pe._backButton = Btn("EditorBack", canvas.transform, "Back", pe.Back).gameObject;
        Btn("Close", canvas.transform, "Close", pe.closePlayerEditor);
        pe._playersButton = edit0.gameObject;
        pe._menu = menu;
        pe._playerPartButtons = panels.ToArray();
        pe._mainMenu = mainMenu;
        // _playMenu is always the opposite of _mainMenu.
        pe._playMenu = !mainMenu;
        return pe;
    }
}
