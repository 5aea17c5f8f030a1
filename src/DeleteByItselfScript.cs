using UnityEngine;

/// <summary>
/// Destroys its object once timer seconds have passed since it spawned.
/// </summary>
public class DeleteByItselfScript : MonoBehaviour
{
    float time;
    [SerializeField] float timer;
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        time += Time.deltaTime;

        if(time >= timer)
        {
            Destroy(gameObject);
        }
    }
}
