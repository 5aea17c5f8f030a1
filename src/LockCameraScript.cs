using UnityEngine;

public class LockCameraScript : MonoBehaviour
{
    public bool isFollowing;

    [SerializeField] GameObject player;
    // Start is called before the first frame update
    void Start()
    {
        isFollowing = true;
    }

    // Update is called once per frame
    void Update()
    {
        if (isFollowing == true)
        {
            Vector3 camPosition = transform.position;
            camPosition.x = player.transform.position.x;
            // Keeps the camera 3 units above the player on both axes' follow, leaving z untouched.
            camPosition.y = player.transform.position.y + 3;
            transform.position = camPosition;
        }
        
    }
}
