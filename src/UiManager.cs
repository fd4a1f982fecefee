/*
 * Turns each left mouse press into one event. The first non-trigger collider under the pointer
 * decides it: "UserUiClick" when that object has a TowerAction, and "UserClick" otherwise, with
 * null for empty ground. It also pauses and resumes on "ButtonPressed" by setting Time.timeScale
 * and announcing "GamePaused", and it holds the level's gold.
 */
using UnityEngine;

/// <summary>
/// Holds the level's gold, turns mouse clicks into "UserClick" / "UserUiClick" events and handles
/// the pause buttons.
/// </summary>
public class UiManager : MonoBehaviour
{
    public int gold;

    private void OnEnable()
    {
        // The manager is subscribed only while enabled, and OnDisable removes the same method, so
        // a disabled manager ignores the pause buttons.
        EventManager.StartListening("ButtonPressed", ButtonPressed);
    }

    private void OnDisable()
    {
        EventManager.StopListening("ButtonPressed", ButtonPressed);
    }

    public int GetGold()
    {
        return gold;
    }

    /// <summary>
    /// Returns false and spends nothing when there is not enough gold.
    /// </summary>
    public bool SpendGold(int price)
    {
        // Equal gold is enough: with 100 gold, a price of 100 leaves 0.
        if (gold < price)
        {
            return false;
        }
        gold -= price;
        return true;
    }

    public void AddGold(int amount)
    {
        gold += amount;
    }

    private void ButtonPressed(GameObject obj, string param)
    {
        if (param == "Pause")
        {
            // A timeScale of 0 makes the scaled deltaTime 0 while paused, and the event's param
            // carries the state as the string "True" or "False".
            Time.timeScale = 0f;
            EventManager.TriggerEvent("GamePaused", gameObject, bool.TrueString);
        }
        else if (param == "Resume")
        {
            Time.timeScale = 1f;
            EventManager.TriggerEvent("GamePaused", gameObject, bool.FalseString);
        }
    }

    void Update()
    {
        if (Input.GetMouseButtonDown(0))
        {
            Vector2 point = Camera.main.ScreenToWorldPoint(Input.mousePosition);
            // Trigger colliders (a tower's range) do not take clicks.
            Collider2D clicked = null;
            foreach (Collider2D col in Physics2D.OverlapPointAll(point))
            {
                if (!col.isTrigger)
                {
                    clicked = col;
                    break;
                }
            }

            if (clicked != null && clicked.GetComponent<TowerAction>() != null)
            {
                EventManager.TriggerEvent("UserUiClick", clicked.gameObject, null);
            }
            else
            {
                GameObject obj = null;
                if (clicked != null)
                {
                    obj = clicked.gameObject;
                }
                EventManager.TriggerEvent("UserClick", obj, null);
            }
        }
    }
}
