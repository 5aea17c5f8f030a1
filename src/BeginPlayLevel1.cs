/*
 * SwitchPlayer hides the placeholder player and shows the real one. If a joystick is reported, it
 * also rewrites the first two tutorial texts with gamepad controls.
 */
using UnityEngine;
using UnityEngine.UI;

public class BeginPlayLevel1 : MonoBehaviour {

    [SerializeField]
    GameObject realPlayer;
    [SerializeField]
    GameObject fakePlayer;
    [SerializeField]
    Text[] tutorialTexts;

	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}

    public void SwitchPlayer()
    {
        fakePlayer.SetActive(false);
        realPlayer.SetActive(true);
        string[] names = Input.GetJoystickNames();
        // An empty first name counts as no controller; tutorialTexts must hold at least two
        // entries.
        if(names.Length > 0 && names[0] != "")
        {
            tutorialTexts[0].text = "D-Pad: Move" + System.Environment.NewLine + "A: Jump";
            tutorialTexts[1].text = "LB and RB: Rotate";
        }
    }
}
