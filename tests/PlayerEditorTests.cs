/*
 * Exercises the look editor from the main menu and from a slot. A colour typed into ColorField is
 * applied to the Player's part SpriteRenderers, SaveLook stores the colours as hex strings, and
 * leaving the editor without saving brings back the saved look. The look saved from the main menu
 * is read with LoadPlayerLook(4), and a slot's own look with its slot number.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class PlayerEditorTests : SceneTest
{
    static readonly Color Red = new Color(1, 0, 0), Green = new Color(0, 1, 0), Blue = new Color(0, 0, 1), White = new Color(1, 1, 1);

    static Color Part(string name) => Get<SpriteRenderer>("Player/" + name).color;

    [Fact]
    public void APartColouredInTheMainMenuIsSavedAsTheDefaultLookAndLoadedAtTheNextStart()
    {
        // The short wait lets the typed colour reach the part before it is read.
        Run("click EditLook", "click Head", "click Head0", "type ColorField #FF0000", "wait 0.05");
        Assert.Equal(Red, Part("Head"));
        // "#0" is not a full colour, so the head keeps the red set before.
        Run("type ColorField #0", "wait 0.05");
        Assert.Equal(Red, Part("Head")); // a colour half typed changes nothing

        Run("click SaveLook", "click Close");
        // Colours are saved as hex digits without "#", with the head at index 0.
        Assert.Equal("FF0000", SaveSystem.LoadPlayerLook(4)._colors[0]);

        // Restarting shows the look read back from disk, with only the head red.
        Program.Start(Data, false);
        Run("wait 0.05");
        Assert.Equal(Red, Part("Head"));
        Assert.Equal(White, Part("Eye"));
    }

    [Fact]
    public void SelectAllColoursEveryPartAndAGroupsSelectAllOnlyThatGroup()
    {
        Run("click EditLook", "click AllParts", "type ColorField #00FF00", "wait 0.05", "click SaveLook");
        Assert.All(Build.Parts, p => Assert.Equal(Green, Part(p)));
        // All 13 saved colours are green after colouring every part.
        Assert.All(SaveSystem.LoadPlayerLook(4)._colors.Take(13), c => Assert.Equal("00FF00", c));

        Run("click EditorBack", "click Legs", "click LegAll", "type ColorField #0000FF", "wait 0.05");

        Assert.All(new[] { "LeftLeg", "RightLeg", "LeftFoot", "RightFoot" }, p => Assert.Equal(Blue, Part(p)));
        Assert.Equal(White, Part("Body")); // the group buttons show the other parts plain
    }

    [Fact]
    public void BackWithoutSavingReloadsTheSavedLook()
    {
        Run("click EditLook", "click Head", "click Head0", "type ColorField #FF0000", "wait 0.05");

        // Leaving the editor twice without SaveLook brings back the saved white head and shows the
        // group list again.
        Run("click EditorBack", "click EditorBack");

        Assert.Equal(White, Part("Head"));
        Assert.True(GameObject.Find("Groups") != null);
    }

    [Fact]
    public void ANewGameStartsFromTheDefaultLookAndTheSlotKeepsItsOwn()
    {
        Run("click EditLook", "click AllParts", "type ColorField #00FF00", "wait 0.05", "click SaveLook", "click Close", "click Start");

        Run("click Slot2", "click Create");
        // Create copies the default look into slot two; the body colour sits at index 8.
        Assert.Equal("00FF00", SaveSystem.LoadPlayerLook(2)._colors[8]);
        Assert.Equal(Green, Part("Body"));

        Run("click EditLook", "click Body", "click Body0", "type ColorField #FF0000", "wait 0.05", "click SaveLook");

        Assert.Equal("FF0000", SaveSystem.LoadPlayerLook(2)._colors[8]);
        // Saving inside the slot changes only slot two, and the default look keeps green.
        Assert.Equal("00FF00", SaveSystem.LoadPlayerLook(4)._colors[8]);
    }
}
