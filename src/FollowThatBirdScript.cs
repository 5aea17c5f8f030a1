using UnityEngine;

public class FollowThatBirdScript : MonoBehaviour
{
    [SerializeField] Animator transToMinigame;
    [SerializeField] RotatePanel panel;
    Camera gameCam;
    bool isFollowing;
    // Start is called before the first frame update
    void Start()
    {
        gameCam = FindObjectOfType<Camera>();   
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    private void OnTriggerEnter2D(Collider2D player)
    {
        if(player.tag == "Player")
        {
            // Brings back gravity and locks panel rotation before the minigame transition plays.
            player.GetComponent<Rigidbody2D>().gravityScale = 1;
            transToMinigame.Play("miniGameTransition");
            panel.canRotate = false;
        }
    }

}
