using UnityEngine;

public class ExitSceneScript : MonoBehaviour
{
    [SerializeField] SceneManagerPro proChoice;
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    /// <summary>
    /// Only objects tagged Player advance the level.
    /// </summary>
    private void OnTriggerEnter2D(Collider2D collision)
    {
        if(collision.gameObject.tag == "Player")
        {
            proChoice.NextLevel();
        }
    }
}
