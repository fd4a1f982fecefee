using UnityEngine;
using UnityEngine.UI;

public class ButtonHandler : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
    }

    /// <summary>
    /// Every button sends the same event, so listeners tell buttons apart by buttonName.
    /// </summary>
    public void ButtonPressed(string buttonName)
    {
        EventManager.TriggerEvent("ButtonPressed", gameObject, buttonName);
    }

}
