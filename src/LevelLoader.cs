using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class LevelLoader : MonoBehaviour
{
    public GameObject loadingScreen;
    public GameObject openAnimation;
    public float minLoading = 2.0f;
    public bool exitFromScene;
    public Button disableBtnOnClick;
    bool isLoadDone = false;
    public AsyncOperation operation;
    float progresTimer;
    float progress;


    // Start is called before the first frame update

    void Start()
    {
        string sceneName = SceneManager.GetActiveScene().name;
        // The start screen and reset levels skip the door-opening animation.
        if (sceneName.StartsWith("StartScreen"))
        {
            return;
        }
        if (sceneName.StartsWith("Level") && FindObjectOfType<DataManager>().isLevelReseted)
        {
            return;
        }
        openAnimation.SetActive(true);
        openAnimation.GetComponent<Animator>().Play("DoorLoadingOpen");
    }


    public bool ShouldLoad(int sceneIndex)
    {
        // Starting at 1 skips the first loaded scene; a match means the target is already open,
        // for example added additively.
        for (int i = 1; i < SceneManager.sceneCount; i++)
        {
            if (SceneManager.GetSceneAt(i).buildIndex == sceneIndex)
            {
                return false;
            }
        }
        return true;
    }
    public void LoadLevel(int sceneIndex)
    {
        // Get the level name from the build settings, which we are using to keep track of levels.
        string levelPath = SceneUtility.GetScenePathByBuildIndex(sceneIndex);
        // Drops the folder and the six-character ".unity", so "Assets/Scenes/Level1.unity" gives
        // "Level1".
        string levelName = levelPath.Substring(0, levelPath.Length - 6).Substring(levelPath.LastIndexOf('/') + 1);
        if (levelName.StartsWith("Level") && FindObjectOfType<DataManager>())
        {
            // Clearing the flag makes the next level's Start play the door animation.
            FindObjectOfType<DataManager>().isLevelReseted = false;
        }
        if (ShouldLoad(sceneIndex))
        {
            StartCoroutine(LoadAsynchronously(sceneIndex));
        }
    }

    IEnumerator LoadAsynchronously(int sceneIndex)
    {
        // Start loading the scene asynchronously.
        operation = SceneManager.LoadSceneAsync(sceneIndex);
        // Don't let the scene activate yet, because we want to wait until stuff initializes.
        operation.allowSceneActivation = false;

        // Display the loading screen.
        loadingScreen.SetActive(true);

        // While the scene is loading, the progress bar should move to reflect that.
        while (!operation.isDone)
        {
            progresTimer += Time.deltaTime;
            // The loading screen bar is normalized, so that between 0.0 (empty) to 1.0 (full). Unity's loadasync loads scene to 90%.
            // See https://docs.unity3d.com/ScriptReference/AsyncOperation-progress.html
            progress = Mathf.Clamp01(operation.progress / .9f);
            yield return null;
        }

    }

    IEnumerator MinLoading(float wait)
    {
        float waitTime = Time.realtimeSinceStartup + wait;
        // Real time ignores timeScale, so a paused game still finishes the wait.
        yield return new WaitWhile(() => Time.realtimeSinceStartup < waitTime);
        operation.allowSceneActivation = true;
    }
    IEnumerator LoadAdditiveUI(string stringScene, float wait)
    {
        // Adding LevelUI at 90% of the wait puts it in place just before the main scene may
        // activate.
        yield return new WaitForSeconds(wait * 0.9f);
        SceneManager.LoadScene(stringScene, LoadSceneMode.Additive);
    }
    void Update()
    {
        if (operation != null)
        {
            // isLoadDone makes this run once per loader. Example: with minLoading 2 and loading
            // done at 0.5 s, activation waits 1.5 s more and LevelUI is added after 1.35 s.
            if (progress == 1.0f && progresTimer < minLoading && !isLoadDone)
            {
                isLoadDone = true;
                if (!exitFromScene)
                {
                    StartCoroutine(LoadAdditiveUI("LevelUI", minLoading - progresTimer));
                }
                StartCoroutine(MinLoading(minLoading - progresTimer));

            }
            else if (progress == 1.0f && progresTimer > minLoading && !isLoadDone)
            {
                isLoadDone = true;
                if (!exitFromScene)
                {
                    StartCoroutine(LoadAdditiveUI("LevelUI", 0f));
                }
                StartCoroutine(MinLoading(0f));
            }
        }
    }

    public void DisableBtnOnClick()
    {
        disableBtnOnClick.interactable = false;
    }


}
