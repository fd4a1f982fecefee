using UnityEngine;

/// <summary>
/// First click shows the confirm icon in place of the upgrade icon; the second click is handled
/// by Tower, which builds towerPrefab.
/// </summary>
public class TowerActionBuild : TowerAction
{
    public GameObject towerPrefab;
    public GameObject upgradeIcon;
    public GameObject confirmIcon;

    private void OnEnable()
    {
        EventManager.StartListening("UserUiClick", UserUiClick);
    }

    private void OnDisable()
    {
        EventManager.StopListening("UserUiClick", UserUiClick);
    }

    void UserUiClick(GameObject obj, string param)
    {
        if (obj == gameObject && !confirmIcon.activeSelf)
        {
            Tower tower = GetComponentInParent<Tower>();
            tower.DisableConfirmIcon();
            tower.setClickedTowerIcon(gameObject);
            upgradeIcon.SetActive(false);
            confirmIcon.SetActive(true);
        }
    }
}
