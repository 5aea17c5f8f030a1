/*
 * On Awake, when at least two BoxMusicLoop-tagged objects exist, only one of the first two found
 * is kept.
 */
using UnityEngine;

public class BoxRotSelfDestruct : MonoBehaviour {

    void Awake()
    {
        if(GameObject.FindGameObjectsWithTag("BoxMusicLoop").Length >= 2)
        {

            // GameObject.ToString includes the object's name, so matching names destroy this
            // object, and differing names destroy the first one found.
            if (GameObject.FindGameObjectsWithTag("BoxMusicLoop")[0].ToString() == GameObject.FindGameObjectsWithTag("BoxMusicLoop")[1].ToString())
            {
                Destroy(this.gameObject);
            }
            else
            {
                Destroy(GameObject.FindGameObjectsWithTag("BoxMusicLoop")[0]);
            }
        }
        
    }                

	// Use this for initialization
	void Start () {

    }
	
	// Update is called once per frame
	void Update () {
		
	}
}
