// The game's scenes built in code, as Unity would load them from scene files: 0 the main menu, 2 the game
// selection, 3 the game. Scene 1 is never loaded by the game's code.
using System.Collections.Generic;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using static Build;

static class Scenes
{
    /// <summary>
    /// Scene 1 is not registered. Only scene 3 receives the mobile flag, captured by the lambda.
    /// </summary>
    public static void Register(bool mobile)
    {
        Engine.RegisterScene(0, MainMenu);
        Engine.RegisterScene(2, GameSelection);
        Engine.RegisterScene(3, () => Game(mobile));
    }

    /// <summary>Scene 0: the menu over a live background world, with the character editor.</summary>
    static void MainMenu()
    {
        Obj("FPS").Add<FPS>();
        Obj("Main Camera", null, 0, -4, "MainCamera").Add<Camera>(c => c.orthographicSize = 10);
        World(true);
        var pa = Character(0, 1, true);
        Sky(pa.gameObject, true, null, -18, -10);
        ParallaxLayers(null);

        var menu = Obj("Menu");
        Text("Title", menu.transform, "Sandbox");
        // Each button gets its own MenuButtons, and the listener is bound to that instance.
        Btn("Start", menu.transform, "Start").gameObject.Add<MenuButtons>(m => m.GetComponent<UnityEngine.UI.Button>().onClick.AddListener(m.StartButton));
        Btn("Quit", menu.transform, "Quit").gameObject.Add<MenuButtons>(m => m.GetComponent<UnityEngine.UI.Button>().onClick.AddListener(m.Quit));
        Editor(pa.gameObject, pa, null, true, menu);
    }

    /// <summary>Scene 2: three save slots to create, name, rename, delete and play; the character and its editor.</summary>
    static void GameSelection()
    {
        Obj("FPS").Add<FPS>();
        Obj("Main Camera", null, 0, 0, "MainCamera").Add<Camera>(c => c.orthographicSize = 5);
        var pa = Character(0, -1, false);
        var pe = Editor(pa.gameObject, pa, null, false, null);
        var load = Obj("Load").Add<Load>();
        var ss = Obj("SaveSettings").Add<SaveSettings>();

        var saveMenu = Obj("SaveMenu");
        var games = Obj("Games", saveMenu.transform);
        // Slot numbers run from 1 to 3. The copy to slot gives each lambda its own value;
        // capturing i would leave every button with 4.
        for (int i = 1; i <= 3; i++)
        {
            int slot = i;
            // The y positions are 600 - 300*i: 300, 0 and -300.
            Btn("Slot" + i, games.transform, "New Game", () => load.TxT(slot), () => ss.openSettings(slot)).transform.localPosition = new Vector3(0, 600 - 300 * i);
        }
        var title = Text("Title", null, "Select a game");
        var playMenu = Obj("PlayMenuButtons");
        var create = Btn("Create", playMenu.transform, "Create");
        var settings = Obj("Settings", playMenu.transform);
        var rename = Btn("Rename", settings.transform, "Rename");
        Btn("Delete", settings.transform, "Delete", load.Delete);
        Btn("Play", settings.transform, "Play", load.Play);
        var back = Btn("Back", null, "Back", load.BackMenu);

        var namePanel = Obj("NamePanel");
        var field = Obj("NameField", namePanel.transform).Add<TMP_InputField>();
        field.placeholder = Text("Placeholder", field.transform, "New Game");
        field.placeholder.color = new Color(0.5f, 0.5f, 0.5f);
        var save = Btn("Save", namePanel.transform, "Save");
        var check = Btn("Check", namePanel.transform, "Check");
        var sn = namePanel.Add<SaveName>(n =>
        {
            n.l = load; n.ss = ss; n.pa = pa; n.pe = pe;
            n._save = field; n._gameSelectionText = title.gameObject; n._saveGames = saveMenu;
        });
        pe.sn = sn;
        create.onClick.AddListener(sn.userInput);
        rename.onClick.AddListener(sn.GetUserInput);
        // Unity calls listeners in the order they were added: GetUserInput first, then
        // openSettings.
        rename.onClick.AddListener(ss.openSettings);
        // Save and Check share one chain, run in this order: store the name, save the selection,
        // cancel, open settings.
        foreach (var b in new[] { save, check })
        {
            b.onClick.AddListener(sn.SaveUsersName);
            b.onClick.AddListener(load.SaveGameSelection);
            b.onClick.AddListener(sn.Cancel);
            b.onClick.AddListener(ss.openSetting);
        }

        load.sn = sn; load.ss = ss; load.pe = pe;
        load.Back = back;
        load._mainText = title;
        // The cast requires Text to have built a TMP_Text; otherwise it throws here.
        load._placeHolder = (TMP_Text)field.placeholder;
        // The same text object is the field's textComponent and Load's _userInputText.
        load._userInputText = field.textComponent = Text("Text", field.transform, "");
        load._playerButton = pe._playersButton;
        load._createButton = create.gameObject;
        load._gamesRoot = games;

        ss.l = load; ss.sn = sn;
        ss._back = back;
        ss._buttons = settings;
        ss._createButton = create.gameObject;
        ss._saveMenu = saveMenu;
        ss._playMenuButtons = playMenu;
        ss._saveButton = save.gameObject;
        ss._checkButton = check.gameObject;
        ss._gameSelectionText = title.gameObject;
    }

    /// <summary>Scene 3: the game. World, player with held items, hotbar, sky, enemies, pause menu.</summary>
    static void Game(bool mobile)
    {
        Obj("FPS").Add<FPS>();
        var itemsRoot = Obj("ItemsRoot", null, 0, 0, "ItemsRoot");
        var ir = Obj("ItemRegistry", null, 0, 0, "ItemRegistry").Add<ItemRegistry>();
        var pa = Character(0, 75, false);
        var player = pa.gameObject;
        // Frozen rotation keeps the body upright against collisions.
        player.Add<Rigidbody2D>(r => { r.gravityScale = 3; r.constraints = RigidbodyConstraints2D.FreezeRotation; });
        // The box spans y -0.9 to 0.9. The ground check at -0.95 with radius 0.2 reaches down to
        // -1.15.
        player.Add<BoxCollider2D>(b => b.size = new Vector2(0.8f, 1.8f));
        var camera = Obj("Main Camera", player.transform, 0, 0, "MainCamera");
        camera.Add<Camera>(c => c.orthographicSize = 10);
        var hi = player.Add<HoldingItem>();
        pa.hi = hi;

        var inventoryObject = Obj("Inventory");
        var bp = inventoryObject.Add<BlockPlacement>();
        var inv = inventoryObject.Add<Inventory>();
        Sprite S(string name) => new Sprite(name, 0.5f, 0.5f);
        Sprite[] blocks = { S("Dirt"), S("Stone"), S("Wood"), S("Coal") }, tools = { S("Pickaxe"), S("Axe"), S("Sword"), S("Torch") }, items = { S("Empty") };
        GameObject Item(Sprite sprite, string tag = "Untagged")
        {
            var go = Engine.Prefab(Obj(sprite.name, null, 0, 0, tag));
            go.Sprite(sprite, 2);
            go.Add<Rigidbody2D>(r => r.constraints = RigidbodyConstraints2D.FreezeRotation);
            go.Add<BoxCollider2D>(b => b.size = new Vector2(0.5f, 0.5f));
            go.Add<ItemHandler>(h => { h.inventory = inv; h.ir = ir; });
            return go;
        }
        // Registry order follows the sprite arrays: blocks Dirt 0, Stone 1, Wood 2, Coal 3; tools
        // Pickaxe 0, Axe 1, Sword 2, Torch 3.
        ir._blocks = System.Array.ConvertAll(blocks, b => Item(b));
        // Only the torch item gets the "TorchLight" tag.
        ir._tools = System.Array.ConvertAll(tools, t => Item(t, t.name == "Torch" ? "TorchLight" : "Untagged"));
        // _tools[3] is the torch.
        Light("Light", ir._tools[3].transform, 1, 2);
        ir._items = System.Array.ConvertAll(items, i => Item(i));

        // Held items in the order the code indexes them: [5] the axe, [6] the sword, each with its hitbox.
        var hand = new List<GameObject>();
        // Blocks come first, then tools, so hand[0..3] are the blocks, hand[4] the pickaxe and
        // hand[7] the torch.
        foreach (var sprite in blocks.Concat(tools))
        {
            hand.Add(Obj("Held" + sprite.name, player.transform, 0.6f, 0));
            hand[^1].Sprite(sprite, 4);
        }
        foreach (var (held, tag) in new[] { (hand[5], "Axe"), (hand[6], "Sword") })
        {
            // The held item sits at x 0.6 and the hitbox at -0.6 from it, which centres the hitbox
            // on the player. It is tagged with the tool name and starts inactive.
            var hitbox = Obj(tag + "Hitbox", held.transform, -0.6f, 0, tag);
            hitbox.Add<BoxCollider2D>(b => { b.isTrigger = true; b.size = new Vector2(3, 2); });
            hitbox.SetActive(false);
        }
        hi._holdingItems = hand;
        hi.i = inv;
        hi.ir = ir;
        var torchLight = Light("TorchLight", hand[7].transform, 1, 2);
        var flames = new List<GameObject>();
        for (int i = 1; i <= 3; i++) flames.Add(Obj("Flame" + i, hand[7].transform, 0, 0.3f));

        var hotbar = Obj("Hotbar");
        // Eight cells at x = -700 + 200*i, running from -700 to 700. The slot copy keeps each
        // lambda's index.
        for (int i = 0; i < 8; i++)
        {
            int slot = i;
            var cell = Obj("Cell" + (i + 1), hotbar.transform, -700 + 200 * i, -480);
            var button = Btn("Slot" + (i + 1), cell.transform, null, () => inv.SlotButton(slot));
            var image = Obj("Item", button.transform).Add<Image>();
            Text("Number", Obj("Count", image.transform).transform, "");
        }
        var mouseSlot = Obj("MouseSlot", hotbar.transform);
        mouseSlot.Add<Image>();
        var mouseCount = Obj("Count", mouseSlot.transform);
        Text("Number", mouseCount.transform, "");
        mouseCount.SetActive(false);
        inv.bp = bp; inv.hi = hi; inv.ir = ir;
        inv._itemsRoot = itemsRoot;
        inv._slotsRoot = hotbar;

        var g = World(false, pa, hi, inv);
        var joystick = Obj("Joystick", null, 200, 200).Add<Joystick>();
        var jump = Obj("JumpButton", null, 1700, 200).Add<ButtonDown>();
        foreach (var control in new Component[] { joystick, jump }) control.gameObject.Add<Image>(i => i.sprite = new Sprite(control.name));
        var pm = player.Add<PlayerMovement>(m =>
        {
            m.bh = Obj("ButtonHandler").Add<ButtonHandler>();
            m.pa = pa; m.hi = hi; m.bd = jump; m._joystick = joystick;
            m._groundCheck = Obj("GroundCheck", player.transform, 0, -0.95f).transform;
            m._player = player;
            // A mask with only the ground layer's bit set.
            m._whatIsGround = 1 << GroundLayer;
            m._moveButtons = new[] { joystick.gameObject, jump.gameObject };
            m._speed = 6; m._jumpForce = 12; m._checkRadius = 0.2f;
            m._pc = !mobile;
        });
        Obj("PlayerEditor").Add<PlayerEditor>(e => e._player = player);

        var psm = Obj("PauseMenu").Add<PauseMenu>();
        var sm = Sky(player, false, camera.transform, -18, -10, psm, pm, itemsRoot, torchLight.gameObject);
        // These Find calls depend on Sky having already created active objects with these exact
        // names, so they must come after Sky.
        var lights = new[] { GameObject.Find("SunLight").GetComponent<SunLight>(), GameObject.Find("StarsLight").GetComponent<SunLight>() };
        hand[7].Add<TorchAnim>(t => { t.sl = lights[0]; t._anims = flames; });
        var loaders = new[] { GameObject.Find("LoadManager").GetComponent<LoadManager>(), GameObject.Find("BackGroundLoadManager").GetComponent<LoadManager>() };
        var panel = Obj("PausePanel");
        psm._pauseMenuUI = panel;
        Btn("Resume", panel.transform, "Resume", psm.Resume);
        // Listeners run in order: unload both loaders, save player, sky and both lights, and
        // finally MainMenu, so every save happens before the scene changes.
        Btn("SaveAndMenu", panel.transform, "Save and menu", loaders[0].UnloadAll, loaders[1].UnloadAll, pm.SavePlayer, sm.SaveData, lights[0].SaveLight, lights[1].SaveLight, psm.MainMenu);
        Btn("QuitGame", panel.transform, "Quit", psm.Quit);
        Btn("Pause", null, "Pause", psm.Pause);
        Btn("Axe", null, "Axe", pa.AxeAnim);
        Btn("PickAxe", null, "Pickaxe", pa.PickAxeAnim);
        Btn("Sword", null, "Sword", pa.SwordAnim);

        var enemy = Engine.Prefab(Obj("Enemy"));
        enemy.Sprite(new Sprite("Zombie", 0.8f, 1.8f), 3).color = new Color(0, 0.6f, 0);
        enemy.Add<Rigidbody2D>(r => { r.gravityScale = 3; r.constraints = RigidbodyConstraints2D.FreezeRotation; });
        enemy.Add<BoxCollider2D>(b => b.size = new Vector2(0.8f, 1.8f));
        enemy.Add<EnemyScript>(e =>
        {
            e.hi = hi;
            e._groundCheck = Obj("GroundCheck", enemy.transform, 0, -0.95f).transform;
            e._wallCheck = Obj("WallCheck", enemy.transform, 0, 0.2f).transform;
            e._whatIsGround = 1 << GroundLayer;
            e._whatIsPlayer = 1 << PlayerLayer;
            // The player search radius of 10 is far wider than the ground and wall checks.
            e._checkRadiusGround = 0.2f; e._checkRadiusWall = 0.6f; e._checkRadiusPlayer = 10;
            e._jumpForce = 12;
        });
        Obj("EnemySpawning").Add<EnemySpawning>(e => { e.g = g; e._enemy = enemy; e._sun = sm._sun; e._enemyRoot = Obj("Enemies"); });
        ParallaxLayers(null);
    }
}
