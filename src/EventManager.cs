using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

/// <summary>
/// Named events carrying the object concerned and a string parameter.
/// </summary>
public class EventManager : MonoBehaviour
{
    private static Dictionary<string, UnityEvent<GameObject, string>> eventDictionary = new Dictionary<string, UnityEvent<GameObject, string>>();

    public static void StartListening(string eventName, UnityAction<GameObject, string> listener)
    {
        UnityEvent<GameObject, string> thisEvent;
        if (!eventDictionary.TryGetValue(eventName, out thisEvent))
        {
            thisEvent = new UnityEvent<GameObject, string>();
            eventDictionary.Add(eventName, thisEvent);
        }
        thisEvent.AddListener(listener);
    }

    public static void StopListening(string eventName, UnityAction<GameObject, string> listener)
    {
        UnityEvent<GameObject, string> thisEvent;
        // Delegates compare by target and method, so a new delegate of the same method removes it.
        if (eventDictionary.TryGetValue(eventName, out thisEvent))
        {
            thisEvent.RemoveListener(listener);
        }
    }

    public static void TriggerEvent(string eventName, GameObject obj, string param)
    {
        UnityEvent<GameObject, string> thisEvent;
        if (eventDictionary.TryGetValue(eventName, out thisEvent))
        {
            thisEvent.Invoke(obj, param);
        }
    }
}
