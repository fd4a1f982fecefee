using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// Gives every Button under this object one click listener: the difficulty buttons, "Play", and
/// the upgrade entries (AbilityDisplay).
/// </summary>
public class NumerateAllButtons : MonoBehaviour
{
    public Ability selectedUpgrade;

    private string currentScene;
    private GameObject bannerHandler;
    private List<Button> numberedButtons = new List<Button>();

    void Start()
    {
        NumerateButtons();
    }

    public void setCurrentScene(string currentScene)
    {
        this.currentScene = currentScene;
    }

    public void setBannerHandler(GameObject bannerHandler)
    {
        this.bannerHandler = bannerHandler;
    }

    /// <summary>
    /// Safe to call again: a button already numbered gets no second listener.
    /// </summary>
    public void NumerateButtons()
    {
        foreach (Button button in GetComponentsInChildren<Button>())
        {
            if (!numberedButtons.Contains(button))
            {
                numberedButtons.Add(button);
                button.onClick.AddListener(() => clicked(button));
            }
        }
    }

    private void clicked(Button button)
    {
        string buttonName = button.name;
        if (buttonName == "Easy" || buttonName == "Medium" || buttonName == "Hard")
        {
            // Child 1 is the mode's lock; a locked mode cannot be chosen.
            if (button.transform.childCount < 2 || !button.transform.GetChild(1).gameObject.activeSelf)
            {
                DataManager.instance.progress.selectedDifficulty = buttonName.ToLower();
                bannerHandler.GetComponent<BannerHandler>().settingStatsForDifficulty();
            }
        }
        else if (buttonName == "Play")
        {
            // The banner name less its "_": "Level3_" is the scene "Level3".
            FindObjectOfType<LevelLoader>().LoadLevel(getSceneIndex(currentScene.Replace("_", "")));
        }
        else
        {
            AbilityDisplay display = button.GetComponent<AbilityDisplay>();
            if (display != null)
            {
                selectedUpgrade = display.ability;
                foreach (AbilityDisplay other in GetComponentsInChildren<AbilityDisplay>())
                {
                    if (other != display)
                    {
                        other.transform.GetChild(0).gameObject.SetActive(false);
                    }
                }
                display.selectAbility();
            }
        }
    }

    /// <summary>
    /// Build index of the scene with this name, or -1 when the build settings do not hold it.
    /// </summary>
    private int getSceneIndex(string scene)
    {
        for (int i = 0; ; i++)
        {
            string path = SceneUtility.GetScenePathByBuildIndex(i);
            if (string.IsNullOrEmpty(path))
            {
                return -1;
            }
            if (path.EndsWith("/" + scene + ".unity"))
            {
                return i;
            }
        }
    }
}
