/*
 * Runs a tower slot, either an empty place or a built tower, through the global event system.
 * Clicking the slot shows its range and opens its action menu. Build actions are tinted grey when
 * gold is short, and the tint is refreshed whenever gold changes while the menu is open. Building
 * spends gold, spawns a construction effect and the new tower, and destroys this slot once the
 * animation length has passed. Selling refunds the selling price, swaps the slot for an empty
 * place prefab and removes leftover construction effects. A pause event closes the menu and blocks
 * clicks until the game resumes.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class Tower : MonoBehaviour
{
    public GameObject actions;
    public GameObject rangeImage;
    public GameObject construction;
    public GameObject selling;
    public AudioClip buildingClip;
    public AudioClip sellingClip;

    public AudioClip openActionsClip;

    private UiManager uiManager;
    private Collider2D bodyCollider;
    /// <summary>
    /// Set from outside. UserClick builds only when the clicked BuildAction is this object. While
    /// it is null, that check fails before getActionBuild can dereference it.
    /// </summary>
    private GameObject clickedTowerIcon;
    /// <summary>
    /// Gold as of the last OpenActions. Update compares it with the current gold to decide when to
    /// re-tint.
    /// </summary>
    private int lastGold;

    public void setClickedTowerIcon(GameObject clickedTowerIcon)
    {
        this.clickedTowerIcon = clickedTowerIcon;
    }

    private GameObject getClickedTowerIcon()
    {
        return clickedTowerIcon;
    }

    private TowerActionBuild getActionBuild()
    {
        return clickedTowerIcon.GetComponent<TowerActionBuild>();
    }

    public List<TowerAction> getCurrentActions()
    {
        return actions.GetComponent<TowerActionsInspector>().actions;
    }

    /// <summary>
    /// Called when the menu opens. It puts every build action back to its upgrade icon with the
    /// confirm icon hidden, so a confirm state from an earlier opening does not carry over into the
    /// build check in UserClick.
    /// </summary>
    public void DisableConfirmIcon()
    {
        for (int i = 0; i < getCurrentActions().Count; i++)
        {
            TowerActionBuild towerBuildAction = getCurrentActions()[i].GetComponent<TowerActionBuild>();

            if (towerBuildAction)
            {
                towerBuildAction.upgradeIcon.SetActive(true);
                towerBuildAction.confirmIcon.SetActive(false);
            }
        }
    }

    /// <summary>
    /// Subscribing in OnEnable and unsubscribing in OnDisable keeps destroyed slots from receiving
    /// events. Plain clicks and UI clicks both go to UserClick.
    /// </summary>
    void OnEnable()
    {
        EventManager.StartListening("GamePaused", GamePaused);
        EventManager.StartListening("UserClick", UserClick);
        EventManager.StartListening("UserUiClick", UserClick);
    }

    void OnDisable()
    {
        EventManager.StopListening("GamePaused", GamePaused);
        EventManager.StopListening("UserClick", UserClick);
        EventManager.StopListening("UserUiClick", UserClick);
    }

    void Start()
    {
        uiManager = FindObjectOfType<UiManager>();
        bodyCollider = GetComponent<Collider2D>();
        CloseActions();
    }

    void Update()
    {
        if (actions != null && actions.activeSelf)
        {
            // Calling OpenActions again re-tints the build icons and records the new gold. It also
            // replays the open sound. For example, gold changing from 90 to 120 triggers it once.
            if (lastGold != uiManager.GetGold())
            {
                OpenActions();
            }
        }
    }

    /// <summary>
    /// Gold below the price gives grey (140,140,140), and an equal amount counts as affordable. For
    /// example, gold 90 against price 100 is grey, while gold 100 is white. The container and its
    /// children 0 and 1 are tinted. For objects whose name starts with "L0", child 0 of each of
    /// those children is tinted as well.
    /// </summary>
    private void enableIfGold(int price, Transform enabledActions)
    {
        Color32 color;
        if (uiManager.GetGold() < price)
        {
            color = new Color32(140, 140, 140, 255);
        }
        else
        {
            color = new Color32(255, 255, 255, 255);
        }

        //enabled area
        enabledActions.GetComponent<Image>().color = color;
        enabledActions.GetChild(0).GetComponent<Image>().color = color;
        enabledActions.GetChild(1).GetComponent<Image>().color = color;

        if (gameObject.name.StartsWith("L0"))
        {
            enabledActions.GetChild(0).GetChild(0).GetComponent<Image>().color = color;
            enabledActions.GetChild(1).GetChild(0).GetComponent<Image>().color = color;
        }
    }

    void OpenActions()
    {
        PlayOpenActionsSound();

        actions.SetActive(true);

        // The tower's collider stays off while the menu is open. CloseActions turns it back on.
        bodyCollider.enabled = false;

        lastGold = uiManager.GetGold();

        for (int i = 0; i < actions.GetComponent<TowerActionsInspector>().actions.Count; i++)
        {
            // Only actions named exactly "BuildAction" are tinted. Each is priced from the Price
            // component on its towerPrefab.
            if (actions.GetComponent<TowerActionsInspector>().actions[i].name == "BuildAction")
            {
                GameObject towerActionBuild = actions.GetComponent<TowerActionsInspector>().actions[i].gameObject;
                int towerPrice = towerActionBuild.GetComponent<TowerActionBuild>().towerPrefab.GetComponent<Price>().price;
                Transform enabledActions = towerActionBuild.transform.GetChild(0).transform;
                enableIfGold(towerPrice, enabledActions);
            }
        }
    }

    private void PlayOpenActionsSound()
    {
        GetComponent<AudioSource>().PlayOneShot(openActionsClip);
    }

    void CloseActions()
    {
        // Does nothing when the menu is already closed, so the collider state is then left as it
        // was.
        if (actions != null && actions.activeSelf)
        {
            actions.SetActive(false);


            bodyCollider.enabled = true;
        }
    }

    /// <summary>
    /// The new tower goes under the same parent, at the prefab's local position and this slot's
    /// rotation. It is held in AiStateAttack state true until the wait ends. This slot's children
    /// are destroyed at once, but the slot itself is destroyed only after the wait, which is read
    /// from layer 0 of the construction animator. The null check covers the new tower being
    /// destroyed during the wait.
    /// </summary>
    IEnumerator BuildingAnimation(GameObject buildingAnimation, GameObject towerPrefab)
    {
        GameObject newTower = Instantiate(towerPrefab, transform.parent);
        newTower.transform.localPosition = towerPrefab.gameObject.transform.localPosition;
        newTower.transform.rotation = transform.rotation;
        newTower.GetComponent<AiStateAttack>().setTowerState(true);

        PlayBuildingSound();

        foreach (Transform child in transform)
        {
            Destroy(child.gameObject);
        }

        yield return new WaitForSeconds(buildingAnimation.GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).length);

        if (newTower != null)
        {
            newTower.GetComponent<AiStateAttack>().setTowerState(false);
        }

        Destroy(buildingAnimation);
        Destroy(gameObject);
    }

    private void PlayBuildingSound()
    {
        GetComponent<AudioSource>().PlayOneShot(buildingClip);
    }

    public void BuildTower(GameObject towerPrefab)
    {
        CloseActions();
        Price newTowerPrice = towerPrefab.GetComponent<Price>();

        // SpendGold decides the build. When it returns false, nothing is spawned, but the menu has
        // already been closed.
        if (uiManager.SpendGold(newTowerPrice.price))
        {
            GameObject buildingAnimation = Instantiate(construction, transform.parent);
            StartCoroutine(BuildingAnimation(buildingAnimation, towerPrefab));
        }
    }

    /// <summary>
    /// Refunds sellingPrice, not price. It then destroys every object under the parent whose name
    /// starts with the construction prefab's name, which covers its clones as well. Finally it
    /// spawns the empty place prefab with the selling effect parented to it, and destroys this
    /// tower.
    /// </summary>
    public void SellTower(GameObject emptyPlacePrefab)
    {
        CloseActions();

        Price myPrice = GetComponent<Price>();
        uiManager.AddGold(myPrice.sellingPrice);

        Transform parent = gameObject.transform.parent;
        Transform[] children = parent.GetComponentsInChildren<Transform>();
        foreach (Transform child in children)
        {
            if (child.name.StartsWith(construction.name))
            {
                Destroy(child.gameObject);
            }
        }

        GameObject newTower = Instantiate(emptyPlacePrefab, transform.parent);

        PlaySellingSound(newTower);
        Instantiate(selling, newTower.transform);
        Destroy(gameObject);
    }

    private void PlaySellingSound(GameObject newTower)
    {
        // The sound plays on the new empty place, because this tower is destroyed in the same
        // call.
        newTower.GetComponent<AudioSource>().PlayOneShot(sellingClip);
    }

    private void GamePaused(GameObject obj, string param)
    {
        // The parameter is compared with the string "True". Pausing closes the menu, hides the
        // range and disables the collider. Any other string only re-enables the collider.
        if (param == System.Boolean.TrueString)
        {
            CloseActions();
            ShowRange(false);
            bodyCollider.enabled = false;
        }
        else
        {
            bodyCollider.enabled = true;
        }
    }

    /// <summary>
    /// Handles three cases. A click on this slot shows the range and opens the menu if it is
    /// closed. A click on nothing, or on any object not named "BuildAction", closes everything. A
    /// click on a BuildAction builds only if it is this slot's clicked icon and its confirm icon is
    /// showing, and any other BuildAction click leaves the menu as it is.
    /// </summary>
    private void UserClick(GameObject obj, string param)
    {
        if (obj == gameObject)
        {
            ShowRange(true);
            if (actions != null && !actions.activeSelf)
            {
                OpenActions();
                DisableConfirmIcon();
            }
        }
        else if (obj == null || obj.name != "BuildAction")
        {
            ShowRange(false);
            CloseActions();
        }
        else if (actions != null && obj == getClickedTowerIcon() && getActionBuild().confirmIcon.activeSelf)
        {
            ShowRange(false);
            BuildTower(getActionBuild().towerPrefab);
        }
    }

    private void ShowRange(bool condition)
    {
        if (rangeImage != null)
        {
            rangeImage.SetActive(condition);
        }
    }
}
