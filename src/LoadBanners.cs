/*
 * Fills a level-select screen from DataManager's saved progress: it sets the volume from the sound
 * flag, unlocks the banner after each completed level, paints earned stars and shows a
 * stars-collected counter. Banners and completed levels are matched by index, so both lists must
 * share level order.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class LoadBanners : MonoBehaviour
{
    public List<GameObject> banners;
    GameProgressData progress;
    int finishedStarTotal;
    public Sprite bronzeStar;
    public Sprite silverStar;
    public Sprite goldStar;

    public Text starsCounter;
    public int totalStars;
    public Text finishedLvlsCounter;

    public GameObject soundContainer;
    // Start is called before the first frame update
    void Start()
    {
        GameProgressData progress = DataManager.instance.progress;
        starsCounter.text = progress.currentStars.ToString();
        if (DataManager.instance.progress.isSoundOn)
        {
            AudioListener.volume = 1.0f;
        }
        else
        {
            AudioListener.volume = 0.0f;
        }
        // Each completed entry adds its easy, medium and hard values to the total; for example,
        // entries 3,1,0 and 2,0,1 give 7.
        for (int i = 0; i < progress.completedLevels.Count; i++)
        {
            finishedStarTotal += progress.completedLevels[i].easy;
            finishedStarTotal += progress.completedLevels[i].medium;
            finishedStarTotal += progress.completedLevels[i].hard;
            // Completing level i unlocks banner i+1; the bound check stops the last level from
            // indexing past the list.
            if (i + 1 < banners.Count)
                banners[i + 1].SetActive(true);
            // Stars are drawn only when the saved name equals the banner name followed by an
            // underscore.
            if (banners[i].name + '_' == progress.completedLevels[i].name)
            {
                int easy = progress.completedLevels[i].easy;
                int med = progress.completedLevels[i].medium;
                int hard = progress.completedLevels[i].hard;
                if (easy != 0)
                {
                    // Easy stars fill child slots from 0 upward, one per star, while medium and
                    // hard each light a single fixed slot, 3 and 4.
                    for (int j = 0; j < easy; j++)
                    {
                        banners[i].transform.GetChild(0).GetChild(j).gameObject.GetComponent<Image>().sprite = bronzeStar;
                    }
                }
                if (med != 0)
                {
                    banners[i].transform.GetChild(0).GetChild(3).gameObject.GetComponent<Image>().sprite = silverStar;
                }
                if (hard != 0)
                {
                    banners[i].transform.GetChild(0).GetChild(4).gameObject.GetComponent<Image>().sprite = goldStar;
                }
            }
        }

        finishedLvlsCounter.text = finishedStarTotal.ToString() + "/" + totalStars.ToString();
    }

    /// <summary>
    /// Child 0 of soundContainer shows when sound is on and child 1 when it is off, alongside the
    /// matching volume.
    /// </summary>
    public void setSoundIcon()
    {
        if (DataManager.instance.progress.isSoundOn)
        {
            AudioListener.volume = 1.0f;
            soundContainer.transform.GetChild(0).gameObject.SetActive(true);
            soundContainer.transform.GetChild(1).gameObject.SetActive(false);
        }
        else
        {
            AudioListener.volume = 0.0f;
            soundContainer.transform.GetChild(0).gameObject.SetActive(false);
            soundContainer.transform.GetChild(1).gameObject.SetActive(true);
        }
    }
}
