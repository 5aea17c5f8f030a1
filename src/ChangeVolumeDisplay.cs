/*
 * Every frame, this rewrites a UI text with a saved PlayerPrefs setting chosen by three flags.
 */
using UnityEngine;
using UnityEngine.UI;

public class ChangeVolumeDisplay : MonoBehaviour {

    [SerializeField]
    Text text;

    [SerializeField]
    bool isVCR;
    [SerializeField]
    bool isRotation;
    [SerializeField]
    bool isCount;

	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {

        // A volume is always written first; isRotation and then isCount overwrite it, so when
        // several flags are set the last matching one wins.
        if (isVCR)
        {
                text.text = "" + PlayerPrefs.GetInt("VCRVolume");
        }
        else
        {
                text.text = "" + PlayerPrefs.GetInt("MusicVolume");
        }

        if (isRotation)
        {
            // The stored speed is shown minus one; for example, a stored 3 displays as 2.
            text.text = "" + (PlayerPrefs.GetInt("RotationSpeed") - 1);
        }

        if (isCount)
        {
            // If File is not 1, 2 or 3, this branch writes nothing and the earlier text stays.
            if(PlayerPrefs.GetInt("File") == 1)
            {
                text.text = "" + PlayerPrefs.GetInt("AdditionalRotsFile1");
            }
            else if(PlayerPrefs.GetInt("File") == 2)
            {
                text.text = "" + PlayerPrefs.GetInt("AdditionalRotsFile2");
            }
            else if(PlayerPrefs.GetInt("File") == 3)
            {
                text.text = "" + PlayerPrefs.GetInt("AdditionalRotsFile3");
            }
        }
    
    }
}
