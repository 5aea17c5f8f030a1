using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// The big box, the layered music, the rising keys, the barrier and the monitor walls,
/// joined as the bonus stage joins them.
/// </summary>
public class BonusTests : StandIn
{
    readonly SceneManagerPro manager;
    readonly MiniGameHandler handler;
    readonly AudioSource[] cues;
    readonly Animator changeAnim, pauseMenu, miniGameAnim;
    readonly MiniGameBoxControllerScript box;
    readonly GameObject player;
    readonly PlayerControllerCollide controller;
    readonly BoxCollider2D body;

    public BonusTests()
    {
        manager = Thing("SceneManagerPro").AddComponent<SceneManagerPro>();
        cues = Enumerable.Range(0, 5).Select(i => Thing("cue " + i).AddComponent<AudioSource>()).ToArray();
        foreach (AudioSource layer in cues.Skip(1)) layer.volume = 0;
        changeAnim = Thing("camera").AddComponent<Animator>();
        handler = Host.Add<MiniGameHandler>(Thing("handler"), "sceneMan", manager, "changeAnim", changeAnim, "musicCues", cues, "volumeSpeed", 1f);
        pauseMenu = Thing("pauseMenu").AddComponent<Animator>();
        miniGameAnim = Thing("meld").AddComponent<Animator>();
        GameObject big = Thing("bigBox");
        big.AddComponent<Rigidbody2D>();
        box = Host.Add<MiniGameBoxControllerScript>(big, "sceneMan", manager, "pauseMenu", pauseMenu, "miniGame", handler, "miniGameAnim", miniGameAnim);
        player = Thing("player", "Player");
        controller = player.AddComponent<PlayerControllerCollide>();
        body = player.AddComponent<BoxCollider2D>();
        player.AddComponent<Rigidbody2D>();
        Host.Frame(0.5f);
    }

    /// <summary>
    /// Each key is counted and then followed by a frame, so the scripts' Update sees the count rise
    /// one key at a time rather than in one jump.
    /// </summary>
    void Keys(int count)
    {
        for (int i = 0; i < count; i++)
        {
            manager.KeyCount();
            Host.Frame(0.5f);
        }
    }

    [Fact]
    public void BoxTakesThePlayerInMeldsAndIsSteered()
    {
        // The player starts 4 units right of the box. After the trigger it is expected to be
        // kinematic with no gravity, parented to the box, and to have its controller and collider
        // off.
        player.transform.position = new Vector3(4, 0);
        box.gameObject.SendMessage("OnTriggerEnter2D", body);
        Rigidbody2D playerBody = player.GetComponent<Rigidbody2D>();
        Assert.Equal((RigidbodyType2D.Kinematic, 0f), (playerBody.bodyType, playerBody.gravityScale));
        Assert.Same(box.transform, player.transform.parent);
        Assert.False(controller.enabled || body.enabled);

        // Forty frames later the player is expected within 0.1 of x = 0, deactivated, and the meld
        // animation is expected to be playing.
        Frames(40);
        Assert.InRange(player.transform.position.x, 0f, 0.1f);
        Assert.Equal("miniGame2PlayerMeld", miniGameAnim.currentState);
        Assert.False(player.activeSelf);

        Input.SetAxis("Horizontal", 0.5f);
        Input.SetAxis("Vertical", -1);
        // Input before BeginControl is expected to leave the box still.
        Frames(2);
        Assert.Equal(Vector2.zero, box.GetComponent<Rigidbody2D>().velocity);
        box.gameObject.SendMessage("BeginControl");
        Frames(2);
        // Horizontal 0.5 and Vertical -1 give (10, -20), and HorizontalJoy -1 then gives (-20,
        // -20). Both results fit 20 per unit of axis.
        Assert.Equal(new Vector2(10, -20), box.GetComponent<Rigidbody2D>().velocity);
        Input.SetAxis("Horizontal", 0);
        Input.SetAxis("HorizontalJoy", -1);
        Frames(2);
        Assert.Equal(new Vector2(-20, -20), box.GetComponent<Rigidbody2D>().velocity);
    }

    [Fact]
    public void CancelPausesTheBoxAndTheMusicOnceItHasStarted()
    {
        Rigidbody2D rig = box.GetComponent<Rigidbody2D>();
        // Cancel is expected to do nothing until BeginControl has run.
        Press("Cancel");
        Assert.False(box.isPausedMini);

        box.BeginControl();
        Press("Cancel");
        Assert.True(box.isPausedMini && rig.IsSleeping() && pauseMenu.GetBool("pause"));
        // A paused box is expected to have gravity 0, and unpausing is expected to set it to 3.
        Assert.Equal(0, rig.gravityScale);
        box.UnPauseGameMiniGameBox();
        Assert.False(box.isPausedMini || rig.IsSleeping());
        Assert.Equal(3, rig.gravityScale);
        Assert.True(pauseMenu.GetBool("unpause"));
        // No music plays before the first key, even after an unpause. After one key, Cancel stops
        // every cue and the unpause starts them all again.
        Assert.DoesNotContain(cues, c => c.isPlaying);

        Keys(1);
        Press("Cancel");
        Assert.DoesNotContain(cues, c => c.isPlaying);
        box.UnPauseGameMiniGameBox();
        Assert.All(cues, c => Assert.True(c.isPlaying));
    }

    [Fact]
    public void WallOneStopsTheBox()
    {
        GameObject wall = Thing("wall", "Wall"), other = Thing("wall", "Wall");
        wall.AddComponent<DontGoThroughMonitor>().wallNum = 1;
        other.AddComponent<DontGoThroughMonitor>().wallNum = 2;
        Rigidbody2D rig = box.GetComponent<Rigidbody2D>();
        rig.velocity = new Vector2(3, 4);
        // A collision with the wall numbered 2 keeps the velocity, while the one numbered 1 zeroes
        // it.
        box.gameObject.SendMessage("OnCollisionEnter2D", new Collision2D(other));
        Assert.Equal(new Vector2(3, 4), rig.velocity);
        box.gameObject.SendMessage("OnCollisionEnter2D", new Collision2D(wall));
        Assert.Equal(Vector2.zero, rig.velocity);
    }

    [Fact]
    public void MusicStartsOnTheFirstKeyLayersFadeInAndAllFadeOutAt40()
    {
        Assert.DoesNotContain(cues, c => c.isPlaying);
        Keys(1);
        Assert.All(cues, c => Assert.True(c.isPlaying));
        Assert.Equal("miniGameSlowZoom", changeAnim.currentState);

        // The count so far is 5 keys with switchNum 0; the sixth key gives switchNum 1 and layer 1
        // at 0.5 one 0.5-second frame later.
        Keys(4);
        Assert.Equal((0, 0f), (changeAnim.GetInteger("switchNum"), cues[1].volume));
        Keys(1);
        Assert.Equal((1, 0.5f), (changeAnim.GetInteger("switchNum"), cues[1].volume));
        // At 40 keys switchNum is 4 and every cue is full. The forty-first key starts the level
        // change with switchNum 5, and twenty more 0.5-second frames bring every cue to 0.
        Keys(34);
        Assert.Equal(4, changeAnim.GetInteger("switchNum"));
        Assert.All(cues, c => Assert.Equal(1, c.volume));
        Assert.False(manager.isChangingLevels);

        Keys(1);
        Assert.True(manager.isChangingLevels);
        Assert.Equal(5, changeAnim.GetInteger("switchNum"));
        Frames(20, 0.5f);
        Assert.All(cues, c => Assert.Equal(0, c.volume));
    }

    [Fact]
    public void BarrierSilencesTheFirstLayerForAnUncollectedKeyUntilTheNextKey()
    {
        Keys(1);
        GameObject barrier = Thing("barrier");
        Host.Add<DisintegrateBarrierScript>(barrier, "handle", handler);
        // Two keys are made and only the first is marked collected. The collider added to each one
        // is what the barrier's trigger receives.
        Key[] keys = Enumerable.Range(0, 2).Select(i => Host.Add<Key>(Thing("key", "Key"), "player", controller, "manager", manager)).ToArray();
        Host.Frame(0.5f);
        keys[0].collected = true;
        barrier.SendMessage("OnTriggerEnter2D", keys[0].gameObject.AddComponent<BoxCollider2D>());
        Assert.Equal(1, cues[0].volume);
        barrier.SendMessage("OnTriggerEnter2D", keys[1].gameObject.AddComponent<BoxCollider2D>());
        // Only the uncollected key silences cue 0, and the next counted key brings it back to 1.
        Assert.Equal(0, cues[0].volume);
        Keys(1);
        Assert.Equal(1, cues[0].volume);
    }

    [Fact]
    public void SpitterMakesRisingKeysOnlyWhileUnpaused()
    {
        GameObject template = Thing("key", "Key");
        template.transform.position = new Vector3(0, -100);
        // The template key sits at y = -100 with isOGKey set, and it is expected never to move or
        // be destroyed.
        Host.Add<KeyGoingUpScript>(template, "keySpeed", 1f, "player", controller, "isOGKey", true);
        Host.Add<KeySpitterScript>(Thing("spitter"), "keySpitRate", 1f, "key", template, "player", controller);
        controller.isPaused = true;
        Frames(3, 0.5f);
        // While paused, the spitter is expected to make no copies.
        Assert.Single(GameObject.FindGameObjectsWithTag("Key"));

        controller.isPaused = false;
        Frames(2, 0.5f);
        GameObject copy = GameObject.FindGameObjectsWithTag("Key")[1];
        Assert.InRange(copy.transform.position.x, -4, 3);
        // The first copy is expected at an x between -4 and 3 and at y = -90. It rises 1 unit in
        // the next frame and is gone within 40 more frames.
        Assert.Equal(-90, copy.transform.position.y);
        Host.Frame(0.5f);
        Assert.Equal((-89f, -100f), (copy.transform.position.y, template.transform.position.y));
        Frames(40, 0.5f);
        Assert.False(copy);
        Assert.True(template);
    }

    [Theory]
    [InlineData(1, -5, 0)]
    [InlineData(2, 5, 0)]
    [InlineData(3, 0, 5)]
    [InlineData(4, 0, -5)]
    public void EachMonitorWallStopsOnlyTheMovementTowardIt(int wallNum, float x, float y)
    {
        // Floors are placed on all four sides, and the wall goes on side wallNum: 1 left, 2 right,
        // 3 top, 4 bottom.
        var sides = new[] { new Vector3(-10, 0), new Vector3(10, 0), new Vector3(0, 10), new Vector3(0, -10) };
        foreach (Vector3 side in sides) Thing("floor", "Floor").AddComponent<BoxCollider2D>().transform.position = side;
        GameObject wall = Thing("wall", "Wall");
        wall.transform.position = sides[wallNum - 1];
        wall.AddComponent<BoxCollider2D>();
        Host.Add<DontGoThroughMonitor>(wall, "box", box).wallNum = wallNum;

        // Movement away from the wall is expected to stay unchanged, while movement toward it, the
        // signs given by the test data, is expected to become zero.
        box.movement = new Vector2(-x, -y);
        Host.Frame(0.02f);
        Assert.Equal(new Vector2(-x, -y), box.movement);
        box.movement = new Vector2(x, y);
        Host.Frame(0.02f);
        Assert.Equal(Vector2.zero, box.movement);
    }
}
