// The start: does the engine's part for one play-through of the game's opening, through the stand-in
// for the Unity engine (stubs/UnityEngine). It makes each scene's objects and joins the game's scripts
// as the scene would, runs frames, presses the buttons and prints what the scripts did.
using System;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

SceneManager.SetBuildList("mainMenu", "level1", "level2");
var (menu, quitter, newGameStart, transitions) = MainMenu();

quitter.GameOne();
Animator playing = newGameStart.currentState != "" ? newGameStart : transitions;
Console.WriteLine($"slot {PlayerPrefs.GetInt("File")} chosen: {playing.name} plays \"{playing.currentState}\"");
menu.ToLevelOne();
Host.Frame(0.02f);
Console.WriteLine($"scene: {SceneManager.GetActiveScene().name}");

var manager = Host.Add<SceneManagerPro>(new GameObject("SceneManagerPro"), "save", new GameObject("SaveGame").AddComponent<SaveGame>());
var player = new GameObject("player") { tag = "Player" };
var controller = player.AddComponent<PlayerControllerCollide>();
Collider2D body = player.AddComponent<BoxCollider2D>();
player.AddComponent<Rigidbody2D>();
var key = new GameObject("key");
Animator keyAnimation = key.AddComponent<Animator>();
key.AddComponent<BoxCollider2D>();
Key keyScript = key.AddComponent<Key>();
keyScript.player = controller;
keyScript.manager = manager;
var exit = new GameObject("exit");
Host.Add<ExitSceneScript>(exit, "proChoice", manager);
Host.Frame(0.02f);

key.SendMessage("OnTriggerEnter2D", body);
Host.Frame(0.02f);
Console.WriteLine($"keys collected: {manager.keysCollected}; the key plays \"{keyAnimation.currentState}\"");
exit.SendMessage("OnTriggerEnter2D", body);
Host.Frame(0.02f);
Console.WriteLine($"scene: {SceneManager.GetActiveScene().name}");

// The pause menu's script; only its button is pressed here, so it does not run.
var pauseMenu = new GameObject("pauseMenu").AddComponent<MenuManip>();
pauseMenu.enabled = false;
pauseMenu.ToMainMenu();
Host.Frame(0.02f);
Console.WriteLine($"scene: {SceneManager.GetActiveScene().name}");
MainMenu();

// The main menu: MenuManip with its gameQuitter and SaveGame, the event system and the slot texts.
static (MenuManip, gameQuitter, Animator, Animator) MainMenu()
{
    var objects = new GameObject("menu");
    Animator newGameStart = new GameObject("newGameStart").AddComponent<Animator>();
    Animator transitions = new GameObject("transitions").AddComponent<Animator>();
    var quitter = Host.Add<gameQuitter>(objects, "newGameStart", newGameStart, "transitions", transitions,
        "save", objects.AddComponent<SaveGame>());
    var events = Host.Add<EventSystem>(new GameObject("EventSystem"), "firstSelectedGameObject", new GameObject("newGameButton"));
    Text[] slots = { new GameObject("file1").AddComponent<Text>(), new GameObject("file2").AddComponent<Text>(), new GameObject("file3").AddComponent<Text>() };
    var menu = Host.Add<MenuManip>(objects, "gameqit", quitter, "evsys", events, "file1", slots[0], "file2", slots[1], "file3", slots[2]);
    Host.Frame(0.02f);
    foreach (Text slot in slots) Console.WriteLine($"{slot.name}: {slot.text}");
    return (menu, quitter, newGameStart, transitions);
}
