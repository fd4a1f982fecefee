/*
 * Handles a chest button that grants a random star reward. A click adds and saves the stars at
 * once. After 1.5 times the current animation state's length, it updates the star counter, hides
 * the click blocker, re-enables the button and border control, and deactivates the chest.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using UnityEngine.Advertisements;

public class RewardChest : MonoBehaviour {

    public Button chestButton;
    public Text starsReward;
    public List<int> rewards;
    public Text starCounter;
    public ChestManager chestManager;
    public GameObject bgClickBlocker;
    public WorldMapTutorial worldMapTutorial;
    public BorderControl borderControl;

    private float clipLength;

    void Start()
    {
        chestButton.onClick.AddListener(Clicked);
    }

    void Clicked()
    {
        Reward();
        StartCoroutine(ShowCurrentClipLenght());
        chestButton.interactable = false;
        chestManager.rewardCollected();
    }

    void Reward()
    {
        // Integer Random.Range excludes the upper bound, so any entry can be picked. The list
        // needs at least one entry, or indexing throws.
        int reward = rewards[UnityEngine.Random.Range(0, rewards.Count)];
        starsReward.text = reward.ToString();
        GameProgressData progress = DataManager.instance.progress;
        progress.currentStars += reward;
        DataManager.instance.SaveGameProgress();
    }

    IEnumerator ShowCurrentClipLenght()
    {
        yield return new WaitForEndOfFrame();
        // Example: a 2-second state gives a 3-second wait before the cleanup runs.
        clipLength = GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).length * 1.5f;
        StartCoroutine(DisableBgAfter(clipLength));
    }


    IEnumerator DisableBgAfter(float disableAfter)
    {
        yield return new WaitForSeconds(disableAfter);
        // The counter text updates only after the wait, although the stars were already added and
        // saved in Reward.
        starCounter.text = DataManager.instance.progress.currentStars.ToString();
        bgClickBlocker.SetActive(false);
        chestButton.interactable = true;
        borderControl.enabled = true;

        gameObject.SetActive(false);
    }
}
