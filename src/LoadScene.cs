using UnityEngine;
using UnityEngine.SceneManagement;

public class LoadScene : MonoBehaviour
{
    Scene thisScene;
    // Start is called before the first frame update
    void Start()
    {
        // Cached at Start, so both loads use the scene that was active when this object started.
        thisScene = SceneManager.GetActiveScene();
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    public void LoadLevel()//or start level
    {
        SceneManager.LoadScene(thisScene.buildIndex + 1);
    }

    public void LoadThisLevel()
    {
        SceneManager.LoadScene(thisScene.buildIndex);
    }

    
}
