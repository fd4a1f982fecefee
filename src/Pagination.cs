/*
 * Pages through a set of monster pages. Each page is a child of pagesParent and has a matching
 * bullet under bullets, whose first child marks the current page. currPage is 1-based and clamped
 * to 1..maxPage. Every move hides the old page and bullet, shows the new ones, and refreshes the
 * description of the page's first entry. Start must run first, since it sets currPage and finds
 * monsterUnlock on this object's first child.
 */
using UnityEngine;
using UnityEngine.UI;

public class Pagination : MonoBehaviour
{
    public Button leftButton;
    public Button rightButton;
    public int currPage;
    public int maxPage;
    public GameObject pagesParent;
    public GameObject bullets;
    public MonsterUnlock monsterUnlock;
    // Start is called before the first frame update
    void Start()
    {
        monsterUnlock = transform.GetChild(0).GetComponent<MonsterUnlock>();
        currPage = 1;
        leftButton.onClick.AddListener(previousPage);
        rightButton.onClick.AddListener(nextPage);
    }

    public void nextPage()
    {
        // Hiding happens before the clamp, so on the last page a click hides and then reshows the
        // same page.
        pagesParent.transform.GetChild(currPage - 1).gameObject.SetActive(false);
        bullets.transform.GetChild(currPage - 1).transform.GetChild(0).gameObject.SetActive(false);
        currPage++;
        if (currPage > maxPage)
        {
            currPage = maxPage;
        }
        bullets.transform.GetChild(currPage - 1).transform.GetChild(0).gameObject.SetActive(true);
        pagesParent.transform.GetChild(currPage - 1).gameObject.SetActive(true);

        // The description is refreshed only when the page has a child whose name is among the
        // unlocked enemies.
        if (pagesParent.transform.GetChild(currPage - 1).transform.childCount > 0 && monsterUnlock.unlockedEnemies.Contains(
            pagesParent.transform.GetChild(currPage - 1).transform.GetChild(0).name))
        {
            pagesParent.transform.GetChild(currPage - 1).transform.GetChild(0).gameObject.GetComponent<MonsterDesc>().setDesc();
        }

    }

    public void previousPage()
    {
        pagesParent.transform.GetChild(currPage - 1).gameObject.SetActive(false);
        bullets.transform.GetChild(currPage - 1).transform.GetChild(0).gameObject.SetActive(false);
        // On page 1, currPage drops to 0 and is clamped back to 1, so page 1 is shown again.
        currPage--;
        if (currPage < 1)
        {
            currPage = 1;
        }
        bullets.transform.GetChild(currPage - 1).transform.GetChild(0).gameObject.SetActive(true);
        pagesParent.transform.GetChild(currPage - 1).gameObject.SetActive(true);

        if (pagesParent.transform.GetChild(currPage - 1).transform.childCount > 0 && monsterUnlock.unlockedEnemies.Contains(
            pagesParent.transform.GetChild(currPage - 1).transform.GetChild(0).name))
        {
            pagesParent.transform.GetChild(currPage - 1).transform.GetChild(0).gameObject.GetComponent<MonsterDesc>().setDesc();
        }
    }

    public void resetPage()
    {
        pagesParent.transform.GetChild(currPage - 1).gameObject.SetActive(false);
        bullets.transform.GetChild(currPage - 1).transform.GetChild(0).gameObject.SetActive(false);
        currPage = 1;
        pagesParent.transform.GetChild(currPage - 1).gameObject.SetActive(true);
        bullets.transform.GetChild(currPage - 1).transform.GetChild(0).gameObject.SetActive(true);

        // Unlike the page buttons, this skips the unlocked check and refreshes the first entry of
        // page 1 whenever one exists.
        if (pagesParent.transform.GetChild(currPage - 1).transform.childCount > 0)
        {
            pagesParent.transform.GetChild(currPage - 1).transform.GetChild(0).gameObject.GetComponent<MonsterDesc>().setDesc();
        }
    }
}
