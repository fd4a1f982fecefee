/*
 * Gives a button a pressed feel: pointer down shrinks it while its Button is interactable, and
 * pointer up sets the scale back to exactly one.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class ButtonsInteraction : MonoBehaviour, IPointerDownHandler, IPointerUpHandler
{
    public bool removeOnClick;

    public void OnPointerUp(PointerEventData eventData)
    {
        if (gameObject.GetComponent<Button>().interactable)
        {
            transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
        }

        if (removeOnClick)
        {
            // Runs whether or not the button is interactable, so later presses are no longer
            // scaled.
            Destroy(gameObject.GetComponent<ButtonsInteraction>());
        }
    }

    public void OnPointerDown(PointerEventData eventData)
    {
        if (gameObject.GetComponent<Button>().interactable)
        {
            transform.localScale -= new Vector3(0.05f, 0.05f, 0f);
        }
    }
}
