/*
 * One saved upgrade entry in GameProgressData.completedUpgrades, holding its name, modifier, level
 * and completion flags; the five-argument constructor fills every field in one call.
 */
using System;

[Serializable]
public class UpgradeInfo
{
    public string name;
    public float modifier;
    public int currentLevel;
    public bool isCompleted;
    public bool isNext;

    // Needed to read the class back from the save file.
    public UpgradeInfo()
    {
    }

    public UpgradeInfo(string name, float modifier, int currentLevel, bool isCompleted, bool isNext)
    {
        this.name = name;
        this.modifier = modifier;
        this.currentLevel = currentLevel;
        this.isCompleted = isCompleted;
        this.isNext = isNext;
    }
}
