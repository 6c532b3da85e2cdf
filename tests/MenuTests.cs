/*
 * Drives the title, scene and account menus through their button methods, then checks the results:
 * which panels are active, what SceneManager.requestedScene holds, whether
 * Application.quitRequested is set, and what PlayerPrefs stores. Each script is added with
 * AddComponent and its fields are wired before Frames runs a frame, so its startup code sees the
 * wired objects. Account builds a full account screen, and Steps reads its four creation panels in
 * a fixed order. Each test then presses buttons in sequence and checks the state between presses.
 */
using System;
using System.IO;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class MenuTests : SceneTest
{
    [Fact]
    public void TitleMenuSwitchesPanelsLoadsAndQuits()
    {
        GameObject g = Go("Menu");
        MenuScript menu = g.AddComponent<MenuScript>();
        menu.MainMenu = Go("Main");
        menu.HostJoinMenu = Go("HostJoin");
        menu.OptionsMenu = Go("Options");
        menu.PlayLevelName = "Level1";
        // After the first frame, only the main panel may be showing.
        Frames();
        Assert.Equal((true, false, false), (menu.MainMenu.activeSelf, menu.HostJoinMenu.activeSelf, menu.OptionsMenu.activeSelf));
        menu.PlayButton();
        Assert.True(menu.HostJoinMenu.activeSelf);
        // HostJoin is switched off by hand, so the later check proves that BackButton turns it
        // back on rather than PlayButton having left it on.
        menu.HostJoinMenu.SetActive(false);
        menu.OptionsButton();
        Assert.True(menu.OptionsMenu.activeSelf);
        menu.BackButton();
        Assert.Equal((false, true), (menu.OptionsMenu.activeSelf, menu.HostJoinMenu.activeSelf));
        // Host and Join print through MonoBehaviour.print, which writes to the console.
        // Console.Out is swapped for a StringWriter and restored before the assertion, so later
        // output is not captured.
        StringWriter output = new StringWriter();
        TextWriter console = Console.Out;
        Console.SetOut(output);
        menu.HostButton();
        menu.JoinButton();
        Console.SetOut(console);
        Assert.Equal("Hosting game..." + Environment.NewLine + "Joining game..." + Environment.NewLine, output.ToString());
        menu.PlayGame();
        Assert.Equal("Level1", SceneManager.requestedScene);
        menu.QuitButton();
        Assert.True(Application.quitRequested);
    }

    [Fact]
    public void SceneButtonsLoadTheirScenes()
    {
        // Idle is deactivated before OldMenuScript is added, so that script does not wake. Only
        // its Logout button is exercised, and it must ask for build index 0.
        GameObject g = Go("Buttons"), idle = Go("Idle");
        idle.SetActive(false);
        LoadLevel load = g.AddComponent<LoadLevel>();
        (Action, object)[] buttons =
        {
            (g.AddComponent<PlayGame>().LoadCharacterScreen, "Character Select"),
            (load.Title, "TitleScreen"),
            (load.CharacterSelect, "Character Select"),
            (load.MainMenu, "MainMenu"),
            (idle.AddComponent<OldMenuScript>().Logout, 0),
        };
        foreach ((Action press, object scene) in buttons)
        {
            press();
            // Both sides are objects, so a boxed 0 matches an int build index and a string matches
            // a scene name.
            Assert.Equal(scene, SceneManager.requestedScene);
        }
        // The requested load ends the current scene's objects at the end of the frame, so g is
        // destroyed and converts to false.
        Frames();
        Assert.False(g);
    }

    /// <summary>
    /// Warning starts inactive, and the final Frames runs the script's startup. That startup picks
    /// the opening panel from what PlayerPrefs already holds.
    /// </summary>
    static OldMenuScript Account()
    {
        GameObject g = Go("Account");
        OldMenuScript m = g.AddComponent<OldMenuScript>();
        m.cs = g.AddComponent<CharacterSelection>();
        m.warning = Go("Warning");
        m.warning.SetActive(false);
        m.selectionList = Go("List");
        m.nameSelection = Go("Name");
        m.colorSelection = Go("Color");
        m.specialtySelection = Go("Specialty");
        m.settingsMenu = Go("Settings");
        m.confirmButton = Go("Confirm");
        m.continueButton = Go("Continue");
        m.settingsButton = Go("SettingsButton");
        Frames();
        return m;
    }

    /// <summary>
    /// The order is selection list, name, colour, specialty. For example, { false, true, false,
    /// false } means only the name step is showing.
    /// </summary>
    static bool[] Steps(OldMenuScript m) => new[] { m.selectionList.activeSelf, m.nameSelection.activeSelf, m.colorSelection.activeSelf, m.specialtySelection.activeSelf };

    [Fact]
    public void CharacterCreationStepsThroughToTheSelectionList()
    {
        OldMenuScript m = Account();
        // With no character created yet, the screen opens at the name step, shows Continue and
        // hides Confirm.
        Assert.Equal(new[] { false, true, false, false }, Steps(m));
        Assert.Equal((true, false), (m.continueButton.activeSelf, m.confirmButton.activeSelf));
        m.cs.playerName = "Ada";
        m.cs.SaveCharacter("");
        m.ConfirmName();
        Frames();
        Assert.Equal("Ada", PlayerPrefs.GetString("playerName"));
        Assert.Equal(new[] { false, false, true, false }, Steps(m));
        m.ConfirmColor();
        Assert.Equal(new[] { false, false, false, true }, Steps(m));
        m.ConfirmSpecial();
        Assert.Equal(new[] { true, false, false, false }, Steps(m));
        // createdCharacter is set at once, but CreatedCharacter reads 1 in PlayerPrefs only after
        // another frame.
        Assert.True(m.cs.createdCharacter);
        Frames();
        Assert.Equal(1, PlayerPrefs.GetInt("CreatedCharacter"));

        // A second screen built after creation reads the stored flag. It opens on the list, hides
        // Continue and shows Confirm and Settings.
        OldMenuScript later = Account();
        Assert.Equal(new[] { true, false, false, false }, Steps(later));
        Assert.Equal((false, true, true), (later.continueButton.activeSelf, later.confirmButton.activeSelf, later.settingsButton.activeSelf));
    }

    [Fact]
    public void AccountMenuButtons()
    {
        // The flag is preset so that Account opens as it does for a returning player.
        PlayerPrefs.SetInt("CreatedCharacter", 1);
        OldMenuScript m = Account();
        m.SettingsMenu();
        Assert.Equal((true, false), (m.settingsMenu.activeSelf, m.selectionList.activeSelf));
        m.Back();
        Assert.Equal((false, true), (m.settingsMenu.activeSelf, m.selectionList.activeSelf));
        m.ChangeColors();
        Assert.Equal(new[] { false, false, true, false }, Steps(m));
        Assert.Equal((false, true), (m.continueButton.activeSelf, m.confirmButton.activeSelf));
        m.ShowCharacter();
        Assert.True(m.selectionList.activeSelf);
        m.DeleteCharacterWarning();
        Assert.True(m.warning.activeSelf);
        m.ResetStartupPrefs();
        // The default 9 tells a stored 0 from a missing key, so both keys must be written as 0,
        // not deleted.
        Assert.Equal((0, 0), (PlayerPrefs.GetInt("CreatedCharacter", 9), PlayerPrefs.GetInt("firstTimeSetup", 9)));
        PlayerPrefs.SetString("playerName", "Ada");
        m.ResetALLPlayerPrefs();
        // GetFloat would give 0 for a missing key, so 255 proves that the colour keys are written
        // back as full values.
        Assert.Equal(("", 255f, 255f), (PlayerPrefs.GetString("playerName"), PlayerPrefs.GetFloat("ScarfA"), PlayerPrefs.GetFloat("PlayerB")));
        Assert.Equal("TitleScreen", SceneManager.requestedScene);
    }

    [Fact]
    public void NameAndSpecialtyAreKeptAndMirrored()
    {
        CharacterSelection cs = Go("Selection").AddComponent<CharacterSelection>();
        GameObject[] lights = { Go("Shotgun"), Go("Burst"), Go("Auto"), Go("Semi"), Go("Explosive") };
        (cs.shotgunHighlight, cs.burstHighlight, cs.autoHighlight, cs.semiHighlight, cs.explosiveHighlight) = (lights[0], lights[1], lights[2], lights[3], lights[4]);
        cs.inputField = Go("Input").AddComponent<InputField>();
        cs.inputField.text = "Ada";
        Frames();
        // The name is taken from the input field's text, not from this argument.
        cs.PlayerName("ignored");
        Assert.Equal(("Ada", "Ada"), (cs.playerName, CharacterStatsMaster.playerName));
        Action[] buttons = { cs.ShotgunSpecial, cs.BurstSpecial, cs.AutoSpecial, cs.SemiSpecial, cs.ExplosiveSpecial };
        for (int i = 0; i < 5; i++)
        {
            buttons[i]();
            // Specialties are numbered from 1 in button order; for i = 2, AutoSpecial gives 3. The
            // static copy on CharacterStatsMaster must match.
            Assert.Equal((i + 1, i + 1), (cs.specialty, CharacterStatsMaster.specialty));
            // Only the highlight of the chosen specialty stays active.
            Assert.Equal(new[] { i == 0, i == 1, i == 2, i == 3, i == 4 }, Array.ConvertAll(lights, l => l.activeSelf));
        }
        cs.SaveCharacter("");
        // A fresh CharacterSelection reads the saved name during its startup frame.
        CharacterSelection later = Go("Later").AddComponent<CharacterSelection>();
        Frames();
        Assert.Equal("Ada", later.playerName);
    }
}
