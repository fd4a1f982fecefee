/*
 * Runs a 28-day reward calendar laid out as four week rows of seven day slots. On Start it
 * compares today's date with the stored one and unlocks at most one more day if the date has
 * advanced. It then enables the unlocked slot buttons, marks collected ones, resets the calendar
 * once all 28 days are unlocked and collected, and saves. Clicking a slot calls getDailyReward,
 * which records the day and adds its stars. State lives in DataManager's progress object, which
 * Awake fetches before Start uses it.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class DailyManager : MonoBehaviour {

    public Text starCounter;
    public WorldMapTutorial worldMapTutorial;

    GameProgressData progress;

    private void Awake()
    {
        progress = DataManager.instance.progress;
    }

    void Start () {
        isNextDay();
    }

    /// <summary>
    /// Expects "year:month:day". Fewer than three parts, or values that are not numbers or not a
    /// valid date, make this throw.
    /// </summary>
    DateTime convertToDateTime(string dateTime)
    {
        string[] date = dateTime.Split(':');
        return new DateTime(int.Parse(date[0]), int.Parse(date[1]), int.Parse(date[2]));
    }


    public void isNextDay()
    {
        string oldDate = String.Empty;
        // With no stored date, today is used, so the first run only records the date and unlocks
        // nothing.
        if (progress.rewardTimer.oldDailyDate == String.Empty ||
            progress.rewardTimer.oldDailyDate == null)
        {
            oldDate = TimeManager.sharedInstance.getCurrentDateNow();
        } else
        {
            oldDate = progress.rewardTimer.oldDailyDate;
        }
        

        string currentDate = TimeManager.sharedInstance.getCurrentDateNow();


        int CompareReult = convertToDateTime(currentDate).CompareTo(convertToDateTime(oldDate));

        // Today's date is stored whatever the comparison gives, so later calls on the same day
        // compare equal and unlock nothing more.
        progress.rewardTimer.oldDailyDate = currentDate;

        // Only one day is unlocked per advance, however many days have passed.
        if (CompareReult == 1)
        {
            // currentDate > oldDate
            increaseUlockDays(1);
        }

        // Example: 9 unlocked days give day 2, week 1, which enables all of week 0 and the first
        // two slots of week 1.
        int day = progress.rewardTimer.daysUnlocked.Count;
        int week = 0;
        List<int> dayWeekList = calcDayWeek(day, week);
        day = dayWeekList[0];
        week = dayWeekList[1];
        enableDay(day, week);


        // Collected entries are zero-based day indices. Each entry's button is disabled and its
        // marker (child 4) is shown.
        for (int i = 0; i < progress.rewardTimer.daysCollected.Count; i++)
        {
            day = progress.rewardTimer.daysCollected[i];
            week = 0;
            dayWeekList = calcDayWeek(day, week);
            day = dayWeekList[0];
            week = dayWeekList[1];
            disableDay(day, week);
                
        }

        checkForRewardRest();
        DataManager.instance.SaveGameProgress();

    }

    void increaseUlockDays(int numOfDays)
    {
        List<int> daysUnlocked = progress.rewardTimer.daysUnlocked;
        for (int i = 0; i < numOfDays; i++)
        {
            // The next value is one past the last entry, or 0 for an empty list. Values stop at
            // 27, so the list holds at most 28 entries.
            int lastValue = 0;
            if (daysUnlocked.Count > 0)
            {
                lastValue = daysUnlocked[daysUnlocked.Count-1] + 1;
            }
            if (lastValue < 28)
            {
                daysUnlocked.Add(lastValue);
            }        
        }
    }

    public void enableDay(int day, int week)
    {
        // Weeks before the target week get all seven slots enabled, and the target week gets its
        // first day slots. Child 3 of each slot is its claim button.
        for (int i = 0; i < week + 1; i++)
        {
            if (i == week)
            {
                for (int j = 0; j < day; j++)
                {
                    gameObject.transform.GetChild(i).GetChild(j).GetChild(3).gameObject.GetComponent<Button>().interactable = true;
                    gameObject.transform.GetChild(i).GetChild(j).GetChild(3).gameObject.SetActive(true);
                }
            }else
            {
                for (int j = 0; j < 7; j++)
                {
                    gameObject.transform.GetChild(i).GetChild(j).GetChild(3).gameObject.GetComponent<Button>().interactable = true;
                    gameObject.transform.GetChild(i).GetChild(j).GetChild(3).gameObject.SetActive(true);
                }
            }       
        }
    }

    public void disableDay(int day, int week)
    {
        gameObject.transform.GetChild(week).GetChild(day).GetChild(3).gameObject.GetComponent<Button>().interactable = false;
        gameObject.transform.GetChild(week).GetChild(day).GetChild(4).gameObject.SetActive(true);
    }

    public void checkForRewardRest()
    {
        // Resets only when both lists hold 28 entries. It clears both lists and hides every button
        // and marker in the 4 by 7 grid.
        if (progress.rewardTimer.daysUnlocked.Count == 28 && progress.rewardTimer.daysCollected.Count == 28)
        {
            progress.rewardTimer.daysUnlocked = new List<int>();
            progress.rewardTimer.daysCollected = new List<int>();

            for (int i = 0; i < 4; i++)
            {
                for (int j = 0; j < 7; j++)
                {
                    gameObject.transform.GetChild(i).GetChild(j).GetChild(3).gameObject.SetActive(false);
                    gameObject.transform.GetChild(i).GetChild(j).GetChild(4).gameObject.SetActive(false);
                }
            }

            DataManager.instance.SaveGameProgress();
        }
    }

    public List<int> calcDayWeek(int day, int week)
    {
        if (day < 7)
        {
            week = 0;
        } else if (day >= 7 && day < 14)
        {
            week = 1;
            day = day - 7;
        } else if (day >= 14 && day < 21)
        {
            week = 2;
            day = day - 14;
        } else if (day >= 21 && day <= 28)
        {
            week = 3;
            day = day - 21;
        }

        List<int> dayWeek = new List<int>();
        dayWeek.Add(day);
        dayWeek.Add(week);
        return dayWeek;
    }

    public void getDailyReward(Transform button)
    {
        // The star amount comes from the Text sibling just before the button. The name segment
        // after the first 't' is read as a 1-based day number and stored zero-based.
        int starsForReward = Convert.ToInt32(button.parent.GetChild(button.GetSiblingIndex() - 1).GetComponent<Text>().text);
        string[] nameParts = button.name.Split('t');

        progress.rewardTimer.daysCollected.Add(Convert.ToInt32(nameParts[1])-1);
        // The sibling after the button is the collected marker, the same child 4 that disableDay
        // shows.
        button.parent.GetChild(button.GetSiblingIndex() + 1).gameObject.SetActive(true);
        progress.currentStars += starsForReward;
        starCounter.text = progress.currentStars.ToString();
        DataManager.instance.SaveGameProgress();
    }
}
