using System;
using UnityEngine;

public class TimeManager : MonoBehaviour
{
    public static TimeManager sharedInstance;

    private void Awake()
    {
        sharedInstance = this;
    }

    /// <summary>
    /// Today's date as "year:month:day", e.g. "2026:12:13"; DailyManager splits it on ':'.
    /// </summary>
    public string getCurrentDateNow()
    {
        DateTime now = DateTime.Now;
        return now.Year.ToString() + ":" + now.Month.ToString() + ":" + now.Day.ToString();
    }
}
