using System;
using System.Collections.Generic;

[Serializable]
public class GameProgressData
{
    public int currentStars;
    // A new game starts at step 1 of the world map tutorial.
    public int tutorialStep = 1;
    public string selectedDifficulty = "easy";
    public bool isSoundOn = true;
    public List<LevelInfo> completedLevels = new List<LevelInfo>();
    public List<UpgradeInfo> completedUpgrades = new List<UpgradeInfo>();
    public RewardTimer rewardTimer = new RewardTimer();
}
