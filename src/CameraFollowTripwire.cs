using UnityEngine;

public class CameraFollowTripwire : MonoBehaviour {
    [SerializeField]
    Camera cam;

	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}

    void OnTriggerEnter2D(Collider2D collision)
    {
        if(collision.gameObject.tag == "Player")
        {
            // The camera becomes the player's child and moves with it from then on.
            cam.transform.SetParent(collision.transform);
        }
    }
}
