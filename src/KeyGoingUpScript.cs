using UnityEngine;

public class KeyGoingUpScript : MonoBehaviour
{
    [SerializeField] float keySpeed;
    [SerializeField] PlayerControllerCollide player;

    /// <summary>
    /// The template key has isOGKey set, so it never moves.
    /// </summary>
    public bool isOGKey;
    
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    private void FixedUpdate()
    {
        if(isOGKey == false && player.isPaused == false)
        {
            gameObject.transform.Translate(new Vector3(0, keySpeed, 0));
        }
      

        // Keys spawn at y = -90 and rise; reaching y = -50 removes them.
        if(gameObject.transform.position.y >= -50)
        {
            Destroy(gameObject);
        }
    }

    
}
