/*
 * Handles a key pickup. When the player enters its trigger while player.toRotate is false, it
 * counts the key once with the scene manager and plays a collect animation chosen by its tag. A
 * Disintegrate trigger plays a dissolve animation instead. KeyChime, KeyStartFade and KeyDeath
 * play the sound, start a volume fade and destroy the key when called.
 */
using UnityEngine;
using UnityEngine.Rendering.Universal;
using UnityEngine.EventSystems;

public class Key : MonoBehaviour
{
    public PlayerControllerCollide player;

    public SceneManagerPro manager;

    [SerializeField] AudioSource collect;

    public bool collected;

    bool fading;

    // Start is called before the first frame update
    void Start()
    {
        collected = false;
    }

    // Update is called once per frame
    void Update()
    {
        if(fading && collect != null)
        {
            // Lowers volume by 0.9 per second, so full volume reaches zero in about 1.1 seconds.
            collect.volume -= Time.deltaTime * 0.9f;
        }
    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
        // collected stops a second count, and keys on layer 1 are ignored.
        if(collision.tag == "Player" && collected == false && player.toRotate == false && gameObject.layer != 1)
        {
            manager.KeyCount();
            collected = true;
            if(gameObject.tag == "AntiKey")
            {
                gameObject.GetComponent<Animator>().Play("antiKeyCollect");
            }
            else if(gameObject.tag == "StaticKey")
            {
                gameObject.GetComponent<Animator>().Play("keyCollect");
            }
            else if(gameObject.tag == "ReverseKey")
            {
                gameObject.GetComponent<Animator>().Play("reverseKeyCollect");
            }
            else
            {
                gameObject.GetComponent<Animator>().Play("regKeyCollect");
            }

        }
        else if (collision.tag == "Disintegrate" && collected == false)
        {
            gameObject.GetComponent<Animator>().Play("keyDisintegrate");
        }
    }

    public void KeyDeath()
    {
        Destroy(gameObject);
    }

    public void KeyChime()
    {
        if(collect != null)
        {
            collect.Play();
        }
    }

    public void KeyStartFade()
    {
        fading = true;
    }
}
