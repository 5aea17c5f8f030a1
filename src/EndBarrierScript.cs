using UnityEngine;

public class EndBarrierScript : MonoBehaviour
{
    [SerializeField] LockCameraScript cam;
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    /// <summary>
    /// Any collider, not only the player, stops the camera from following.
    /// </summary>
    private void OnTriggerEnter2D(Collider2D collision)
    {
        cam.isFollowing = false;
    }
}
