using UnityEngine;
using UnityEngine.EventSystems;

public class ChangeInputScript : MonoBehaviour {

    [SerializeField]
    StandaloneInputModule module;

    void Awake()
    {
        // A missing key reads as 0, which keeps the default horizontal axis.
        if(PlayerPrefs.GetInt("ControllerActive") == 1)
        {
            module.horizontalAxis = "HorizontalJoy";
        }
    }
	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}
}
