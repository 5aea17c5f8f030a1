using UnityEngine;

public class KeySpitterScript : MonoBehaviour
{
    [SerializeField] float keySpitRate;
    [SerializeField] GameObject key;
    [SerializeField] PlayerControllerCollide player;
    float timer;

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
        if(player.isPaused == false)
        {
            // The timer only runs while unpaused, so paused time doesn't count toward spawning.
            timer += Time.deltaTime;
        }
        
        if(timer >= keySpitRate)
        {
            //spawn key at random spot waaay down it goes up
            //use key prefab with its own script
            timer = 0;
            // The int overload of Random.Range excludes the max, so x is a whole number from -4 to
            // 3.
            var cloneKey = Instantiate(key, new Vector3(Random.Range(-4, 4), -90, 0), key.transform.rotation);
            cloneKey.GetComponent<KeyGoingUpScript>().isOGKey = false;
        }
    }
}
