using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// An upgrade on the upgrade panel; its asset name is the entry's name, e.g. "arrow_1".
/// prices and modifier hold one value per level.
/// </summary>
public class Ability : ScriptableObject
{
    public string desc;
    public Sprite artworkDefault;
    public Sprite artworkComplete;
    public GameObject upgradeEffect;
    public List<int> prices;
    public List<float> modifier;
    public int currentLevel;
    public bool isCompleted;
    public bool isNext;
}
