/*
 * Takes over the player once it enters this box's trigger. The player is frozen, parented to the
 * box and eased toward a fixed point, then hidden while a meld animation plays. After
 * BeginControl, FixedUpdate steers the box's Rigidbody2D from input. Update opens the pause menu
 * on Cancel and UnPauseGameMiniGameBox reverses it; both pause or resume the music through
 * MiniGameHandler only once its changed flag is set.
 */
using UnityEngine;

public class MiniGameBoxControllerScript : MonoBehaviour
{
    public bool isBeingControlled;
    public bool isPausedMini;
    public Vector2 movement;
    Vector2 refVelocity = Vector2.zero;
    Rigidbody2D rigBigBox;
    [SerializeField]
    SceneManagerPro sceneMan;
    [SerializeField]
    Animator pauseMenu;
    [SerializeField]
    MiniGameHandler miniGame;
    [SerializeField]
    Animator miniGameAnim;
    [SerializeField]
    BoxCollider2D secondCollider;
    [SerializeField]
    GameObject[] monitorWalls;
    [SerializeField]
    BoxCollider2D[] floorColliders;
    bool changed;
    Collider2D playa;
    float timeToCenter;
    bool playedAnim;
    Vector3 enterPosition;
    float timeToAdd;
    bool isNowControlling;

    // Start is called before the first frame update
    void Start()
    {
        isBeingControlled = false;
        isPausedMini = false;
        changed = false;
        rigBigBox = this.gameObject.GetComponent<Rigidbody2D>();
        timeToCenter = 0;
        timeToAdd = 0.05f;
        playedAnim = false;
        enterPosition = Vector3.zero;
        isNowControlling = false;
    }

    void FixedUpdate()
    {
        if (isBeingControlled)
        {
            if (timeToCenter < 1)
            {
                // The easing step starts at 0.05 and shrinks by 0.0012 each fixed step, so the
                // move slows near the target: after 31 steps timeToCenter is about 0.992, and
                // after 32 it passes 1 and is clamped.
                playa.transform.position = Vector3.Lerp(enterPosition, new Vector3(0, 0, 11.07f), timeToCenter);
                timeToCenter += timeToAdd;
                timeToAdd -= 0.0012f;
                if (timeToCenter >= 1)
                {
                    timeToCenter = 1;
                }
            }
            else
            {
                if (!playedAnim)
                {
                    miniGameAnim.Play("miniGame2PlayerMeld");
                    playa.gameObject.SetActive(false);
                    playedAnim = true;
                }
                else
                {
                    if (isNowControlling)
                    {
                        if (!isPausedMini)
                        {
                            // Velocity is applied from the movement built on the previous fixed
                            // step, so input read here takes effect one step later; keyboard
                            // horizontal input wins over the joystick axis, and a full axis gives
                            // 20 units per second.
                            rigBigBox.velocity = movement;
                            movement = rigBigBox.velocity;
                            // Input.GetAxis() is used to get the user's input
                            if (Input.GetAxis("Horizontal") != 0)
                            {
                                movement.x = Input.GetAxis("Horizontal") * 20f;
                            }
                            else if (Input.GetAxis("HorizontalJoy") != 0)
                            {
                                movement.x = Input.GetAxis("HorizontalJoy") * 20f;
                            }
                            else { movement.x = 0; }
                            movement.y = Input.GetAxis("Vertical") * 20f;
                        }
                    }
                }
            }
        }
    }

    private void Update()
    {
        if (isNowControlling && Input.GetButtonDown("Cancel") && !sceneMan.isChangingLevels && !isPausedMini)
        {
            // Pausing is skipped while the pause menu animator is already in either of these
            // states, so Cancel cannot retrigger the pause from them.
            if (!pauseMenu.GetCurrentAnimatorStateInfo(0).IsName("PauseManager"))
            {
                if (!pauseMenu.GetCurrentAnimatorStateInfo(0).IsName("pauseToMenuFromOptions"))
                {
                    isPausedMini = true;
                    pauseMenu.SetTrigger("pause");
                    rigBigBox.Sleep();
                    rigBigBox.gravityScale = 0f;
                    // The music is only paused once the handler has started it on the first key.
                    if (miniGame.changed) { miniGame.PauseSongs(); }
                }
            }
        }
    }

    private void OnTriggerEnter2D(Collider2D player)
    {
        if (player.tag == "Player")
        {
            enterPosition = player.transform.position;
            playa = player;
            // The player is made kinematic and its controller and collider are switched off, so
            // physics and input leave it alone while it rides along as a child of the box.
            player.GetComponent<Rigidbody2D>().velocity = Vector2.zero;
            player.GetComponent<Rigidbody2D>().bodyType = RigidbodyType2D.Kinematic;
            player.GetComponent<Rigidbody2D>().gravityScale = 0f;
            player.transform.SetParent(this.transform);
            player.GetComponent<PlayerControllerCollide>().enabled = false;
            player.GetComponent<BoxCollider2D>().enabled = false;
            isBeingControlled = true;
        }
    }

    public void BeginControl()
    {
        isNowControlling = true;
    }

    public void UnPauseGameMiniGameBox()
    {
        pauseMenu.SetTrigger("unpause");
        rigBigBox.WakeUp();
        // Gravity is set to 3 on resume whatever it was before the pause.
        rigBigBox.gravityScale = 3f;
        isPausedMini = false;
        if (miniGame.changed) { miniGame.ResumeSongs(); }
    }

    private void OnCollisionEnter2D(Collision2D wall)
    {
        // Every Wall-tagged object the box hits must carry DontGoThroughMonitor, since wallNum is
        // read without a check; only walls numbered 1 stop the box.
        if(wall.gameObject.tag == "Wall" && wall.gameObject.GetComponent<DontGoThroughMonitor>().wallNum == 1)
        {
            rigBigBox.velocity = Vector2.zero;
        }
    }
}
