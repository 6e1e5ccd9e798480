/*
 * Drives the save-slot menu through the command runner and checks the slot labels on screen, which
 * menu buttons are shown, and what SaveSystem reads back from the data folder. Slots are marked by
 * clicking them, and Create, Save, Rename, Check, Delete, Back and Play act on the marked slot.
 * Each test starts from SceneTest's fresh data folder, so the slots open empty and the names seen
 * come only from the steps the test runs.
 */
using System.IO;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class GameSelectionTests : SceneTest
{
    /// <summary>
    /// Reads the first child's text under Slot1, Slot2 and Slot3 in that order, so index 0 is slot
    /// one.
    /// </summary>
    static string[] Labels() => new[] { 1, 2, 3 }.Select(i => Get<Transform>("Slot" + i).GetChild(0).GetComponent<TMP_Text>().text).ToArray();

    /// <summary>
    /// Unity's GameObject.Find returns only active objects, so this tells whether a menu element is
    /// currently shown.
    /// </summary>
    static bool Shown(string name) => GameObject.Find(name) != null;

    [Fact]
    public void OpeningMarksSlotOneAndCreatingANewGameNamesAndSavesTheSlot()
    {
        Run("click Start");
        Assert.Equal(new[] { "New Game", "New Game", "New Game" }, Labels());
        // On opening, slot one is marked black while an unmarked slot stays mid grey.
        Assert.Equal(new Color(0, 0, 0), Get<Button>("Slot1").colors.normalColor);
        Assert.Equal(new Color(0.5f, 0.5f, 0.5f), Get<Button>("Slot2").colors.normalColor);
        Assert.True(Shown("Create"));

        Run("click Slot1", "click Create", "type NameField Alice", "click Save");

        Assert.Equal(new[] { "Alice", "New Game", "New Game" }, Labels());
        // The saved name list keeps slot one's name at index 0, the same order as Labels.
        Assert.Equal("Alice", SaveSystem.LoadGameSelection(1)._gameTexts[0]);
        Assert.True(Shown("Rename") && Shown("Delete") && Shown("Play"));
        Assert.False(Shown("Create"));
    }

    [Fact]
    public void AGameCreatedInSlotTwoGetsItsOwnSettingsAndAnEmptyNameStaysNewGame()
    {
        // The first Create needs no Slot1 click because slot one is already marked on opening; the
        // second game is made in slot two.
        Run("click Start", "click Create", "type NameField Alice", "click Save", "click Slot2", "click Create", "type NameField Bob", "click Save");
        Assert.Equal(new Vector3(1200, 0, 0), Get<Transform>("Settings").localPosition);

        // Delete clears only the marked slot, slot two, so Alice stays in both the labels and the
        // saved list.
        Run("click Delete");

        Assert.Equal(new[] { "Alice", "New Game", "New Game" }, Labels());
        Assert.Equal(new[] { "Alice", "New Game", "New Game" }, SaveSystem.LoadGameSelection(1)._gameTexts);

        // Saving with nothing typed keeps "New Game" and leaves Create shown at slot three's row.
        // Slot two's row puts Create at y 0 in the deletion test, so the rows step down by 300:
        // slot three gives y -300.
        Run("click Slot3", "click Create", "click Save");

        Assert.Equal("New Game", Labels()[2]);
        Assert.True(Shown("Create") && !Shown("Settings"));
        Assert.Equal(new Vector3(1500, -300, -10), Get<Transform>("Create").localPosition);
    }

    [Fact]
    public void RenamingShowsTheOldNameAndReplacesIt()
    {
        Run("click Start", "click Create", "type NameField Alice", "click Save", "click Rename");
        // Rename shows the old name as the input field's placeholder, not as its text.
        Assert.Equal("Alice", ((TMP_Text)Get<TMP_InputField>("NameField").placeholder).text);
        Assert.True(Shown("Check") && !Shown("Save") && !Shown("PlayMenuButtons"));

        Run("type NameField Carol");
        // The stub's text setter copies the typed text into textComponent, which is what this
        // reads.
        Assert.Equal("Carol", Get<TMP_InputField>("NameField").textComponent.text);
        Run("click Check");

        Assert.Equal("Carol", Labels()[0]);
        Assert.Equal("Carol", SaveSystem.LoadGameSelection(1)._gameTexts[0]);
        Assert.True(Shown("PlayMenuButtons") && Shown("Back") && !Shown("NameField"));
    }

    [Fact]
    public void DeletingEmptiesTheSlotsFoldersAndShowsCreateAtItsRow()
    {
        Run("click Start", "click Slot2", "click Create", "type NameField Bob", "click Save", "click Slot2");
        // A file is added to slot two's map folder by hand, so Delete must empty the whole folder
        // and not just reset the name.
        File.WriteAllText(Path.Combine(Data, "MapData2", "000001.0,01"), "");

        Run("click Delete");

        Assert.Equal("New Game", Labels()[1]);
        Assert.Empty(Directory.GetFiles(Path.Combine(Data, "MapData2")));
        // With slot two emptied, Create moves to slot two's row at y 0.
        Assert.Equal(new Vector3(1500, 0, -10), Get<Transform>("Create").localPosition);
        Assert.Equal("New Game", SaveSystem.LoadGameSelection(1)._gameTexts[1]);
    }

    [Fact]
    public void BackKeepsTheNamesForTheNextStartAndPlayOpensTheGameOfTheSlot()
    {
        Run("click Start", "click Slot2", "click Create", "type NameField Bob", "click Save", "click Back");
        Assert.Equal(0, Engine.Scene);

        // Restarting on the same data folder means the label can only come from the saved names.
        Program.Start(Data, false);
        Run("click Start");
        Assert.Equal("Bob", Labels()[1]);

        Run("click Slot2", "click Play");
        Assert.Equal(3, Engine.Scene);
        // Play loads scene 3 and records the slot number, here 2, in Load._newGame.
        Assert.Equal(2, Load._newGame);
    }

    [Fact]
    public void ControlUResetsTheSampleSave()
    {
        Run("click Start");
        // An empty file is put into Inventory0 so the reset has something to remove; Light0 must
        // still exist afterwards.
        File.WriteAllText(Path.Combine(Data, "Inventory0", "hudData"), "");

        Run("key LeftControl+U");

        Assert.Empty(Directory.GetFiles(Path.Combine(Data, "Inventory0")));
        Assert.True(Directory.Exists(Path.Combine(Data, "Light0")));
    }
}
