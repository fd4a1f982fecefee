/*
 * Opens the level selector for the banner that was clicked. It fills the selector with this
 * level's title, description, thumbnail and easy stats, and uses the saved completion counts for
 * this level to set the difficulty buttons and the completion markers. It then turns off the
 * camera's BorderControl and the top and bottom GUI, and gives the banner name to buttonSearch.
 * The per-difficulty stats are strings set in the inspector, and settingStatsForDifficulty picks
 * them by the difficulty string stored in the shared progress data.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

using System;

public class BannerHandler : MonoBehaviour
{
    public GameObject levelSelector;
    public string levelTitle;
    public string levelDesc;
    public Text lvlTitle;
    public Text lvlMode;
    public Text lvlDesc;
    public Sprite levelThumb;
    public Image lvlSelectThumb;

    public string levelLifesEasy;
    public string levelLifesMedium;
    public string levelLifesHard;

    public string levelWavesEasy;
    public string levelWavesMedium;
    public string levelWavesHard;

    public string levelTowersEasy;
    public string levelTowersMedium;
    public string levelTowersHard;

    public Text lvlLifes;
    public Text lvlWaves;
    public Text lvlTowers;

    public GameObject topGui;
    public GameObject bottomGui;

    public GameObject substrateBg;
    public NumerateAllButtons buttonSearch;

    private Transform modes;
    private List<Transform> modeButtons;

    private GameProgressData progress;

    /// <summary>
    /// Registers BannerHandle as this button's click listener and caches the progress data, which
    /// BannerHandle needs.
    /// </summary>
    private void Start()
    {
        Button bannerBtn = gameObject.GetComponent<Button>();
        bannerBtn.onClick.AddListener(BannerHandle);
        progress = DataManager.instance.progress;
    }

    /// <summary>
    /// Once settingStatsForDifficulty has activated levelSelector, later banner clicks return here
    /// until something hides it again.
    /// </summary>
    public void BannerHandle()
    {
        // Disable banner click if any window active
        if (substrateBg.activeSelf || levelSelector.activeSelf)
        {
            return;
        }

        lvlTitle.text = levelTitle;
        lvlDesc.text = levelDesc;
        lvlSelectThumb.sprite = levelThumb;
        // Each opening starts on easy, whatever difficulty was selected before.
        progress.selectedDifficulty = "easy";
        settingStatsForDifficulty();
        if (DataManager.instance.progress.tutorialStep == 1)
        {
            FindObjectOfType<WorldMapTutorial>().playTutorial(levelSelector.transform);
        }

        // Lists the mode buttons, matched by GameObject name, whose child 1 is hidden. "Easy" is
        // always listed. "Medium" is added once this level's easy count is nonzero, and "Hard"
        // once its medium count is nonzero. For example, easy=3 and medium=0 gives
        // {"Easy","Medium"}, so only the Hard button keeps child 1 shown.
        List<string> disabledDifficulty = new List<string> { "Easy" };

        for (int i = 0; i < progress.completedLevels.Count; i++)
        {
            // Entries are matched on the banner's name plus an underscore, e.g. "Level3_".
            if (getBannerName() == progress.completedLevels[i].name)
            {
                if (progress.completedLevels[i].easy != 0)
                {
                    if (!disabledDifficulty.Contains("Medium")) disabledDifficulty.Add("Medium");
                }
                if (progress.completedLevels[i].medium != 0)
                {
                    if (!disabledDifficulty.Contains("Hard")) disabledDifficulty.Add("Hard");
                }
            }
        }

        // Child 3 of the selector is expected to hold the three mode buttons as its first three
        // children. GetChild throws if any of them is missing.
        modes = levelSelector.transform.GetChild(3);
        modeButtons = new List<Transform>();
        modeButtons.Add(modes.GetChild(0));
        modeButtons.Add(modes.GetChild(1));
        modeButtons.Add(modes.GetChild(2));

        for (int i = 0; i < modeButtons.Count; i++)
        {
            // A button with no child 1 has no lock to show or hide.
            if (modeButtons[i].childCount > 1 && disabledDifficulty.Contains(modeButtons[i].name))
            {
                modeButtons[i].GetChild(1).gameObject.SetActive(false);
            }
            else if (modeButtons[i].childCount > 1)
            {
                modeButtons[i].GetChild(1).gameObject.SetActive(true);
            }
        }

        // Clears marker child 0 in slots 0 to 4 of the path child1/0/0. Slots 0 to 2 count easy
        // completions, slot 3 marks medium and slot 4 marks hard.
        for (int i = 0; i < 3; i++)
        {
            levelSelector.transform.GetChild(1).GetChild(0).GetChild(0).GetChild(i).GetChild(0).gameObject.SetActive(false);
        }

        levelSelector.transform.GetChild(1).GetChild(0).GetChild(0).GetChild(3).GetChild(0).gameObject.SetActive(false);
        levelSelector.transform.GetChild(1).GetChild(0).GetChild(0).GetChild(4).GetChild(0).gameObject.SetActive(false);

        for (int i = 0; i < progress.completedLevels.Count; i++)
        {
            if (getBannerName() == progress.completedLevels[i].name)
            {
                if (progress.completedLevels[i].easy != 0)
                {
                    // The easy value is used as a count. easy=2 shows the markers in slots 0 and
                    // 1.
                    for (int y = 0; y < progress.completedLevels[i].easy; y++)
                    {
                        levelSelector.transform.GetChild(1).GetChild(0).GetChild(0).GetChild(y).GetChild(0).gameObject.SetActive(true);
                    }


                }

                if (progress.completedLevels[i].medium != 0)
                {
                    levelSelector.transform.GetChild(1).GetChild(0).GetChild(0).GetChild(3).GetChild(0).gameObject.SetActive(true);
                }

                if (progress.completedLevels[i].hard != 0)
                {
                    levelSelector.transform.GetChild(1).GetChild(0).GetChild(0).GetChild(4).GetChild(0).gameObject.SetActive(true);
                }
            }
        }

        // These stay off while the selector is open. This method does not turn them back on.
        Camera.main.gameObject.GetComponent<BorderControl>().enabled = false;
        topGui.SetActive(false);
        bottomGui.SetActive(false);
        // The scene name and this banner are set on buttonSearch before NumerateButtons runs.
        buttonSearch.setCurrentScene(getBannerName());
        buttonSearch.setBannerHandler(gameObject);
        buttonSearch.NumerateButtons();
    }

    public string getBannerName()
    {
        // For example, a banner named "Level3" yields "Level3_". This is the same form as the
        // completedLevels names and the MonsterUnlock keys.
        return gameObject.name + "_";
    }

    /// <summary>
    /// Maps selectedDifficulty to a mode label and to that difficulty's strings: easy gives
    /// Campaign, medium gives Adventure, hard gives Exploration. Any other value leaves everything
    /// empty, so the texts show only their fixed parts, e.g. " life total". For example, towers "3"
    /// becomes "Lvl 3 max". It also activates levelSelector, so each call opens the selector.
    /// </summary>
    public void settingStatsForDifficulty()
    {
        string currentDifficulty = string.Empty;
        string lifes = string.Empty;
        string waves = string.Empty;
        string towers = string.Empty;

        if (DataManager.instance.progress.selectedDifficulty == "easy")
        {
            currentDifficulty = "Campaign";
            lifes = levelLifesEasy;
            waves = levelWavesEasy;
            towers = levelTowersEasy;
        }
        else if (DataManager.instance.progress.selectedDifficulty == "medium")
        {
            currentDifficulty = "Adventure";
            lifes = levelLifesMedium;
            waves = levelWavesMedium;
            towers = levelTowersMedium;
        }
        else if (DataManager.instance.progress.selectedDifficulty == "hard")
        {
            currentDifficulty = "Exploration";
            lifes = levelLifesHard;
            waves = levelWavesHard;
            towers = levelTowersHard;
        }

        lvlMode.text = currentDifficulty;
        lvlLifes.text = lifes + " life total";
        lvlWaves.text = waves + " elite waves";
        lvlTowers.text = "Lvl " + towers + " max";

        levelSelector.SetActive(true);
    }
}
