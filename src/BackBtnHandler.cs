/*
 * Turns an Escape key press into clicks on whatever windows are open. It clicks every active
 * button in simulateExitClick, and if none of them was active it clicks quitGame instead. The
 * press is ignored while the tutorial is on step 1.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

public class BackBtnHandler : MonoBehaviour
{
    public List<Button> simulateExitClick;
    public Button quitGame;

    bool _anyOpen;

    /// <summary>
    /// The setter only ever sets the flag to true. Update clears _anyOpen at each Escape press, so
    /// after the loop the flag is true if any listed button was active.
    /// </summary>
    bool AnyOpen
    {
        get => _anyOpen;
        set
        {
            if (value)
            {
                _anyOpen = value;
            }
        }
    }

    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            _anyOpen = false;
            if (DataManager.instance.progress.tutorialStep == 1)
            {
                return;
            }

            for (int i = 0; i < simulateExitClick.Count; i++)
            {
                AnyOpen = simulateExitClick[i].IsActive();
                if (simulateExitClick[i].IsActive())
                {
                    simulateExitClick[i].onClick.Invoke();
                }
            }

            if (!AnyOpen)
            {
                quitGame.onClick.Invoke();
            }
        }
    }
}
