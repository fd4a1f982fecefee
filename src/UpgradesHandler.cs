/*
 * Shows the player's current star count in two text fields and plays an upgrade sound when the
 * selected upgrade can be bought. Both counters are refreshed whenever the object is enabled and
 * after each click of the confirm button. Every refresh reads the stars from the shared progress
 * data instead of caching them.
 */
using UnityEngine;
using UnityEngine.UI;

public class UpgradesHandler : MonoBehaviour
{
    public Text starsCounter;
    public Text woldMapStarsCounter;
    public Button confirmUpgrade;
    public NumerateAllButtons allButtons;
    public AudioSource audioSource;
    public AudioClip upgradeClip;

    private void OnEnable()
    {
        setTotalStars();
    }

    // Start is called before the first frame update
    void Start()
    {
        // Refreshes both counters on every confirm click.
        confirmUpgrade.onClick.AddListener(setTotalStars);
    }

    private void upgrade()
    {
        if (canUpgrade())
        {
            substractTotalStars(getAbilityPrice());
            setTotalStars();
        }
    }

    private void setTotalStars()
    {
        GameProgressData gameProgress = DataManager.instance.progress;
        starsCounter.text = gameProgress.currentStars.ToString();
        woldMapStarsCounter.text = gameProgress.currentStars.ToString();
    }

    private void substractTotalStars(int starsPrice)
    {
        GameProgressData gameProgress = DataManager.instance.progress;
        // The lower balance is saved straight away so it persists.
        gameProgress.currentStars -= starsPrice;
        DataManager.instance.SaveGameProgress();
    }

    private int getAbilityPrice()
    {
        // The price of the current level, as AbilityDisplay charges it: level 3 costs prices[3].
        return allButtons.selectedUpgrade.prices[allButtons.selectedUpgrade.currentLevel];
    }

    private bool canUpgrade()
    {
        GameProgressData gameProgress = DataManager.instance.progress;
        // Buyable only when the stars cover the current-level price, the upgrade is not already
        // completed, and it is flagged as the next one.
        if (gameProgress.currentStars >= getAbilityPrice() && !allButtons.selectedUpgrade.isCompleted && allButtons.selectedUpgrade.isNext)
        {
            return true;
        }
        return false;
    }

    public void playUpgrade()
    {
        if (canUpgrade())
        {
            // Only the sound is played here; no stars are deducted.
            audioSource.PlayOneShot(upgradeClip);
        }
    }
}
