using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Counts the keys of a level, keeps the difficulty of the chosen slot and moves on to the next level,
/// saving the slot's progress on the way.
/// </summary>
public class SceneManagerPro : MonoBehaviour
{
    public int keysCollected;
    public bool isChangingLevels;
    public int fileDiff;
    [SerializeField] SaveGame save;

    // Update is called once per frame
    void Update()
    {
        fileDiff = PlayerPrefs.GetInt("DifficultyFile" + PlayerPrefs.GetInt("File"));
    }

    public void KeyCount()
    {
        keysCollected += 1;
    }

    public void NextLevel()
    {
        isChangingLevels = true;
        int level = SceneManager.GetActiveScene().buildIndex;
        int file = PlayerPrefs.GetInt("File");
        save.Load(file);
        save.saveFile = file;
        save.onLevel = level + 1;
        // Replaying an earlier level never lowers the count already unlocked.
        save.levelsUnlocked = System.Math.Max(save.loadedSave.levelsUnlocked, level);
        save.playedBefore = true;
        save.Save();
        SceneManager.LoadScene(level + 1);
    }
}
