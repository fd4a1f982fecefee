using System.IO;
using UnityEngine;

/// <summary>
/// The host's part for the tests: a new scene with its own save folder, children, and time.
/// </summary>
public static class Host
{
    // DataManager is made first, as it must wake before the scripts that read it.
    public static DataManager NewScene(string sceneName)
    {
        Engine.Reset(sceneName);
        Application.persistentDataPath = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
        return new GameObject("DataManager").AddComponent<DataManager>();
    }

    public static GameObject Child(GameObject parent, string name)
    {
        return Level.Child(parent, name);
    }

    public static T Child<T>(GameObject parent, string name) where T : Component
    {
        return Level.Child(parent, name).AddComponent<T>();
    }

    public static void Seconds(float seconds)
    {
        Engine.Run(Mathf.RoundToInt(seconds / Engine.frameTime));
    }
}
