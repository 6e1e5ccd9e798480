/*
 * Checks the hotbar in a played game: the starting stacks, which slot is marked and held, dropping
 * by double click, picking items up again, moving and splitting stacks through MouseSlot, and
 * keeping slots and dropped items over a save. Slot reads a slot as its sprite name plus the count
 * when one is shown, and Items lists the sprites of the items lying in the world under a root.
 */
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class InventoryTests : SceneTest
{
    static Inventory Inventory => Get<Inventory>("Inventory");

    /// <summary>
    /// Items in the world are children of ItemsRoot, read here by their sprite names in child
    /// order.
    /// </summary>
    static string[] Items(string root = "ItemsRoot") => GameObject.Find(root).transform.Cast<Transform>().Select(t => t.GetComponent<SpriteRenderer>().sprite.name).ToArray();

    /// <summary>
    /// "Stone 4" means a Stone sprite with a shown count of 4; an empty slot reads "Empty" with no
    /// count, because its Count object is not shown.
    /// </summary>
    static string Slot(int i) => Get<Image>($"Slot{i}/Item").sprite.name + (GameObject.Find($"Slot{i}/Item/Count") != null ? " " + Get<TMP_Text>($"Slot{i}/Item/Count/Number").text : "");

    [Fact]
    public void TheHotbarShowsTheStartingSlotsAndTheClickedSlotIsMarkedAndHeld()
    {
        Play();
        // Tools and Dirt show a count of 1000.
        Assert.Equal(new[] { "Torch 1", "Stone 4", "Wood 8", "Coal 3", "Pickaxe 1000", "Axe 1000", "Sword 1000", "Dirt 1000" }, Enumerable.Range(1, 8).Select(Slot));
        Assert.True(GameObject.Find("HeldTorch") != null);

        Run("click Slot6");

        // The clicked slot is tinted (0.5, 0.5, 3), and the slot marked before turns back to
        // black.
        Assert.Equal(new Color(0.5f, 0.5f, 3), Get<Button>("Slot6").colors.normalColor);
        Assert.Equal(new Color(0, 0, 0), Get<Button>("Slot1").colors.normalColor);
        Assert.Equal(new[] { "HeldAxe" }, Get<HoldingItem>("Player")._holdingItems.Where(h => h.activeSelf).Select(h => h.name));
    }

    [Fact]
    public void ADoubleClickDropsOneItemAtThePlayerThatComesBackAfterHalfASecondAndTheLastEmptiesTheSlot()
    {
        Play();
        // Clicks on one slot spaced 1 s, 2 s and 0.3 s apart drop nothing, so none of these gaps
        // counts as a double click.
        Run("click Slot2", "wait 1", "click Slot2", "wait 2", "click Slot2", "wait 0.3", "click Slot2");
        Assert.Equal("Stone 4", Slot(2));
        Assert.Empty(Items());

        // Two clicks with no wait between them drop one Stone from slot two.
        Run("click Slot8", "wait 1", "click Slot2", "click Slot2");

        Assert.Equal("Stone 3", Slot(2));
        Assert.Equal(new[] { "Stone" }, Items());
        Assert.Equal(Get<Transform>("Player").position.x, GameObject.Find("ItemsRoot").transform.GetChild(0).position.x);
        // The new count is saved at once: slot two's count sits at index 1 of slot one's inventory
        // save.
        Assert.Equal(3, SaveSystem.LoadInventory(1)._itemNumber[1]);
        Run("wait 0.3");
        Assert.Equal("Stone 3", Slot(2));
        // At 0.3 s the Stone still lies in the world, but by 0.7 s it has gone back into its slot.
        Run("wait 0.4");
        Assert.Equal("Stone 4", Slot(2));
        Assert.Empty(Items());

        // A jump and a walk carry the player away from the dropped torch, so the slot stays
        // "Empty" instead of taking it back.
        Run("click Slot1", "click Slot1", "key Space", "key D 0.4");
        Assert.Equal("Empty", Slot(1));
        Run("wait 0.3", "click Slot1", "click Slot1");
        Assert.Equal(new[] { "Torch" }, Items());
    }

    [Fact]
    public void WalkingIntoAnItemPutsItInTheFirstEmptySlotUnlessAllAreFull()
    {
        Play();
        Run("click Slot1", "click Slot1", "key Space", "key D 0.4", "wait 1");
        Assert.Equal(new[] { "Torch" }, Items());
        Run("key Space", "key A 0.4", "wait 1");
        Assert.Equal("Torch 1", Slot(1));
        Assert.Empty(Items());

        // A Control-click on Dirt halves the stack, 1000 to 500, and the half is placed in the
        // empty slot one. All eight slots are then full, so the torch walked into stays in the
        // world and _full is set.
        Run("click Slot1", "click Slot1", "key Space", "key D 0.4", "wait 1", "click Slot8 1 LeftControl", "wait 0.3", "click Slot1");
        Assert.Equal("Dirt 500", Slot(1));
        Run("key Space", "key A 0.4", "wait 1");

        Assert.Equal(new[] { "Torch" }, Items());
        Assert.True(Inventory._full);
    }

    [Fact]
    public void DraggingPlacesStacksSplitsPutsBackAndSwaps()
    {
        Play();
        // This click form lifts the whole Wood stack onto MouseSlot and leaves slot three empty
        // until the next click puts it back.
        Run("click Slot3 1");
        Assert.Equal("Wood 8", Get<Image>("MouseSlot").sprite.name + " " + Get<TMP_Text>("MouseSlot/Count/Number").text);
        Assert.Equal("Empty", Slot(3));
        Run("wait 0.3", "click Slot3");
        Assert.Equal("Wood 8", Slot(3));

        // With LeftControl, only half the stack is taken: 4 leaves 2 in the slot, and clicking the
        // slot again restores 4.
        Run("wait 0.3", "click Slot2 1 LeftControl");
        Assert.Equal("Stone 2", Slot(2));
        Run("wait 0.3", "click Slot2");
        Assert.Equal("Stone 4", Slot(2));

        Run("wait 0.3", "click Slot8 1 LeftControl", "wait 0.3", "click Slot8");
        Assert.Equal("Dirt 500", Slot(8));
        // Half of the Dirt is still carried after the split, shown by _follow, and a right click
        // returns it to slot eight, giving 1000 again.
        Assert.True(Inventory._follow);
        Run("rightclick");
        Assert.Equal("Dirt 1000", Slot(8));

        Run("wait 0.3", "click Slot3 1", "wait 0.3", "click Slot4");
        // Wood placed on the Coal slot swaps the stacks, so the Coal is carried, and the right
        // click then drops it as three items.
        Assert.Equal("Wood 8", Slot(4));
        Run("rightclick");
        Assert.Equal(new[] { "Coal", "Coal", "Coal" }, Items());

        Run("wait 0.3", "click Slot2 1 LeftControl", "wait 0.3", "click Slot4", "rightclick");
        Assert.Equal("Stone 2", Slot(2)); // dropping the swapped stack leaves the split slot's half
    }

    [Fact]
    public void SlotsAndItemsLyingInTheWorldComeBackWithTheNextPlay()
    {
        Play();
        Run("click Slot2", "click Slot2", "key Space", "key D 0.4");
        var dropped = GameObject.Find("ItemsRoot").transform.GetChild(0).position;

        // After saving and playing slot one again, the slot count and the dropped Stone both come
        // back, the Stone at its old x.
        Run("key Escape", "click SaveAndMenu", "click Start", "click Slot1", "click Play", "wait 1");

        Assert.Equal("Stone 3", Slot(2));
        Assert.Equal(new[] { "Stone" }, Items());
        Assert.Equal(dropped.x, GameObject.Find("ItemsRoot").transform.GetChild(0).position.x);
    }
}
