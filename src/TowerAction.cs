/*
 * An empty base component for tower actions, plus a sell action. While enabled, the sell action
 * listens for UserUiClick events and, when the clicked object is its own, asks the enclosing Tower
 * to sell itself with emptyPlacePrefab.
 */
using UnityEngine;

public class TowerAction : MonoBehaviour
{

}

public class TowerActionSell : TowerAction
{

    public GameObject emptyPlacePrefab;

    /// <summary>
    /// Pairing this with OnDisable stops disabled or destroyed instances from still receiving
    /// clicks.
    /// </summary>
    private void OnEnable()
    {
        EventManager.StartListening("UserUiClick", UserUiClick);
    }

    private void OnDisable()
    {
        EventManager.StopListening("UserUiClick", UserUiClick);
    }

    void Awake()
    {

    }

    void UserUiClick(GameObject obj, string param)
    {
        // Every listener receives every click, so this filters to clicks on this object.
        if (obj == this.gameObject)
        {
            Tower tower = GetComponentInParent<Tower>();
            if (tower != null)
            {
                tower.SellTower(emptyPlacePrefab);
                
            }

        }
    }
}
