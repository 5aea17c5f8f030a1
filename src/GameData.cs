/// <summary>
/// Serializable record of one save file's number, current level and unlocked level count.
/// </summary>
[System.Serializable]
public class GameData
{
    public int gameFile;
    public int currentLevel;
    public int levelsUnlocked;

    public GameData(int file, int level, int unlocks)
    {
        gameFile = file;
        currentLevel = level;
        levelsUnlocked = unlocks;
    }
}
