/*
 * Locks enemy entries whose levels the player has not completed yet. Start builds a map from level
 * keys to the enemies each level introduces, then findCompletedLevels collects the unlocked names.
 * "Green Goblin" is always unlocked, plus the enemies of every completed level. lockEnemies then
 * greys out every entry not in that list. findCompletedLevels must run before lockEnemies, because
 * lockEnemies reads the list it fills.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class MonsterUnlock : MonoBehaviour
{
    public Sprite monsterLocked;
    /// <summary>
    /// Keys use the same "LevelN_" form as the level names in completedLevels. A completed level
    /// with no key here, such as "Level15_", unlocks nothing.
    /// </summary>
    Dictionary<string, List<string>> monsterOnLevel;
    /// <summary>
    /// Start replaces whatever this list held, so values set in the inspector are discarded.
    /// </summary>
    public List<string> unlockedEnemies;

    // Start is called before the first frame update
    void Start()
    {
        monsterOnLevel = new Dictionary<string, List<string>>()
        {
            {"Level1_", new List<string>() { "Green Speed" }},
            {"Level2_", new List<string>() { "Green Doggo" }},
            {"Level3_", new List<string>() { "Green Bat" }},
            {"Level4_", new List<string>() { "Green Sword", "Green Orc" }},
            {"Level5_", new List<string>() { "Green Armor" }},
            {"Level6_", new List<string>() { "Swamp Blue", "Swamp Knight" }},
            {"Level7_", new List<string>() { "Swamp Skeleton" }},
            {"Level8_", new List<string>() { "Swamp Dracula" }},
            {"Level9_", new List<string>() { "Swamp Wizard" }},
            {"Level10_", new List<string>() { "Swamp Golem" }},
            {"Level11_", new List<string>() { "Sand Small", "Sand Mummy"}},
            {"Level12_", new List<string>() { "Sand Raider" }},
            {"Level13_", new List<string>() { "Sand Doctor", "Sand Owl" }},
            {"Level14_", new List<string>() { "Sand Mage", "Sand White", "Sand Golem" }},
            {"Level16_", new List<string>() { "Ice Penguin", "Ice Helmet", "Ice Yeti" }},
            {"Level17_", new List<string>() { "Ice Green" }},
            {"Level18_", new List<string>() { "Ice Pig" }},
            {"Level19_", new List<string>() { "Ice Golem" }},
            {"Level20_", new List<string>() { "Ice Iceman" }},
            {"Level21_", new List<string>() { "Lava Pig", "Lava Piglet" }},
            {"Level22_", new List<string>() { "Lava Skeleton" }},
            {"Level23_", new List<string>() { "Lava Bat", "Lava Knight" }},
            {"Level24_", new List<string>() { "Lava Devil", "Lava Skull" }}
        };

        unlockedEnemies = new List<string>() { "Green Goblin" };
        findCompletedLevels();
        lockEnemies();
    }

    /// <summary>
    /// Walks two levels of children. Children of this object are groups, and their children are
    /// enemy entries whose GameObject names must exactly match the enemy strings. Locked entries
    /// get the monsterLocked sprite and a non-interactable Button. Unlocked entries are not
    /// touched, so this never re-enables anything.
    /// </summary>
    void lockEnemies()
    {
        int childCount = transform.childCount;

        for (int i = 0; i < childCount; i++)
        {
            Transform child = transform.GetChild(i);
            for (int j = 0; j < child.childCount; j++)
            {
                if (!unlockedEnemies.Contains(child.GetChild(j).name))
                {
                    child.GetChild(j).GetComponent<Image>().sprite = monsterLocked;
                    child.GetChild(j).GetComponent<Button>().interactable = false;
                }
            }
        }




    }

    /// <summary>
    /// If a level name appears more than once in completedLevels, its enemies are added again. This
    /// is harmless, because lockEnemies only checks Contains.
    /// </summary>
    void findCompletedLevels()
    {
        List<LevelInfo> completedLevels = DataManager.instance.progress.completedLevels;

        for (int i = 0; i < completedLevels.Count; i++)
        {
            if (monsterOnLevel.ContainsKey(completedLevels[i].name))
            {
                for (int j = 0; j < monsterOnLevel[completedLevels[i].name].Count; j++)
                {
                    unlockedEnemies.Add(monsterOnLevel[completedLevels[i].name][j]);
                }
            }


        }



    }


}
