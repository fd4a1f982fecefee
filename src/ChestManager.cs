/*
 * Shows the reward chest, with its click blocker on and the camera's border clamp off, whenever
 * the saved chest date differs from today's, as on a new save whose date is empty. rewardCollected
 * stores today's date and saves it, so later starts that day hide the chest.
 */
using UnityEngine;

/// <summary>
/// Shows the reward chest once a day, until it is collected.
/// </summary>
public class ChestManager : MonoBehaviour
{
    public RewardChest rewardChest;

    void Start()
    {
        if (DataManager.instance.progress.rewardTimer.oldChestDate != TimeManager.sharedInstance.getCurrentDateNow())
        {
            rewardChest.gameObject.SetActive(true);
            rewardChest.bgClickBlocker.SetActive(true);
            rewardChest.borderControl.enabled = false;
        }
        else
        {
            rewardChest.gameObject.SetActive(false);
        }
    }

    public void rewardCollected()
    {
        DataManager.instance.progress.rewardTimer.oldChestDate = TimeManager.sharedInstance.getCurrentDateNow();
        DataManager.instance.SaveGameProgress();
    }
}
