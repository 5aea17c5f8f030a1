/*
 * BringPlayer takes control from the player. It disables the minigame controller, detaches the
 * camera and pins it at the player's position, parents the player to this object, and zeroes its
 * velocity. BeginFadeOut starts the fade animation.
 */
using UnityEngine;

public class BringPlayerScript : MonoBehaviour {
    [SerializeField]
    GameObject player;
    [SerializeField]
    GameObject mainCamera;
    [SerializeField]
    Animator fade;
    Vector3 posit;
    bool broughtPlayer;
	// Use this for initialization
	void Start () {
        broughtPlayer = false;
    }
	
	// Update is called once per frame
	void LateUpdate () {
		// LateUpdate runs after other updates, so the pin overrides any camera movement made
		// earlier in the frame.
		if(broughtPlayer && mainCamera.transform.position != posit)
        {
            mainCamera.transform.position = posit;
        }
	}

    public void BringPlayer()
    {
        player.GetComponent<MiniGameBoxControllerScript>().enabled = false;
        mainCamera.transform.parent = null;
        posit = new Vector3(player.transform.position.x, player.transform.position.y, -44.47584f);
        mainCamera.transform.position = posit;
        player.transform.SetParent(transform);
        player.GetComponent<Rigidbody2D>().velocity = Vector2.zero;
        broughtPlayer = true;
    }

    public void BeginFadeOut()
    {
        fade.Play("fadeOut");
    }
}
