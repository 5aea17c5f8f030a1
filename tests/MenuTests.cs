/*
 * These tests run the main-menu components together: gameQuitter, MenuManip, a SaveGame and a
 * SceneManagerPro sharing one "menu" object and its Animator. MenuManip reads and writes
 * PlayerPrefs for options, controller, difficulty and per-slot rotation counts. It shows save-slot
 * completion in three Text fields and moves the EventSystem selection. gameQuitter picks the slot
 * through the "File" pref, plays the new-game or file-menu transitions, resumes or deletes a save
 * and toggles vsync. Many checks read PlayerPrefs or the Save/Load round trip, so setting the
 * right "File" value before a call decides which slot is affected.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// The main menu, its options and the save slots, joined as the menu scene joins them.
/// </summary>
public class MenuTests : StandIn
{
    /// <summary>
    /// objects carries the menu's Animator, SaveGame, gameQuitter and MenuManip, so destroying it
    /// on a scene load removes all of them together.
    /// </summary>
    readonly GameObject objects, rotCountPanel, warningBox, notAvailableButton, deleteButton;
    readonly Animator newGameStart, transitions;
    readonly SaveGame save;
    readonly gameQuitter quitter;
    readonly EventSystem events;
    readonly Text[] slots;
    readonly Text instructions, vsyncText;
    readonly MenuManip menu;

    public MenuTests()
    {
        // Build order puts level1 at index 1 and level2 at 2, and "mainMenuDemo" exists so the
        // demo buttons and DemoMenuResetsItsValuesAtEveryLoad can load or be that scene.
        SceneManager.SetBuildList("mainMenu", "level1", "level2", "mainMenuDemo");
        objects = Thing("menu");
        objects.AddComponent<Animator>();
        newGameStart = Thing("newGameStart").AddComponent<Animator>();
        transitions = Thing("transitions").AddComponent<Animator>();
        save = objects.AddComponent<SaveGame>();
        vsyncText = Thing("vsync").AddComponent<Text>();
        quitter = Host.Add<gameQuitter>(objects, "newGameStart", newGameStart, "transitions", transitions, "save", save, "vsyncText", vsyncText);
        events = Thing("EventSystem").AddComponent<EventSystem>();
        slots = new[] { Thing("file1").AddComponent<Text>(), Thing("file2").AddComponent<Text>(), Thing("file3").AddComponent<Text>() };
        instructions = Thing("instructions").AddComponent<Text>();
        // The sentinel shows whether MenuManip wrote the instructions at all; with an unknown
        // controller it must stay "unchanged".
        instructions.text = "unchanged";
        rotCountPanel = Thing("rotCountPanel");
        warningBox = Thing("warningBox");
        // Starts hidden so LevelSelectOpensOnlyWithAll54LevelsUnlocked can see MenuManip show it.
        warningBox.SetActive(false);
        notAvailableButton = Thing("notAvailableButton");
        deleteButton = Thing("deleteButton");
        deleteButton.AddComponent<Button>();
        menu = Host.Add<MenuManip>(objects, "gameqit", quitter, "evsys", events, "file1", slots[0], "file2", slots[1], "file3", slots[2],
            "instructions", instructions, "rotCountPanel", rotCountPanel, "warningBox", warningBox, "firstNotAvailableButton", notAvailableButton,
            "firstDeleteButton", deleteButton, "firstOptionButton", Thing("optionButton"),
            "sceneMan", Host.Add<SceneManagerPro>(Thing("SceneManagerPro"), "save", save));
    }

    /// <summary>
    /// Writes a save for one slot: the slot number, the level it is on and how many levels are
    /// unlocked.
    /// </summary>
    void Saved(int file, int level, int unlocked)
    {
        save.saveFile = file;
        save.onLevel = level;
        save.levelsUnlocked = unlocked;
        save.Save();
    }

    /// <summary>
    /// Reads several integer prefs in the given order, giving 0 for any key never set.
    /// </summary>
    static int[] Prefs(params string[] keys) => keys.Select(PlayerPrefs.GetInt).ToArray();

    [Fact]
    public void FirstLaunchSetsTheDefaultsOnce()
    {
        Host.Frame(0.02f);
        Assert.Equal("R", PlayerPrefs.GetString("AssignedRetry"));
        // The first frame writes the defaults: volumes 9 and 9, rotation speed 3, symbols on, and
        // the first-time flag 1.
        Assert.Equal(new[] { 9, 9, 3, 1, 1 }, Prefs("VCRVolume", "MusicVolume", "RotationSpeed", "Symbols", "FirstTimePlaying"));

        PlayerPrefs.SetInt("VCRVolume", 4);
        PlayerPrefs.SetString("AssignedRetry", "T");
        // Running Start again leaves values already changed by the player, so the defaults are
        // written only once.
        objects.SendMessage("Start");
        Assert.Equal(4, PlayerPrefs.GetInt("VCRVolume"));
        Assert.Equal("T", PlayerPrefs.GetString("AssignedRetry"));
    }

    [Fact]
    public void DemoMenuResetsItsValuesAtEveryLoad()
    {
        SceneManager.SetBuildList("mainMenuDemo");
        PlayerPrefs.SetInt("VCRVolume", 4);
        PlayerPrefs.SetInt("DifficultyFile2", 1);
        Host.Frame(0.02f);
        // When the only scene is mainMenuDemo, the first frame overwrites the changed VCR volume
        // and slot 2 difficulty: volumes go back to 9, all three difficulties to 2, speed to 3 and
        // the first-time flag to 0.
        Assert.Equal(new[] { 9, 9, 2, 2, 2, 3, 0 },
            Prefs("VCRVolume", "MusicVolume", "DifficultyFile1", "DifficultyFile2", "DifficultyFile3", "RotationSpeed", "FirstTimePlaying"));
    }

    [Theory]
    [InlineData(0, "SPACE: SELECT    ESC: BACK")]
    [InlineData(1, "A: SELECT    B: BACK")]
    [InlineData(2, "unchanged")]
    public void InstructionsFollowTheController(int controller, string text)
    {
        PlayerPrefs.SetInt("ControllerActive", controller);
        Host.Frame(0.02f);
        // Controller 0 gives keyboard text, 1 gives gamepad text, and any other value leaves the
        // text as it was.
        Assert.Equal(text, instructions.text);
    }

    [Fact]
    public void OptionsStayWithinTheirBounds()
    {
        PlayerPrefs.SetInt("VCRVolume", 9);
        PlayerPrefs.SetInt("MusicVolume", 1);
        PlayerPrefs.SetInt("RotationSpeed", 3);
        PlayerPrefs.SetInt("File", 1);
        for (int i = 0; i < 4; i++)
        {
            menu.IncreaseVCRVolume();
            menu.DecreaseMusicVolume();
            menu.IncreaseRotationSpeed();
            menu.IncreaseRotationCount();
        }
        // Four steps from 9, 1, 3 and 0 stop at the bounds: VCR volume caps at 10, music floors at
        // 0, rotation speed caps at 4 and the slot 1 rotation count caps at 3.
        Assert.Equal(new[] { 10, 0, 4, 3 }, Prefs("VCRVolume", "MusicVolume", "RotationSpeed", "AdditionalRotsFile1"));
        for (int i = 0; i < 4; i++)
        {
            menu.DecreaseVCRVolume();
            menu.IncreaseMusicVolume();
            menu.DecreaseRotationSpeed();
            menu.DecreaseRotationCount();
        }
        // Four steps back go from 10 to 6 and from 0 to 4, but speed stops at its floor of 2 and
        // the rotation count at 0.
        Assert.Equal(new[] { 6, 4, 2, 0 }, Prefs("VCRVolume", "MusicVolume", "RotationSpeed", "AdditionalRotsFile1"));
        menu.TurnSymbolsOff();
        Assert.Equal(0, PlayerPrefs.GetInt("Symbols"));
        menu.TurnSymbolsOn();
        Assert.Equal(1, PlayerPrefs.GetInt("Symbols"));

        // A "File" of 0 is no slot: its rotation count changes nowhere.
        PlayerPrefs.SetInt("File", 0);
        menu.IncreaseRotationCount();
        Assert.Equal(new[] { 0, 0, 0 }, Prefs("AdditionalRotsFile1", "AdditionalRotsFile2", "AdditionalRotsFile3"));
    }

    [Fact]
    public void VolumeDisplayShowsTheChosenValueEveryFrame()
    {
        Text vcr = Thing("vcr").AddComponent<Text>(), music = Thing("music").AddComponent<Text>();
        Text speed = Thing("speed").AddComponent<Text>(), count = Thing("count").AddComponent<Text>();
        // Each display picks its value by flag: isVCR, isRotation and isCount, and no flag means
        // music volume.
        Host.Add<ChangeVolumeDisplay>(vcr.gameObject, "text", vcr, "isVCR", true);
        Host.Add<ChangeVolumeDisplay>(music.gameObject, "text", music);
        Host.Add<ChangeVolumeDisplay>(speed.gameObject, "text", speed, "isRotation", true);
        Host.Add<ChangeVolumeDisplay>(count.gameObject, "text", count, "isCount", true);
        PlayerPrefs.SetInt("File", 2);
        PlayerPrefs.SetInt("AdditionalRotsFile2", 3);
        Host.Frame(0.02f);
        // Values come from the first frame's defaults (9, 9), the speed left at 2 by the defaults
        // for this scene, and slot 2's rotation count of 3 chosen through "File".
        Assert.Equal(new[] { "9", "9", "2", "3" }, new[] { vcr.text, music.text, speed.text, count.text });
        menu.DecreaseVCRVolume();
        Host.Frame(0.02f);
        // The display is refreshed every frame, so a lowered VCR volume shows as "8" after the
        // next frame.
        Assert.Equal("8", vcr.text);
    }

    [Fact]
    public void SlotTextsShowTheCompletionOf54Levels()
    {
        Saved(2, 30, 27);
        Host.Frame(0.02f);
        // 27 of 54 unlocked levels shows as 50%, and slots with no save show "EMPTY".
        Assert.Equal(new[] { "EMPTY", "50% COMPLETE", "EMPTY" }, slots.Select(t => t.text));
        Saved(3, 55, 54);
        menu.LoadDataAgain();
        // LoadDataAgain refreshes the slot texts without a frame; 54 of 54 shows 100%.
        Assert.Equal("100% COMPLETE", slots[2].text);
    }

    [Fact]
    public void ChoosingResumingAndDeletingASlot()
    {
        quitter.GameOne();
        Assert.Equal(1, PlayerPrefs.GetInt("File"));
        Assert.Equal("newGameTrans", newGameStart.currentState);
        // Choosing an empty slot 1 plays the new-game animation and leaves the transitions
        // animator untouched.
        Assert.Equal("", transitions.currentState);

        Saved(2, 2, 1);
        quitter.GameTwo();
        // Slot 2 has a save, so choosing it plays the file-menu transition instead.
        Assert.Equal("transToFileMenu", transitions.currentState);
        quitter.ResumeGame();
        Host.Frame(0.02f);
        // Resuming loads the saved level 2, which is build index 2, "level2".
        Assert.Equal("level2", SceneManager.GetActiveScene().name);

        quitter.DeleteSave();
        save.Load(2);
        // Deleting resets slot 2 to level 0 and 0 unlocked, while keeping its slot number.
        Assert.Equal((2, 0, 0), (save.loadedSave.gameFile, save.loadedSave.currentLevel, save.loadedSave.levelsUnlocked));
        quitter.GameThree();
        Assert.Equal(3, PlayerPrefs.GetInt("File"));
    }

    [Fact]
    public void NewGameIntroPlaysAtTheStoredVolumes()
    {
        Camera mainCam = Thing("main").AddComponent<Camera>(), subCam = Thing("sub").AddComponent<Camera>();
        Canvas canvas = Thing("canvas").AddComponent<Canvas>();
        AudioSource noise = Thing("noise").AddComponent<AudioSource>(), song = Thing("song").AddComponent<AudioSource>();
        GameObject background = Thing("background");
        Host.Set(menu, "mainCam", mainCam);
        Host.Set(menu, "subCam", subCam);
        Host.Set(menu, "canvas", canvas);
        Host.Set(menu, "noise", noise);
        Host.Set(menu, "introSong", song);
        Host.Set(menu, "background", new[] { background });
        PlayerPrefs.SetInt("VCRVolume", 9);
        PlayerPrefs.SetInt("MusicVolume", 5);

        menu.NewGameCamSwitch();
        Assert.False(mainCam.enabled);
        Assert.True(subCam.enabled);
        Assert.Same(subCam, canvas.worldCamera);
        // Stored volumes are tenths: VCR volume 9 gives 0.9 and music 5 gives 0.5. The intro song
        // starts 23 seconds in.
        Assert.Equal(0.9f, noise.volume, 5);
        Assert.Equal(0.5f, song.volume, 5);
        Assert.Equal(23f, song.time);
        Assert.True(noise.isPlaying && song.isPlaying);
        Assert.False(background.activeSelf);
        menu.TurnOffCanvas();
        Assert.False(canvas.enabled);
    }

    [Fact]
    public void MenuKeepsASelectionAndSelectsTheFirstButtons()
    {
        Host.Frame(0.02f);
        GameObject chosen = Thing("chosen");
        events.SetSelectedGameObject(chosen);
        Host.Frame(0.02f);
        events.SetSelectedGameObject(null);
        Host.Frame(0.02f);
        // Clearing the selection is undone on the next frame, which restores the last selected
        // object.
        Assert.Same(chosen, events.currentSelectedGameObject);

        menu.ChangeOptionSelectedButton();
        // The option button is only found by name because the constructor passes it straight from
        // Thing without keeping it.
        Assert.Equal("optionButton", events.currentSelectedGameObject.name);
        menu.ChangeDeleteSelectedButton();
        Assert.Same(deleteButton, events.currentSelectedGameObject);
    }

    [Fact]
    public void LevelSelectOpensOnlyWithAll54LevelsUnlocked()
    {
        // 53 unlocked levels is one short, so the warning box opens and selection moves to the
        // not-available button.
        Saved(1, 10, 53);
        quitter.GameOne();
        menu.CheckForLevelSelect();
        Assert.True(warningBox.activeSelf);
        Assert.Same(notAvailableButton, events.currentSelectedGameObject);

        Saved(1, 55, 54);
        quitter.GameOne();
        menu.CheckForLevelSelect();
        // With all 54 unlocked the menu animator plays transToLevelSelect instead.
        Assert.Equal("transToLevelSelect", objects.GetComponent<Animator>().currentState);
    }

    [Fact]
    public void RotationPanelShowsForDifficultyOneOnly()
    {
        PlayerPrefs.SetInt("File", 3);
        PlayerPrefs.SetInt("DifficultyFile3", 1);
        // The frame lets MenuManip read slot 3's difficulty before CheckForRotIncrease uses it.
        Host.Frame(0.02f);
        menu.CheckForRotIncrease();
        Assert.True(rotCountPanel.activeSelf);
        menu.RidOfRotPanel();
        Assert.False(rotCountPanel.activeSelf);

        PlayerPrefs.SetInt("DifficultyFile3", 2);
        rotCountPanel.SetActive(true);
        Host.Frame(0.02f);
        menu.CheckForRotIncrease();
        // With difficulty 2 the check hides a panel that was shown.
        Assert.False(rotCountPanel.activeSelf);
    }

    [Fact]
    public void MenuButtonsLoadTheirScenes()
    {
        menu.ToLevelOneDemo();
        Host.Frame(0.02f);
        // The demo button loads level1, sets "File" to 1 and destroys the menu object along with
        // the old scene.
        Assert.Equal(("level1", 1), (SceneManager.GetActiveScene().name, PlayerPrefs.GetInt("File")));
        Assert.False(objects);
        menu.ToMainMenuDemo();
        Host.Frame(0.02f);
        Assert.Equal("mainMenuDemo", SceneManager.GetActiveScene().name);
        menu.ToLevelOne();
        Host.Frame(0.02f);
        Assert.Equal("level1", SceneManager.GetActiveScene().name);
        menu.ToMainMenu();
        Host.Frame(0.02f);
        Assert.Equal("mainMenu", SceneManager.GetActiveScene().name);
    }

    [Fact]
    public void VsyncTogglesAndQuitIsAsked()
    {
        quitter.Vsync();
        // Each Vsync call flips QualitySettings.vSyncCount between 1 and 0 and updates the label
        // to match.
        Assert.Equal((1, "VSYNC ON"), (QualitySettings.vSyncCount, vsyncText.text));
        quitter.Vsync();
        Assert.Equal((0, "VSYNC OFF"), (QualitySettings.vSyncCount, vsyncText.text));
        quitter.Quit();
        Assert.True(Application.quitRequested);
    }
}
