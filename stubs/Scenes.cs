// Stand-in for the Unity engine (not Unity itself): UnityEngine.SceneManagement. A scene's objects are built by the
// host when sceneLoaded tells it that the scene is in.
using System.Collections.Generic;
using UnityEngine.Events;

namespace UnityEngine
{
    public class AsyncOperation
    {
        public float progress;
        public bool isDone;
        public bool allowSceneActivation = true;
        internal int sceneBuildIndex;
    }
}

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode
    {
        Single,
        Additive
    }

    public struct Scene
    {
        internal int handle;
        public string name { get; internal set; }
        public int buildIndex { get; internal set; }
    }

    public static class SceneUtility
    {
        // An index past the build settings gives an empty path.
        public static string GetScenePathByBuildIndex(int buildIndex)
        {
            return buildIndex >= 0 && buildIndex < Engine.buildScenes.Count ? Engine.buildScenes[buildIndex] : "";
        }
    }

    public static class SceneManager
    {
        static readonly List<Scene> loaded = new List<Scene>();
        static readonly List<AsyncOperation> operations = new List<AsyncOperation>();
        static readonly List<string> queued = new List<string>();
        static int nextHandle;
        internal static int activeHandle;

        public static event UnityAction<Scene, LoadSceneMode> sceneLoaded;

        public static int sceneCount
        {
            get { return loaded.Count; }
        }

        public static Scene GetActiveScene()
        {
            return loaded.Find(s => s.handle == activeHandle);
        }

        public static Scene GetSceneAt(int index)
        {
            return loaded[index];
        }

        public static AsyncOperation LoadSceneAsync(int sceneBuildIndex)
        {
            var operation = new AsyncOperation { sceneBuildIndex = sceneBuildIndex };
            operations.Add(operation);
            return operation;
        }

        // Adds the scene; while an async load waits to be let in, it is queued behind it, as the engine does.
        public static void LoadScene(string sceneName, LoadSceneMode mode)
        {
            if (operations.Count > 0)
            {
                queued.Add(sceneName);
                return;
            }
            Scene scene = Open(sceneName);
            if (sceneLoaded != null) sceneLoaded(scene, mode);
        }

        static Scene Open(string sceneName)
        {
            int buildIndex = Engine.buildScenes.FindIndex(path => path.EndsWith("/" + sceneName + ".unity"));
            var scene = new Scene { handle = ++nextHandle, name = sceneName, buildIndex = buildIndex };
            loaded.Add(scene);
            return scene;
        }

        internal static void Reset(string sceneName)
        {
            loaded.Clear();
            operations.Clear();
            queued.Clear();
            sceneLoaded = null;
            activeHandle = Open(sceneName).handle;
        }

        // Each frame a load climbs by 0.3 to 0.9, then waits for allowSceneActivation; on activation the old
        // scenes' objects go, all but those kept with DontDestroyOnLoad.
        internal static void Progress()
        {
            foreach (AsyncOperation operation in operations.ToArray())
            {
                operation.progress = System.Math.Min(0.9f, operation.progress + 0.3f);
                if (operation.progress < 0.9f || !operation.allowSceneActivation) continue;
                operations.Remove(operation);
                foreach (GameObject go in Engine.objects.ToArray())
                {
                    if (go.transform.parent == null && go.sceneHandle != -1 && !go.isAsset) Engine.DestroyNow(go);
                }
                loaded.Clear();
                string path = SceneUtility.GetScenePathByBuildIndex(operation.sceneBuildIndex);
                Scene scene = Open(path.Substring(path.LastIndexOf('/') + 1).Replace(".unity", ""));
                activeHandle = scene.handle;
                operation.progress = 1f;
                operation.isDone = true;
                if (sceneLoaded != null) sceneLoaded(scene, LoadSceneMode.Single);
                foreach (string name in queued.ToArray())
                {
                    queued.Remove(name);
                    LoadScene(name, LoadSceneMode.Additive);
                }
            }
        }
    }
}
