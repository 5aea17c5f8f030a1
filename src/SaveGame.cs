using System.IO;
using UnityEngine;

/// <summary>
/// Keeps one save file a slot under Application.persistentDataPath, holding a GameData.
/// </summary>
public class SaveGame : MonoBehaviour
{
    public int saveFile;
    public int onLevel;
    public int levelsUnlocked;
    public bool playedBefore;
    public GameData loadedSave;

    string FilePath(int file)
    {
        return Path.Combine(Application.persistentDataPath, "file" + file + ".save");
    }

    public void Save()
    {
        GameData data = new GameData(saveFile, onLevel, levelsUnlocked);
        using (BinaryWriter writer = new BinaryWriter(File.Create(FilePath(saveFile))))
        {
            writer.Write(data.gameFile);
            writer.Write(data.currentLevel);
            writer.Write(data.levelsUnlocked);
        }
    }

    /// <summary>
    /// A slot with no file loads as a new save: level 0, nothing unlocked.
    /// </summary>
    public void Load(int file)
    {
        if (!File.Exists(FilePath(file)))
        {
            loadedSave = new GameData(file, 0, 0);
            return;
        }
        using (BinaryReader reader = new BinaryReader(File.OpenRead(FilePath(file))))
        {
            loadedSave = new GameData(reader.ReadInt32(), reader.ReadInt32(), reader.ReadInt32());
        }
    }
}
