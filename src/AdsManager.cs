/*
 * Drives a button that plays a Unity Ads video and adds a fixed star reward when the ad finishes.
 * Awake sets the button's label and interactivity from ad readiness and the tutorial step. A
 * coroutine keeps polling briefly in case an ad becomes ready later. Both show methods send their
 * result to one handler, which updates the star texts, plays the reward panel animation and sound,
 * and saves the new total through DataManager.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine.Advertisements;
using UnityEngine;
using UnityEngine.UI;


public class AdsManager : MonoBehaviour {

    public Text starCounter;
    public Text currentStarsText;
    public Text rewardText;
    public int reward;
    /// <summary>
    /// Set once polling sees an ad ready, which ends the polling loop even when tutorial step 1
    /// keeps the button disabled.
    /// </summary>
    private bool adCanBeShown = false;

    private void Awake()
    {
        StartCoroutine(CheckIfAdAvailable());

        if (!Advertisement.IsReady() || DataManager.instance.progress.tutorialStep == 1)
        {
            transform.GetChild(0).GetComponent<Text>().text = "Try later";
            gameObject.GetComponent<Button>().interactable = false;
        } else
        {
            transform.GetChild(0).GetComponent<Text>().text = "Get " + reward.ToString();
            gameObject.GetComponent<Button>().interactable = true;
        }
    }

    IEnumerator CheckIfAdAvailable()
    {
        // Waits 1 second, then polls each frame for about 3 seconds of accumulated frame time, so
        // an ad that loads late can still enable the button.
        yield return new WaitForSeconds(1f);
        float timePassed = 0f;
        while (timePassed < 3.0 && !adCanBeShown)
        {
            timePassed += Time.deltaTime;

            adCanBeShown = Advertisement.IsReady();

            if (adCanBeShown && DataManager.instance.progress.tutorialStep != 1)
            {
                transform.GetChild(0).GetComponent<Text>().text = "Get " + reward.ToString(); 
                gameObject.GetComponent<Button>().interactable = true;
            }

            yield return null;
        }

    }

    public void ShowAd()
    {
        if (Advertisement.IsReady())
        {
            // Both placements use HandleAdResult, so finishing either one grants the reward.
            var options = new ShowOptions { resultCallback = HandleAdResult };

            Advertisement.Show("video", options);
        } else
        {
            gameObject.GetComponent<Button>().interactable = false;
            transform.GetChild(0).GetComponent<Text>().text = "Try later";
        }
    }

    public void ShowRewardAd()
    {
        if (Advertisement.IsReady())
        {
            var options = new ShowOptions { resultCallback = HandleAdResult };

            Advertisement.Show("rewardedVideo", options);
        }
        else
        {
            gameObject.GetComponent<Button>().interactable = false;
            transform.GetChild(0).GetComponent<Text>().text = "Try later";
        }
    }

    private void HandleAdResult(ShowResult result)
    {
        switch (result)
        {
            case ShowResult.Finished:
                // Example: counter "40" with reward 10 becomes "50", and currentStarsText then
                // shows 40, the total before the reward. The counter must hold integer text or
                // int.Parse throws.
                starCounter.text = (int.Parse(starCounter.text) + reward).ToString();
                if (!Advertisement.IsReady())
                {
                    gameObject.GetComponent<Button>().interactable = false;
                    transform.GetChild(0).GetComponent<Text>().text = "Try later";
                }
                rewardText.text = "+" + reward.ToString();
                currentStarsText.text = (int.Parse(starCounter.text) - reward).ToString();
                GameObject rewardPanel = rewardText.transform.parent.parent.gameObject;
                // Layer -1 with normalized time 0 restarts the animation from its beginning, even
                // if it played before.
                rewardPanel.GetComponent<Animator>().Play("StarRewardUp", -1, 0f);
                rewardPanel.SetActive(true);
                GetComponent<AudioSource>().Play();
                // The saved total is read back from the counter text, not tracked separately.
                DataManager.instance.progress.currentStars = int.Parse(starCounter.text);
                DataManager.instance.SaveGameProgress();

                break;
            case ShowResult.Skipped:
                break;
            case ShowResult.Failed:
                break;
        }
    }
}
