using System.Collections;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A spell icon in the bar: a click on its button arms it, the next click in the level places
/// spellPrefab there and starts the cooldown.
/// </summary>
public class UserActionIcon : MonoBehaviour
{
    public GameObject spellPrefab;
    public float cooldown;

    private Button button;
    private bool armed;

    void Start()
    {
        button = GetComponent<Button>();
        button.onClick.AddListener(arm);
    }

    private void OnEnable()
    {
        EventManager.StartListening("UserClick", UserClick);
    }

    private void OnDisable()
    {
        EventManager.StopListening("UserClick", UserClick);
    }

    public void setCooldown(float cooldown)
    {
        this.cooldown = cooldown;
    }

    private void arm()
    {
        armed = true;
    }

    private void UserClick(GameObject obj, string param)
    {
        if (armed)
        {
            armed = false;
            Vector2 point = Camera.main.ScreenToWorldPoint(Input.mousePosition);
            Instantiate(spellPrefab, point, Quaternion.identity);
            StartCoroutine(Cooldown());
        }
    }

    IEnumerator Cooldown()
    {
        button.interactable = false;
        yield return new WaitForSeconds(cooldown);
        button.interactable = true;
    }
}
