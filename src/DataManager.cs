/*
 * Keeps one DataManager across scene loads. The first one to wake becomes instance and reads
 * gameProgress.json from Application.persistentDataPath, or starts a fresh GameProgressData when
 * no file exists. SaveGameProgress writes the whole progress back as JSON, creating the folder
 * first.
 */
using System.IO;
using UnityEngine;

/// <summary>
/// Keeps the saved progress across scenes. The first instance loads it from disk; later copies
/// destroy themselves.
/// </summary>
public class DataManager : MonoBehaviour
{
    public static DataManager instance;
    public GameProgressData progress;
    public bool isLevelReseted;

    private void Awake()
    {
        if (instance == null)
        {
            instance = this;
            DontDestroyOnLoad(gameObject);
            LoadGameProgress();
        }
        else
        {
            Destroy(gameObject);
        }
    }

    private string getSavePath()
    {
        return Path.Combine(Application.persistentDataPath, "gameProgress.json");
    }

    private void LoadGameProgress()
    {
        string path = getSavePath();
        if (File.Exists(path))
        {
            // Fields missing from the file keep the defaults that GameProgressData sets.
            progress = JsonUtility.FromJson<GameProgressData>(File.ReadAllText(path));
        }
        else
        {
            progress = new GameProgressData();
        }
    }

    public void SaveGameProgress()
    {
        string path = getSavePath();
        Directory.CreateDirectory(Path.GetDirectoryName(path));
        File.WriteAllText(path, JsonUtility.ToJson(progress));
    }
}
