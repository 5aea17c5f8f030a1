/*
 * These tests run level components together in one simulated scene. Each test builds its objects
 * with Thing and Host.Add, moves time with Host.Frame or Frames, or sends trigger and
 * animation-event messages, and then checks results: the shared SceneManagerPro's counters and
 * flags, animator state names, layers, transforms, audio volumes or the active scene. The
 * constructor loads level1 from a three-scene build list. It creates one player with a box
 * collider and rigidbody, and that body is the collider most trigger messages pass. Keys, phasing
 * objects and the exit all hold the same controller or manager, so setting the controller's
 * toRotate flag affects every one of them.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

/// <summary>
/// Keys, phasing, the exit, the camera, the floor, the grid and the way to the bonus stage,
/// joined as a level scene joins them.
/// </summary>
public class LevelTests : StandIn
{
    /// <summary>
    /// Shared scene manager built with a SaveGame; its keysCollected and isChangingLevels fields
    /// are what the key and exit tests read.
    /// </summary>
    readonly SceneManagerPro manager;
    readonly GameObject player;
    /// <summary>
    /// The player's controller; keys and AntiPhase read its toRotate flag, which later tests set to
    /// true to block collecting and phasing.
    /// </summary>
    readonly PlayerControllerCollide controller;
    /// <summary>
    /// The player's collider, passed as the argument of OnTriggerEnter2D whenever a test needs the
    /// player as the thing touching.
    /// </summary>
    readonly BoxCollider2D body;

    public LevelTests()
    {
        // Index order matters: level1 sits at build index 1 and level2 at 2, so the exit test's
        // "next level" from level1 is level2.
        SceneManager.SetBuildList("mainMenu", "level1", "level2");
        SceneManager.LoadScene("level1");
        // The exit test shows a scene load takes effect only after a frame, so this frame makes
        // level1 the active scene before the components are built.
        Host.Frame(0.02f);
        manager = Host.Add<SceneManagerPro>(Thing("SceneManagerPro"), "save", Thing("SaveGame").AddComponent<SaveGame>());
        player = Thing("player", "Player");
        controller = player.AddComponent<PlayerControllerCollide>();
        body = player.AddComponent<BoxCollider2D>();
        player.AddComponent<Rigidbody2D>();
    }

    /// <summary>
    /// Builds a key wired to the shared controller and manager, with its own Animator, collider and
    /// collect AudioSource; the tag picks the key kind whose collect animation
    /// EachKeyTagPlaysItsCollectAnimation checks.
    /// </summary>
    Key MakeKey(string tag = "Untagged")
    {
        GameObject key = Thing("key", tag);
        key.AddComponent<Animator>();
        key.AddComponent<BoxCollider2D>();
        Key script = Host.Add<Key>(key, "player", controller, "manager", manager, "collect", key.AddComponent<AudioSource>());
        // One frame lets the new key run its first frame before any trigger is sent at it.
        Host.Frame(0.02f);
        return script;
    }

    /// <summary>
    /// Name of the animator's current state; it stays "" when nothing has been played, as the
    /// collected key in KeysDisintegrateChimeFadeAndDie shows.
    /// </summary>
    static string State(Component c) => c.GetComponent<Animator>().currentState;

    [Fact]
    public void PlayerCollectsAKeyOnceAndNotBehindOrWhileRotating()
    {
        Key key = MakeKey();
        key.gameObject.SendMessage("OnTriggerEnter2D", body);
        Assert.Equal(1, manager.keysCollected);
        Assert.Equal("regKeyCollect", State(key));
        // A second touch on the same key leaves the count at 1, so a key counts only once.
        key.gameObject.SendMessage("OnTriggerEnter2D", body);
        Assert.Equal(1, manager.keysCollected);

        Key behind = MakeKey();
        // This key is the "behind" case from the test name, and layer 1 is how the test marks it;
        // the next key is made while the controller is rotating. Neither may count or set
        // collected.
        behind.gameObject.layer = 1;
        behind.gameObject.SendMessage("OnTriggerEnter2D", body);
        controller.toRotate = true;
        Key turning = MakeKey();
        turning.gameObject.SendMessage("OnTriggerEnter2D", body);
        Assert.Equal(1, manager.keysCollected);
        Assert.False(behind.collected || turning.collected);
    }

    [Theory]
    [InlineData("AntiKey", "antiKeyCollect")]
    [InlineData("StaticKey", "keyCollect")]
    [InlineData("ReverseKey", "reverseKeyCollect")]
    public void EachKeyTagPlaysItsCollectAnimation(string tag, string animation)
    {
        Key key = MakeKey(tag);
        key.gameObject.SendMessage("OnTriggerEnter2D", body);
        Assert.Equal(animation, State(key));
    }

    [Fact]
    public void KeysDisintegrateChimeFadeAndDie()
    {
        // The "Disintegrate" tag on this collider is what the keys react to.
        Collider2D barrier = Thing("barrier", "Disintegrate").AddComponent<BoxCollider2D>();
        Key key = MakeKey(), collected = MakeKey();
        collected.collected = true;
        key.gameObject.SendMessage("OnTriggerEnter2D", barrier);
        collected.gameObject.SendMessage("OnTriggerEnter2D", barrier);
        // Only the uncollected key plays keyDisintegrate; the collected one ignores the barrier
        // and keeps the empty state.
        Assert.Equal(("keyDisintegrate", ""), (State(key), State(collected)));

        AudioSource sound = key.GetComponent<AudioSource>();
        key.gameObject.SendMessage("KeyChime");
        Assert.True(sound.isPlaying);
        Host.Frame(0.5f);
        // The chime alone does not fade: after half a second the volume is still 1.
        Assert.Equal(1, sound.volume);
        key.gameObject.SendMessage("KeyStartFade");
        Host.Frame(0.5f);
        // Once KeyStartFade is sent, half a second lowers the volume from 1 to 0.55, a drop of
        // 0.45.
        Assert.Equal(0.55f, sound.volume, 5);
        key.gameObject.SendMessage("KeyDeath");
        // The frame lets the destruction started by KeyDeath finish, so the destroyed object then
        // compares false.
        Host.Frame(0.02f);
        Assert.False(key.gameObject);
    }

    [Theory]
    [InlineData(true, 0, 1)]
    [InlineData(false, 8, 12)]
    public void PhasingSwitchesTheLayerButNotWhileRotating(bool isKey, int touching, int apart)
    {
        GameObject mask = Thing("phase");
        // Layer 9 matches the mask value 1 << 9 = 512 passed as phaseMask, so the overlap counts
        // as phasing.
        mask.layer = 9;
        mask.AddComponent<BoxCollider2D>();
        GameObject thing = Thing("thing");
        Animator anim = thing.AddComponent<Animator>();
        Host.Add<AntiPhase>(thing, "pcc", controller, "collie", thing.AddComponent<BoxCollider2D>(), "phaseMask", (LayerMask)(1 << 9),
            "anim", anim, "isKey", isKey);
        Host.Frame(0.02f);
        Assert.Equal((touching, true), (thing.layer, anim.GetBool("phasing")));
        thing.transform.position = new Vector3(5, 0);
        Host.Frame(0.02f);
        Assert.Equal((apart, false), (thing.layer, anim.GetBool("phasing")));
        controller.toRotate = true;
        thing.transform.position = new Vector3(0, 0);
        Host.Frame(0.02f);
        // While the controller rotates, moving back onto the mask changes nothing: the layer stays
        // at its apart value and "phasing" stays false.
        Assert.Equal((apart, false), (thing.layer, anim.GetBool("phasing")));
    }

    [Theory]
    [InlineData(0, 1)]
    [InlineData(5, 5)]
    public void ExitSavesTheSlotAndLoadsTheNextLevel(int unlockedBefore, int unlockedAfter)
    {
        // Slot 2 is saved with the given unlock count and selected through the "File" pref, so the
        // exit writes to that slot.
        SaveGame save = Thing("save").AddComponent<SaveGame>();
        save.saveFile = 2;
        save.levelsUnlocked = unlockedBefore;
        save.Save();
        PlayerPrefs.SetInt("File", 2);
        GameObject exit = Thing("exit");
        Host.Add<ExitSceneScript>(exit, "proChoice", manager);
        Host.Frame(0.02f);

        // A collider other than the player's body does not trigger the exit, and level1 stays
        // active after the frame.
        exit.SendMessage("OnTriggerEnter2D", Thing("box").AddComponent<BoxCollider2D>());
        Host.Frame(0.02f);
        Assert.Equal("level1", SceneManager.GetActiveScene().name);

        exit.SendMessage("OnTriggerEnter2D", body);
        // The flag is raised at once on the player's touch, while the load of level2 shows only
        // after the next frame.
        Assert.True(manager.isChangingLevels);
        Host.Frame(0.02f);
        Assert.Equal("level2", SceneManager.GetActiveScene().name);
        save.Load(2);
        // Slot 2 now records level 2. An unlock count of 0 becomes 1 and 5 stays 5, so the exit
        // never lowers it.
        Assert.Equal((2, 2, unlockedAfter), (save.loadedSave.gameFile, save.loadedSave.currentLevel, save.loadedSave.levelsUnlocked));
    }

    [Fact]
    public void TripwireMakesTheCameraFollowThePlayer()
    {
        Camera cam = Thing("camera").AddComponent<Camera>();
        cam.transform.position = new Vector3(0, 0, -10);
        GameObject wire = Thing("wire");
        Host.Add<CameraFollowTripwire>(wire, "cam", cam);
        wire.SendMessage("OnTriggerEnter2D", Thing("box").AddComponent<BoxCollider2D>());
        // A trigger from a non-player collider leaves the camera unparented.
        Assert.Null(cam.transform.parent);
        wire.SendMessage("OnTriggerEnter2D", body);
        player.transform.position = new Vector3(3, 1);
        // No frame runs between the move and the check, so the camera follows by being attached to
        // the player. It keeps its z of -10 and sits at the player's (3, 1).
        Assert.Equal(new Vector3(3, 1, -10), cam.transform.position);
    }

    [Fact]
    public void LockedCameraFollowsThePlayerUntilTheEndBarrier()
    {
        GameObject cam = Thing("camera"), barrier = Thing("barrier");
        cam.transform.position = new Vector3(0, 0, -10);
        Host.Add<EndBarrierScript>(barrier, "cam", Host.Add<LockCameraScript>(cam, "player", player));
        player.transform.position = new Vector3(2, 1);
        Host.Frame(0.02f);
        // With the player at (2, 1), the locked camera sits 3 units higher at (2, 4) and keeps its
        // own z of -10.
        Assert.Equal(new Vector3(2, 4, -10), cam.transform.position);
        barrier.SendMessage("OnTriggerEnter2D", body);
        player.transform.position = new Vector3(7, 1);
        Host.Frame(0.02f);
        // After the player touches the end barrier, moving the player to (7, 1) no longer moves
        // the camera.
        Assert.Equal(new Vector3(2, 4, -10), cam.transform.position);
    }

    [Fact]
    public void FloorFadesWithHeightAndStopsBeingSolidFromNineTenths()
    {
        GameObject floor = Thing("floor");
        SpriteRenderer mask = Thing("mask").AddComponent<SpriteRenderer>();
        ParticleSystem particle = Thing("particle").AddComponent<ParticleSystem>();
        BoxCollider2D solid = floor.AddComponent<BoxCollider2D>();
        Host.Add<FloorFadeScript>(floor, "mask", mask, "particle", particle);
        // The four points fit alpha = (4.5 - y) / 9: y 4.5 gives 0, -3.59 gives 8.09 / 9 ≈ 0.899,
        // -3.61 gives 0.901, -4.5 gives 1. The collider turns off once alpha passes 0.9, and the
        // particle colour always matches the mask.
        foreach (var (y, alpha, isSolid) in new[] { (4.5f, 0f, true), (-3.59f, 0.899f, true), (-3.61f, 0.901f, false), (-4.5f, 1f, false) })
        {
            floor.transform.position = new Vector3(0, y);
            Host.Frame(0.02f);
            Assert.Equal(alpha, mask.color.a, 3);
            Assert.Equal(mask.color, particle.startColor);
            Assert.Equal(isSolid, solid.enabled);
        }
    }

    [Fact]
    public void GridMakesOneCopyAfterASpriteHeightAndTimedObjectsLeave()
    {
        // The "Spinsaroundsy" tag is how the grid finds the spinner that becomes its copy's
        // parent; "Grid" tags both the original and the copy.
        GameObject spinner = Thing("spinner", "Spinsaroundsy"), grid = Thing("grid", "Grid"), timed = Thing("timed");
        spinner.transform.position = new Vector3(0, 10);
        grid.transform.position = new Vector3(1, 2);
        // Sprite height 0.5 is the distance the test name ties to when a copy appears.
        grid.AddComponent<SpriteRenderer>().size = new Vector2(1, 0.5f);
        Host.Add<GridMovement>(grid, "limitDeath", -1f);
        Host.Add<DeleteByItselfScript>(timed, "timer", 1f);
        Frames(45);
        // After 45 frames only the original grid exists; the copy appears between frames 45 and
        // 90.
        Assert.Single(GameObject.FindGameObjectsWithTag("Grid"));
        Frames(45);
        GameObject[] grids = GameObject.FindGameObjectsWithTag("Grid");
        Assert.Equal(2, grids.Length);
        Assert.Same(spinner.transform, grids[1].transform.parent);
        // The copy started at the spawn point in the spinner's space and has moved down since.
        Assert.InRange(grids[1].transform.localPosition.y, 1.5f, 2f);
        // The object with a one-second timer has removed itself by frame 90, and the original
        // grid, with a death limit of -1, is gone 15 frames later.
        Assert.False(timed);
        Frames(15);
        Assert.False(grid);
    }

    [Fact]
    public void BirdStopsThePanelAndStartsTheBonusTransition()
    {
        // Gravity is zeroed first so the check below shows the bird's touch restoring it to 1.
        player.GetComponent<Rigidbody2D>().gravityScale = 0;
        RotatePanel panel = Thing("panel").AddComponent<RotatePanel>();
        Animator transition = Thing("transition").AddComponent<Animator>();
        GameObject bird = Thing("bird");
        Host.Add<FollowThatBirdScript>(bird, "transToMinigame", transition, "panel", panel);
        Host.Frame(0.02f);
        bird.SendMessage("OnTriggerEnter2D", body);
        Assert.Equal(1, player.GetComponent<Rigidbody2D>().gravityScale);
        // Touching the bird plays miniGameTransition and clears the panel's canRotate flag.
        Assert.Equal("miniGameTransition", transition.currentState);
        Assert.False(panel.canRotate);
    }

    [Fact]
    public void BringPlayerPinsTheCameraAndHoldsThePlayer()
    {
        var box = player.AddComponent<MiniGameBoxControllerScript>();
        GameObject cam = Thing("camera"), bringer = Thing("bringer");
        // The camera starts as a child of the player so the test can show BringPlayer detaching
        // it.
        cam.transform.SetParent(player.transform);
        player.transform.position = new Vector3(2, 3);
        player.GetComponent<Rigidbody2D>().velocity = new Vector2(5, 5);
        bringer.transform.position = new Vector3(10, 0);
        Animator fade = bringer.AddComponent<Animator>();
        var bring = Host.Add<BringPlayerScript>(bringer, "player", player, "mainCamera", cam, "fade", fade);
        Host.Frame(0.02f);

        // BringPlayer disables the player's box controller, unparents the camera, puts the player
        // under the bringer and zeroes the (5, 5) velocity.
        bring.BringPlayer();
        Assert.False(box.enabled);
        Assert.Null(cam.transform.parent);
        Assert.Same(bringer.transform, player.transform.parent);
        Assert.Equal(Vector2.zero, player.GetComponent<Rigidbody2D>().velocity);
        cam.transform.position = new Vector3(0, 0);
        Host.Frame(0.02f);
        // One frame puts the displaced camera back at the player's (2, 3) with the z value
        // asserted here.
        Assert.Equal(new Vector3(2, 3, -44.47584f), cam.transform.position);
        bring.BeginFadeOut();
        Assert.Equal("fadeOut", fade.currentState);
    }
}
