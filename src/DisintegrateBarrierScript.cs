using UnityEngine;

public class DisintegrateBarrierScript : MonoBehaviour
{
    [SerializeField] MiniGameHandler handle;
   
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    /// <summary>
    /// Plays the no-key noise only for a key that has not been collected yet.
    /// </summary>
    private void OnTriggerEnter2D(Collider2D collision)
    {
        if(collision.tag == "Key" && !collision.GetComponent<Key>().collected)
        {
            handle.NoKeyNoise();
        }
    }

}
