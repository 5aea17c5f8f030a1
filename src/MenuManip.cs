/*
 * Drives the main menu: on scene start it seeds PlayerPrefs defaults and fills the three save-file
 * labels. Its public methods switch cameras, load scenes, step bounded settings and move
 * EventSystem focus. Settings live only in PlayerPrefs, so anything reading those keys sees what
 * this class writes. Update keeps some button selected between calls, while the Change...Button
 * methods choose where focus starts when a panel opens. Save progress comes from gameqit, and
 * LoadDataAgain turns it into completion text.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class MenuManip : MonoBehaviour
{
    [SerializeField]
    gameQuitter gameqit;
    [SerializeField]
    SceneManagerPro sceneMan;

    [SerializeField]
    GameObject rotCountPanel;
    [SerializeField]
    Camera mainCam;
    [SerializeField]
    Camera subCam;

    [SerializeField]
    Canvas canvas;

    [SerializeField]
    AudioSource noise;
    [SerializeField]
    AudioSource introSong;

    [SerializeField]
    GameObject[] background;

    [SerializeField]
    EventSystem evsys;
    [SerializeField]
    GameObject firstOptionButton;
    [SerializeField]
    GameObject firstMenuButton;
    [SerializeField]
    GameObject firstFileButton;
    [SerializeField]
    GameObject firstFileMenuButton;
    [SerializeField]
    GameObject firstDeleteButton;
    [SerializeField]
    GameObject firstDeleteCompleteButton;
    [SerializeField]
    GameObject firstLevelSelectButton;
    [SerializeField]
    GameObject firstNotAvailableButton;
    [SerializeField]
    GameObject warningBox;
    [SerializeField]
    Text file1;
    [SerializeField]
    Text file2;
    [SerializeField]
    Text file3;
    [SerializeField]
    Text instructions;

    /// <summary>
    /// Last non-null selection seen by Update; it is handed back whenever the EventSystem loses its
    /// selection, for example after a click on empty space.
    /// </summary>
    private GameObject lastSelected;

    void Start()
    {
        Scene scene = SceneManager.GetActiveScene();
        if(scene.name == "mainMenu")
        {
            // PlayerPrefs.GetString returns an empty string for a missing key, so the empty check
            // is what gives a fresh install the default retry binding of R.
            if(PlayerPrefs.GetString("AssignedRetry") == null || PlayerPrefs.GetString("AssignedRetry") == "")
            {
                PlayerPrefs.SetString("AssignedRetry", "R");
            }
            LoadDataAgain();
            // GetInt yields 0 for a missing key, so this block runs on the first mainMenu load,
            // and the flag written last keeps it from running again.
            if(PlayerPrefs.GetInt("FirstTimePlaying") == 0) //Turn on all symbols and set default volumes
            {
                PlayerPrefs.SetInt("VCRVolume", 9);
                PlayerPrefs.SetInt("MusicVolume", 9);
                PlayerPrefs.SetInt("RotationSpeed", 3);
                PlayerPrefs.SetInt("Symbols", 1);
                PlayerPrefs.SetInt("FirstTimePlaying", 1);
            }
        }
        // The demo menu rewrites these values on every load, so any setting changed there is reset
        // the next time this scene starts; it also forces difficulty 2 on all three files.
        if (scene.name == "mainMenuDemo")
        {
            PlayerPrefs.SetString("AssignedRetry", "R");
            PlayerPrefs.SetInt("VCRVolume", 9);
            PlayerPrefs.SetInt("MusicVolume", 9);
            PlayerPrefs.SetInt("DifficultyFile1", 2);
            PlayerPrefs.SetInt("DifficultyFile2", 2);
            PlayerPrefs.SetInt("DifficultyFile3", 2);
            PlayerPrefs.SetInt("RotationSpeed", 3);
        }
        // A ControllerActive value other than 0 or 1, or a missing instructions label, leaves the
        // text as it was set in the scene.
        if (PlayerPrefs.GetInt("ControllerActive") == 1 && instructions != null) { instructions.text = "A: SELECT    B: BACK"; }
        else if (PlayerPrefs.GetInt("ControllerActive") == 0 && instructions != null) { instructions.text = "SPACE: SELECT    ESC: BACK"; }

        // Starts as a new empty GameObject so Update has a non-null object to restore before any
        // real button has been selected.
        lastSelected = new GameObject();
    }

    // Update is called once per frame
    void Update()
    {
        // When nothing is selected, the remembered button is reselected so keyboard or controller
        // navigation has a place to move from; otherwise the current selection is remembered.
        if (evsys.IsActive())
        {
            if (EventSystem.current.currentSelectedGameObject == null)
            {
                EventSystem.current.SetSelectedGameObject(lastSelected);
            }
            else
            {
                lastSelected = EventSystem.current.currentSelectedGameObject;
            }
        }
    }

    public void NewGameCamSwitch()
    {
        // The canvas is pointed at subCam along with the camera switch, so scene and UI use the
        // same camera afterwards.
        mainCam.enabled = false;
        subCam.enabled = true;
        canvas.worldCamera = subCam;
        // The stored volume is an int from 0 to 10, a tenth of full volume a step: 9 plays at 0.9.
        noise.volume = PlayerPrefs.GetInt("VCRVolume") / 10f;
        noise.Play();
        // The intro song starts 23 seconds into its clip rather than at its beginning, at the
        // stored music volume.
        introSong.time = 23f;
        introSong.volume = (PlayerPrefs.GetInt("MusicVolume")) / 10f;
        introSong.Play();
        foreach(GameObject g in background)
        {
            g.SetActive(false);
        }
    }
    
    public void TurnOffCanvas()
    {
        canvas.enabled = false;
    }

    public void ToLevelOne()
    {
        SceneManager.LoadScene("level1");
    }

    /// <summary>
    /// LoadScene completes on the next frame, so File is still set to 1 before level1 starts even
    /// though the write comes after the call.
    /// </summary>
    public void ToLevelOneDemo()
    {
        SceneManager.LoadScene("level1");
        PlayerPrefs.SetInt("File", 1);
    }

    public void ToMainMenu()
    {
        SceneManager.LoadScene("mainMenu");
    }

    public void ToMainMenuDemo()
    {
        SceneManager.LoadScene("mainMenuDemo");
    }

    public void TurnSymbolsOn()
    {
        PlayerPrefs.SetInt("Symbols", 1);
    }
    public void TurnSymbolsOff()
    {
        PlayerPrefs.SetInt("Symbols", 0);
    }

    /// <summary>
    /// Each volume is kept between 0 and 10 by refusing to step past the ends; at 10 an increase
    /// writes nothing.
    /// </summary>
    public void IncreaseVCRVolume()
    {
        int vol = PlayerPrefs.GetInt("VCRVolume");
        if(vol < 10) { PlayerPrefs.SetInt("VCRVolume", vol += 1); }
    }
    public void DecreaseVCRVolume()
    {
        int vol = PlayerPrefs.GetInt("VCRVolume");
        if (vol > 0) { PlayerPrefs.SetInt("VCRVolume", vol -= 1); }
    }

    public void IncreaseMusicVolume()
    {
        int vol = PlayerPrefs.GetInt("MusicVolume");
        if (vol < 10) { PlayerPrefs.SetInt("MusicVolume", vol += 1); }
    }
    public void DecreaseMusicVolume()
    {
        int vol = PlayerPrefs.GetInt("MusicVolume");
        if (vol > 0) { PlayerPrefs.SetInt("MusicVolume", vol -= 1); }
    }

    public void ChangeOptionSelectedButton()
    {
        evsys.SetSelectedGameObject(firstOptionButton);
    }

    public void ChangeFileSelectedButton()
    {
        evsys.SetSelectedGameObject(firstFileButton);
    }

    public void ChangeMenuSelectedButton()
    {
        evsys.SetSelectedGameObject(firstMenuButton);
    }

    public void ChangeFileMenuSelectedButton()
    {
        evsys.SetSelectedGameObject(firstFileMenuButton);
    }

    public void ChangeDeleteSelectedButton()
    {
        evsys.SetSelectedGameObject(firstDeleteButton);
        // OnSelect is also called directly so the button runs its selected-state handling even
        // when the EventSystem already held it, in which case SetSelectedGameObject sends no
        // event.
        Button d = firstDeleteButton.GetComponent<Button>();
        d.Select();
        d.OnSelect(null);
    }

    public void ChangeDeleteCompleteSelectedButton()
    {
        evsys.SetSelectedGameObject(firstDeleteCompleteButton);
        Button d = firstDeleteCompleteButton.GetComponent<Button>();
        d.Select();
        d.OnSelect(null);
    }

    public void ChangeLevelSelectSelectedButton()
    {
        evsys.SetSelectedGameObject(firstLevelSelectButton);
        Button f = firstLevelSelectButton.GetComponent<Button>();
        f.Select();
        f.OnSelect(null);
    }

    public void ChangeNotAvailableButton()
    {
        evsys.SetSelectedGameObject(firstNotAvailableButton);
    }

    public void LoadDataAgain()
    {
        Vector3 fileData = gameqit.LoadFileData();
        // Each file value is shown as a rounded percentage of 54: 27 becomes 50% COMPLETE and 53
        // becomes 98% COMPLETE, while 0 is replaced by EMPTY.
        file1.text = Mathf.Round((fileData.x / 54f) * 100) + "% COMPLETE";
        if(fileData.x == 0)
        {
            file1.text = "EMPTY";
        }
        file2.text = Mathf.Round((fileData.y / 54f) * 100) + "% COMPLETE";
        if (fileData.y == 0)
        {
            file2.text = "EMPTY";
        }
        file3.text = Mathf.Round((fileData.z / 54f) * 100) + "% COMPLETE";
        if (fileData.z == 0)
        {
            file3.text = "EMPTY";
        }
    }

    /// <summary>
    /// Rotation speed is kept between 2 and 4; the first-time default of 3 sits in the middle, so
    /// one step either way reaches a limit.
    /// </summary>
    public void IncreaseRotationSpeed()
    {
        int speed = PlayerPrefs.GetInt("RotationSpeed");
        if (speed < 4) { PlayerPrefs.SetInt("RotationSpeed", speed += 1); }
    }

    public void DecreaseRotationSpeed()
    {
        int speed = PlayerPrefs.GetInt("RotationSpeed");
        if (speed > 2) { PlayerPrefs.SetInt("RotationSpeed", speed -= 1); }
    }

    /// <summary>
    /// The panel is shown only when sceneMan.fileDiff is 1 and hidden otherwise; without a sceneMan
    /// it keeps its current state.
    /// </summary>
    public void CheckForRotIncrease()
    {
        if (sceneMan != null)
        {
            if(sceneMan.fileDiff == 1)
            {
                rotCountPanel.SetActive(true);
            }
            else
            {
                rotCountPanel.SetActive(false);
            }
        }
    }

    public void RidOfRotPanel()
    {
        rotCountPanel.SetActive(false);
    }

    /// <summary>
    /// Adjusts the extra-rotation count of the save file named by the File pref, kept between 0 and
    /// 3; a File value other than 1, 2 or 3 changes nothing.
    /// </summary>
    public void IncreaseRotationCount()
    {
        int count = 0;
        if (PlayerPrefs.GetInt("File") == 1)
        {
            count = PlayerPrefs.GetInt("AdditionalRotsFile1");
            if (count < 3) { PlayerPrefs.SetInt("AdditionalRotsFile1", count += 1); }
        }
        else if (PlayerPrefs.GetInt("File") == 2)
        {
            count = PlayerPrefs.GetInt("AdditionalRotsFile2");
            if (count < 3) { PlayerPrefs.SetInt("AdditionalRotsFile2", count += 1); }
        }
        else if (PlayerPrefs.GetInt("File") == 3)
        {
            count = PlayerPrefs.GetInt("AdditionalRotsFile3");
            if (count < 3) { PlayerPrefs.SetInt("AdditionalRotsFile3", count += 1); }
        }
    }

    public void DecreaseRotationCount()
    {
        int count = 0;
        if (PlayerPrefs.GetInt("File") == 1)
        {
            count = PlayerPrefs.GetInt("AdditionalRotsFile1");
            if (count > 0) { PlayerPrefs.SetInt("AdditionalRotsFile1", count -= 1); }
        }
        else if (PlayerPrefs.GetInt("File") == 2)
        {
            count = PlayerPrefs.GetInt("AdditionalRotsFile2");
            if (count > 0) { PlayerPrefs.SetInt("AdditionalRotsFile2", count -= 1); }
        }
        else if (PlayerPrefs.GetInt("File") == 3)
        {
            count = PlayerPrefs.GetInt("AdditionalRotsFile3");
            if (count > 0) { PlayerPrefs.SetInt("AdditionalRotsFile3", count -= 1); }
        }
    }

    /// <summary>
    /// Level select opens only when levelsUnlocked equals exactly 54, the same figure the
    /// completion percentages divide by; otherwise the warning box appears and focus moves to
    /// firstNotAvailableButton.
    /// </summary>
    public void CheckForLevelSelect()
    {
        if(gameqit.save.loadedSave.levelsUnlocked == 54)
        {
            this.gameObject.GetComponent<Animator>().Play("transToLevelSelect");
        }
        else
        {
            warningBox.SetActive(true);
            ChangeNotAvailableButton();
        }
    }
}
