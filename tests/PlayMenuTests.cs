/*
 * These tests cover in-play UI: a DialogueScript with pause menu, selection and difficulty;
 * ChangeInputScript and BeginPlayLevel1, which switch input for a controller; ClickOnMeScript
 * objects clicked near the player; a MessageManagerScript for hints; LoadScene; and the song,
 * noise and music-loop objects that decide what lasts across scene loads. Button adds an
 * EventTrigger so tests can count select events on the objects the EventSystem selects. Clickable
 * builds one clickable object at a time around one lazily made player, so every clickable left at
 * the origin receives the same Press("Click", false).
 */
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// The menus during play, click highlights, hints, scene loads and music.
/// </summary>
public class PlayMenuTests : StandIn
{
    readonly SceneManagerPro sceneMan;
    readonly EventSystem events;
    /// <summary>
    /// first is the EventSystem's first selection, and menuButton is what opening the pause menu
    /// selects. pauseMenu and cannotDo start hidden so showing them is visible.
    /// </summary>
    readonly GameObject first, menuButton, pauseMenu, cannotDo;
    readonly Animator anim;
    readonly Text instructions;
    readonly DialogueScript dialogue;

    public PlayMenuTests()
    {
        sceneMan = Thing("SceneManagerPro").AddComponent<SceneManagerPro>();
        events = Thing("EventSystem").AddComponent<EventSystem>();
        // Being the first-selected object makes first the fallback that a click with nothing
        // selected chooses.
        events.firstSelectedGameObject = first = Button("first");
        menuButton = Button("menuButton");
        pauseMenu = Thing("pauseMenu");
        pauseMenu.SetActive(false);
        cannotDo = Thing("cannotDo");
        cannotDo.SetActive(false);
        anim = Thing("anim").AddComponent<Animator>();
        instructions = Thing("instructions").AddComponent<Text>();
        dialogue = Host.Add<DialogueScript>(Thing("dialogue"), "sceneMan", sceneMan, "evsys", events, "anim", anim, "cannotDo", cannotDo,
            "menu", pauseMenu, "menuButton", menuButton, "instructions", instructions);
    }

    static GameObject Button(string name)
    {
        GameObject button = Thing(name);
        button.AddComponent<EventTrigger>();
        return button;
    }

    [Fact]
    public void CancelOpensAndClosesThePauseMenu()
    {
        Host.Frame(0.02f);
        // The first frame writes the keyboard instruction text.
        Assert.Equal("SPACE TO SELECT", instructions.text);
        GameObject chosen = Button("chosen");
        events.SetSelectedGameObject(chosen);
        Press("Cancel");
        Assert.True(pauseMenu.activeSelf);
        Assert.Same(menuButton, events.currentSelectedGameObject);
        // Opening the pause menu selects menuButton and fires exactly one select event on its
        // trigger.
        Assert.Equal(1, menuButton.GetComponent<EventTrigger>().selectEvents);
        Press("Cancel");
        Assert.False(pauseMenu.activeSelf);
        // Closing with Cancel restores the selection held before the menu opened.
        Assert.Same(chosen, events.currentSelectedGameObject);

        Press("Cancel");
        // unpause closes the menu just as a second Cancel does, including restoring the earlier
        // selection.
        dialogue.unpause();
        Assert.False(pauseMenu.activeSelf);
        Assert.Same(chosen, events.currentSelectedGameObject);
    }

    [Fact]
    public void NoPauseWhileTheLevelChangesNorOnTheDifficultyScreen()
    {
        Host.Frame(0.02f);
        sceneMan.isChangingLevels = true;
        Press("Cancel");
        // While the scene manager is changing levels, Cancel does not open the pause menu.
        Assert.False(pauseMenu.activeSelf);

        sceneMan.isChangingLevels = false;
        Host.Set(dialogue, "isDifficulty", true);
        Press("Cancel");
        // With isDifficulty set, Cancel is ignored as well.
        Assert.False(pauseMenu.activeSelf);
    }

    [Fact]
    public void ClickWithNothingSelectedSelectsTheLastButton()
    {
        Host.Frame(0.02f);
        Press("Click");
        Assert.Same(first, events.currentSelectedGameObject);
        GameObject last = Button("last");
        dialogue.InputLastButton(last);
        // Clearing the selection lets the next click show the fallback: the last button given by
        // InputLastButton, not first.
        dialogue.SwitchButton(null);
        Press("Click");
        Assert.Same(last, events.currentSelectedGameObject);
    }

    [Fact]
    public void DelayedSelectionComesAfterTwoSecondsAndNotBefore()
    {
        Host.Frame(0.5f);
        GameObject later = Button("later");
        dialogue.ChoiceSelect(later);
        // After 1.5 seconds in three half-second frames nothing is selected yet; the fourth frame
        // reaches 2 seconds and selects.
        Frames(3, 0.5f);
        Assert.Null(events.currentSelectedGameObject);
        Host.Frame(0.5f);
        Assert.Same(later, events.currentSelectedGameObject);
        Assert.Equal(1, later.GetComponent<EventTrigger>().selectEvents);

        dialogue.ChoiceSelectInstant(first);
        Assert.Same(first, events.currentSelectedGameObject);
        dialogue.TurnOn(cannotDo);
        Assert.True(cannotDo.activeSelf);
        dialogue.TurnOff(cannotDo);
        Assert.False(cannotDo.activeSelf);
    }

    [Fact]
    public void AnimationsPlayOnceAndHighlightTheCatalogue()
    {
        Host.Frame(0.5f);
        dialogue.DetermineAnimation("toOptions");
        Assert.Equal("toOptions", anim.currentState);
        dialogue.DetermineAnimation("toOptions");
        // Asking again for the animation that just played does not replay it and shows cannotDo
        // instead.
        Assert.True(cannotDo.activeSelf);

        GameObject catButton = Button("catButton"), window = Thing("window");
        Text text = Thing("catText").AddComponent<Text>();
        dialogue.CatalogueButton(catButton);
        dialogue.CatalogueWindow(window);
        dialogue.CatalogueText(text.gameObject.AddComponent<textChangeColor>());
        dialogue.DetermineAnimation("toCatalogue");
        // toCatalogue hides cannotDo and the catalogue window, turns the catalogue text white, and
        // selects the catalogue button within two seconds of half-second frames.
        Assert.False(cannotDo.activeSelf);
        Assert.False(window.activeSelf);
        Assert.Equal(Color.white, text.color);
        Frames(4, 0.5f);
        Assert.Same(catButton, events.currentSelectedGameObject);
    }

    [Fact]
    public void DifficultyIsSavedForTheSlotInFile()
    {
        // The difficulty is only chosen here; nothing is stored until LockDifficulty runs with a
        // slot in "File".
        dialogue.SwitchDifficulty(3);
        PlayerPrefs.SetInt("File", 2);
        dialogue.LockDifficulty();
        Assert.Equal(3, PlayerPrefs.GetInt("DifficultyFile2"));

        PlayerPrefs.SetInt("File", 0);
        dialogue.SwitchDifficulty(1);
        dialogue.LockDifficulty();
        // With "File" 0 the lock writes no slot, so slot 2 keeps 3 and slots 1 and 3 stay 0.
        Assert.Equal(new[] { 0, 3, 0 }, new[] { 1, 2, 3 }.Select(n => PlayerPrefs.GetInt("DifficultyFile" + n)));
    }

    [Theory]
    [InlineData(1, "HorizontalJoy")]
    [InlineData(0, "Horizontal")]
    public void ControllerSwitchesTheInputAxis(int controller, string axis)
    {
        PlayerPrefs.SetInt("ControllerActive", controller);
        StandaloneInputModule module = Thing("input").AddComponent<StandaloneInputModule>();
        Host.Add<ChangeInputScript>(module.gameObject, "module", module);
        Host.Frame(0.02f);
        // Controller 1 makes the input module read the joystick axis, and 0 the keyboard axis.
        Assert.Equal(axis, module.horizontalAxis);
    }

    [Theory]
    [InlineData("Pad", "LB and RB: Rotate")]
    [InlineData("", "keyboard")]
    public void SwitchPlayerWritesTheGamepadTutorial(string joystick, string rotateText)
    {
        GameObject real = Thing("player"), fake = Thing("fakePlayer");
        real.SetActive(false);
        Text[] texts = { Thing("move").AddComponent<Text>(), Thing("rotate").AddComponent<Text>() };
        texts[1].text = "keyboard";
        var begin = Host.Add<BeginPlayLevel1>(Thing("begin"), "realPlayer", real, "fakePlayer", fake, "tutorialTexts", texts);
        // A joystick name that is not empty counts as a gamepad and rewrites the rotate tutorial
        // text; an empty name leaves the keyboard text.
        Input.joystickNames = new[] { joystick };
        begin.SwitchPlayer();
        Assert.True(real.activeSelf);
        Assert.False(fake.activeSelf);
        Assert.Equal(rotateText, texts[1].text);
    }

    /// <summary>
    /// Made on first use by Clickable and shared, so every clickable overlaps the same player
    /// collider at the origin.
    /// </summary>
    GameObject player;

    (ClickOnMeScript click, GameObject highlight, Text text) Clickable(int clickType, params object[] fields)
    {
        if (player == null)
        {
            player = Thing("player");
            player.AddComponent<BoxCollider2D>();
        }
        GameObject thing = Thing("clickable"), highlight = Thing("highlight");
        highlight.SetActive(false);
        thing.AddComponent<BoxCollider2D>();
        Text text = thing.AddComponent<Text>();
        var click = Host.Add<ClickOnMeScript>(thing, new object[] { "player", new[] { player }, "thingToSwitch", highlight, "text", text,
            "anim", thing.AddComponent<Animator>(), "otherThingsThatNeedOff", new GameObject[0] }.Concat(fields).ToArray());
        click.clickType = clickType;
        return (click, highlight, text);
    }

    [Fact]
    public void ClickTogglesTheHighlightAndItsEffects()
    {
        GameObject second = Thing("second"), turnOn = Thing("turnOn"), turnOff = Thing("turnOff"), plain = Thing("plain");
        second.SetActive(false);
        turnOn.SetActive(false);
        Text other = Thing("other").AddComponent<Text>(), box = Thing("box").AddComponent<Text>();
        other.color = Color.white;
        var hints = Host.Add<MessageManagerScript>(Thing("hints"), "messages", Enumerable.Range(0, 12).Select(i => "hint " + i).ToArray(), "messageBox", box);
        var (click, highlight, text) = Clickable(2, "secondHighlight", second, "thingToTurnOn", turnOn, "thingToTurnOff", turnOff,
            "messageManager", hints, "otherThingsThatNeedOff", new[] { other.gameObject, plain });
        text.color = new Color(1, 0, 0);
        Host.Frame(0.02f);

        Press("Click", false);
        // The first click turns on both highlights, turns off thingToTurnOff and makes the text
        // white.
        Assert.True(highlight.activeSelf && second.activeSelf);
        Assert.False(turnOff.activeSelf);
        Assert.Equal(Color.white, text.color);

        Press("Click", false);
        Assert.False(highlight.activeSelf || second.activeSelf || plain.activeSelf);
        Assert.Equal(new Color(1, 0, 0), text.color);
        // The second click undoes the first: highlights off, the text back to red, the objects
        // listed as needing off switched off with their text black, thingToTurnOn on, and a hint
        // shown.
        Assert.Equal(Color.black, other.color);
        Assert.True(turnOn.activeSelf);
        Assert.StartsWith("hint ", box.text);

        // Away from the player a click does nothing.
        click.transform.position = new Vector3(5, 0);
        Press("Click", false);
        Assert.False(highlight.activeSelf);
    }

    static MessageManagerScript Hints(Text box) => Host.Add<MessageManagerScript>(Thing("hints"),
        "messages", Enumerable.Range(0, 12).Select(i => "hint " + i).ToArray(), "messageBox", box);

    [Fact]
    public void EachClickTypeHasItsEffectAndItsUndoing()
    {
        Color red = new Color(1, 0, 0), blue = new Color(0, 0, 1);
        SpriteRenderer[] borders = Enumerable.Range(0, 4).Select(i => Thing("border").AddComponent<SpriteRenderer>()).ToArray();
        // Half red and half blue, so each click of click type 1 can be seen swapping the two
        // colours between the pairs.
        borders[0].color = borders[1].color = red;
        borders[2].color = borders[3].color = blue;
        Clickable(1, "borders", borders);
        var black = Clickable(3);
        black.text.color = red;
        var secret = Clickable(5);
        var intro = Clickable(10);
        // A message manager with no thingToTurnOn.
        var hinted = Clickable(0, "messageManager", Hints(Thing("box").AddComponent<Text>()));
        Host.Frame(0.02f);

        Press("Click", false);
        // Every clickable at the origin takes the same click: borders swap, type 3 text turns
        // black, type 5 text turns white, and the hinted one lights up.
        Assert.Equal(new[] { blue, blue, red, red }, borders.Select(b => b.color));
        Assert.Equal(Color.black, black.text.color);
        Assert.Equal(Color.white, secret.text.color);
        Assert.Equal(0, PlayerPrefs.GetInt("Secret Levels"));
        Assert.True(hinted.highlight.activeSelf);

        Press("Click", false);
        Assert.Equal(new[] { red, red, blue, blue }, borders.Select(b => b.color));
        Assert.Equal(red, black.text.color);
        // The second click undoes the colours, stores the "Secret Levels" pref, plays the type 10
        // intro animation and turns the hint highlight off.
        Assert.Equal(1, PlayerPrefs.GetInt("Secret Levels"));
        Assert.Equal("introToComputerSpace", intro.click.GetComponent<Animator>().currentState);
        Assert.False(hinted.highlight.activeSelf);
    }

    [Theory]
    [InlineData(11, "level1")]
    [InlineData(15, "level2")]
    public void ClickTypesReloadOrLoadTheNextScene(int clickType, string scene)
    {
        // With level1 active at index 0, type 11 loads the same scene again and type 15 loads the
        // next one.
        SceneManager.SetBuildList("level1", "level2");
        var (_, highlight, _) = Clickable(clickType);
        Host.Frame(0.02f);
        Press("Click", false);
        Assert.False(highlight);
        Assert.Equal(scene, SceneManager.GetActiveScene().name);
        Assert.Equal(clickType == 15, highlight.activeSelf);
    }

    [Theory]
    [InlineData(true)]
    [InlineData(false)]
    public void LinkNumFourUnlocksTheAltModeWithAllThreeOthersOn(bool thirdOn)
    {
        var others = Enumerable.Range(0, 3).Select(i => Clickable(2)).ToArray();
        // Moved away from the player so the click reaches only link four.
        foreach (var other in others) other.click.transform.position = new Vector3(10, 0);
        var four = Clickable(2, "linkNum", 4, "otherTexts", others.Select(o => o.click).ToArray());
        Host.Frame(0.02f);
        others[0].click.on = others[1].click.on = true;
        others[2].click.on = thirdOn;

        Press("Click", false);
        // Link four unlocks the alt mode only when all three others are already on; it then plays
        // unlockedAltMode and turns on every other highlight.
        Assert.Equal(thirdOn, four.click.hasUnlocked);
        Assert.Equal(thirdOn ? "unlockedAltMode" : "", four.click.GetComponent<Animator>().currentState);
        Assert.All(others, o => Assert.Equal(thirdOn, o.highlight.activeSelf && o.click.on));
        Assert.True(four.click.on);
    }

    [Fact]
    public void HintsShowAllTenWithoutRepeatsThenAlternate()
    {
        Text box = Thing("box").AddComponent<Text>();
        MessageManagerScript hints = Hints(box);
        Host.Frame(0.02f);
        string[] shown = Enumerable.Range(0, 13).Select(i =>
        {
            hints.ChangeMessage();
            return box.text;
        }).ToArray();
        // The first ten hints are hints 0 to 9, each shown once in some order.
        Assert.Equal(Enumerable.Range(0, 10).Select(i => "hint " + i), shown.Take(10).OrderBy(t => t));
        // After those, the last two alternate: 10, 11, 10.
        Assert.Equal(new[] { "hint 10", "hint 11", "hint 10" }, shown.Skip(10));
    }

    [Fact]
    public void LoadSceneLoadsTheNextOrTheSameLevel()
    {
        SceneManager.SetBuildList("level1", "level2", "level3");
        var loader = Thing("loader").AddComponent<LoadScene>();
        Host.Frame(0.02f);
        loader.LoadLevel();
        Host.Frame(0.02f);
        // LoadLevel goes from level1 at index 0 to level2.
        Assert.Equal("level2", SceneManager.GetActiveScene().name);

        loader = Thing("loader").AddComponent<LoadScene>();
        Host.Frame(0.02f);
        loader.LoadThisLevel();
        Host.Frame(0.02f);
        Assert.Equal("level2", SceneManager.GetActiveScene().name);
        // LoadThisLevel reloads level2, and the loader made before the reload is destroyed with
        // the scene.
        Assert.False(loader);
    }

    [Fact]
    public void SongDoneFollowsTheSongAndTheNoiseOutlivesTheScene()
    {
        SceneManager.SetBuildList("presentation", "mainMenu");
        AudioSource song = Thing("song").AddComponent<AudioSource>();
        Animator logo = Thing("logo").AddComponent<Animator>();
        Host.Add<endOfPresentationSong>(song.gameObject, "song", song, "logoAnim", logo);
        GameObject noise = Thing("noise");
        noise.AddComponent<keepNoise>();
        song.Play();
        Host.Frame(0.02f);
        // While the song plays, the logo's "songDone" is false; once the song stops playing, the
        // next frame sets it.
        Assert.False(logo.GetBool("songDone"));
        song.Pause();
        Host.Frame(0.02f);
        Assert.True(logo.GetBool("songDone"));

        SceneManager.LoadScene("mainMenu");
        Host.Frame(0.02f);
        // After moving to mainMenu the keepNoise object survives while the song object is
        // destroyed with the scene.
        Assert.True(noise);
        Assert.False(song);
    }

    [Theory]
    [InlineData("loop", true)]
    [InlineData("other loop", false)]
    public void OneBoxMusicLoopStays(string newName, bool oldStays)
    {
        GameObject old = Thing("loop", "BoxMusicLoop");
        Host.Frame(0.02f);
        GameObject loop = Thing(newName, "BoxMusicLoop");
        loop.AddComponent<BoxRotSelfDestruct>();
        Host.Frame(0.02f);
        // A new loop with the same name as an existing one removes itself, so the first stays.
        // With a different name only the new one is left.
        Assert.Equal(new[] { oldStays ? old : loop }, GameObject.FindGameObjectsWithTag("BoxMusicLoop"));
    }
}
