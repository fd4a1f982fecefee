/*
 * Restores and saves the state of upgrade abilities. On Awake it copies each Ability's saved level
 * and flags from DataManager's progress, matching by name, and resets those with no saved entry.
 * nextUpgrade and savePurchasedUpgrade later add or replace an UpgradeInfo entry in
 * progress.completedUpgrades and write the progress out through DataManager.
 */
using System.Collections.Generic;
using UnityEngine;

public class LoadUpgrades : MonoBehaviour
{
    public static string purchasedAbility = null;
    public List<Ability> upgrades;
    private GameProgressData progress;
    // Reads progress and applies the saved state on wake, before the entries fill themselves on Start.
    void Awake()
    {
        progress = DataManager.instance.progress;

        // Collects the names that found a saved entry; the second loop resets every other ability.
        List<string> usedNames = new List<string>();
        for (int i = 0; i < upgrades.Count; i++)
        {
            for (int j = 0; j < progress.completedUpgrades.Count; j++)
            {
                if (getUpgradeName(i) == progress.completedUpgrades[j].name)
                {
                    upgrades[i].currentLevel = progress.completedUpgrades[j].currentLevel;
                    upgrades[i].isCompleted = progress.completedUpgrades[j].isCompleted;
                    upgrades[i].isNext = progress.completedUpgrades[j].isNext;
                    usedNames.Add(getUpgradeName(i));

                }

            }
        }

        for (int i = 0; i < upgrades.Count; i++)
        {
            if (!usedNames.Contains(getUpgradeName(i)))
            {
                upgrades[i].currentLevel = 0;
                upgrades[i].isCompleted = false;
                // With no save, only abilities whose name ends in 1 start as the next available
                // one.
                if (getUpgradeName(i).EndsWith("1")) upgrades[i].isNext = true;
                else upgrades[i].isNext = false;
            }
        }
    }

    private string getUpgradeName(int index)
    {
        // Assumes ToString ends in " (Ability)" and drops those characters to get the name used as
        // the save key.
        return upgrades[index].ToString().Substring(0, upgrades[index].ToString().Length - " (Ability)".Length);
    }
    private Ability getElementByName(string name)
    {
        int index = 0;
        for (int i = 0; i < upgrades.Count; i++)
        {
            if (getUpgradeName(i) == name)
            {
                index = i;
                break;
            }
        }
        // Falls back to the first ability when no name matches.
        return upgrades[index];
    }

    private bool isAbilitySaved(string name)
    {
        bool result = false;
        if (progress.completedUpgrades != null)
        {
            for (int i = 0; i < upgrades.Count; i++)
            {
                for (int j = 0; j < progress.completedUpgrades.Count; j++)
                {
                    if (getUpgradeName(i) == progress.completedUpgrades[j].name && getUpgradeName(i) == name)
                    {
                        result = true;
                        // This break leaves only the inner loop. The result becomes true once the
                        // name is both an ability and a saved entry.
                        break;
                    }
                }
            }
        }

        return result;
    }

    private int getSaveIndex(string name)
    {
        int index = 0;
        if (progress.completedUpgrades != null)
        {
            for (int j = 0; j < progress.completedUpgrades.Count; j++)
            {
                if (progress.completedUpgrades[j].name == name)
                {
                    index = j;
                    break;
                }
            }
        }
        // Returns 0 when no entry matches.
        return index;
    }

    public void nextUpgrade(string name)
    {
        Ability upgrade = getElementByName(name);
        float modifier = 0f;
        // Adds an entry with modifier 0 only for an ability that is not saved yet; an existing
        // entry is left as it is.
        if (!isAbilitySaved(name)) progress.completedUpgrades.Add(new UpgradeInfo(name, modifier, upgrade.currentLevel, upgrade.isCompleted, upgrade.isNext));
        DataManager.instance.SaveGameProgress();
    }

    public void savePurchasedUpgrade(string name)
    {
        Ability upgrade = getElementByName(name);
        // Takes the current level's modifier from index currentLevel - 1, or from index
        // currentLevel once the ability is completed. For example, level 2 not completed reads
        // modifier[1]. This needs currentLevel to be at least 1.
        float modifier = upgrade.modifier[upgrade.currentLevel - 1];
        if (upgrade.isCompleted) modifier = upgrade.modifier[upgrade.currentLevel];

        if (!isAbilitySaved(name))
        {
            progress.completedUpgrades.Add(new UpgradeInfo(name, modifier, upgrade.currentLevel, upgrade.isCompleted, upgrade.isNext));
        }
        else if (isAbilitySaved(name))
        {
            // Replaces the saved entry in place, so each name keeps one entry.
            progress.completedUpgrades[getSaveIndex(name)] = new UpgradeInfo(name, modifier, upgrade.currentLevel, upgrade.isCompleted, upgrade.isNext);
        }
        DataManager.instance.SaveGameProgress();
    }
}
