/*
 * Main menu actions: picking file 1, 2 or 3 stores it in PlayerPrefs under File and loads that
 * save. It then plays the new game transition if the current level is 0, or the file menu
 * transition otherwise. Other methods quit, toggle vsync, read unlocked levels for all three
 * files, resume at the saved scene and reset the chosen file's save.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class gameQuitter : MonoBehaviour
{
    [SerializeField] Animator newGameStart, transitions;
    public SaveGame save;
    [SerializeField] Text vsyncText;
    bool vsyncIs;
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }
    public void Quit()
    {
        Application.Quit();
    }

    public void GameOne()
    {
        PlayerPrefs.SetInt("File", 1);
        StartGame(PlayerPrefs.GetInt("File"));
    }

    public void GameTwo()
    {
        PlayerPrefs.SetInt("File", 2);
        StartGame(PlayerPrefs.GetInt("File"));
        
    }

    public void GameThree()
    {
        PlayerPrefs.SetInt("File", 3);
        StartGame(PlayerPrefs.GetInt("File"));
        
    }

    public void StartGame(int file)
    {
        
        
        // Load fills save.loadedSave, which the level check below reads.
        save.Load(file);

        if(save.loadedSave.currentLevel == 0)
        {
            newGameStart.Play("newGameTrans");
        }
        else
        {
            transitions.Play("transToFileMenu");
        }
        
    }

    public void Vsync()
    {
        // vsyncIs starts false, so the first call turns vsync on whatever the starting quality
        // setting.
        if(vsyncIs == true)
        {
            vsyncIs = false;
            QualitySettings.vSyncCount = 0;
            vsyncText.text = "VSYNC OFF";
        }
        else
        {
            vsyncIs = true;
            QualitySettings.vSyncCount = 1;
            vsyncText.text = "VSYNC ON";
        }
    }

    /// <summary>
    /// Packs levels unlocked for files 1, 2 and 3 into x, y and z; afterwards loadedSave holds file
    /// 3.
    /// </summary>
    public Vector3 LoadFileData()
    {
        save.Load(1);
        int file1 = save.loadedSave.levelsUnlocked;
        save.Load(2);
        int file2 = save.loadedSave.levelsUnlocked;
        save.Load(3);
        int file3 = save.loadedSave.levelsUnlocked;
        return new Vector3(file1, file2, file3);
    }

    public void ResumeGame()
    {
        save.Load(PlayerPrefs.GetInt("File"));

        // currentLevel is used as a scene build index.
        SceneManager.LoadScene(save.loadedSave.currentLevel);
    }

    public void DeleteSave()
    {
        int file = PlayerPrefs.GetInt("File");
        save.saveFile = file;

        // Writes reset values into the SaveGame fields; Save then stores them under the file set
        // above.
        save.onLevel = 0;
        save.levelsUnlocked = 0;
        save.playedBefore = false;

        save.Save();
    }
}
