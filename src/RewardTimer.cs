using System;
using System.Collections.Generic;

/// <summary>
/// Dates are kept as "year:month:day", as TimeManager gives them.
/// </summary>
[Serializable]
public class RewardTimer
{
    public string oldDailyDate = "";
    public List<int> daysUnlocked = new List<int>();
    public List<int> daysCollected = new List<int>();
    public string oldChestDate = "";
}
