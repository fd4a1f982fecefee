/*
 * Fills a shared detail canvas when a monster or tower button is clicked. Start hooks setDesc to
 * this object's Button, and setDesc copies in the big sprite, the GameObject name, the description
 * and seven stat strings. For objects under a parent whose name starts with "Towers", it also sets
 * which of two objects in the HP row is shown and sets that row's label. Each stat text is then
 * shown and its next sibling hidden.
 */
using UnityEngine;
using UnityEngine.UI;

public class MonsterDesc : MonoBehaviour
{
    public Image canvasMonsterImg;
    public Sprite bigMonsterImg;
    public Text canvasMonsterName;
    public Text bigMonsterDesc;
    public string monsterDesc;

    public Text canvasMonsterHP;
    public string monsterHP;

    public Text canvasMonsterDamage;
    public string monsterDamage;

    public Text canvasMonsterCoin;
    public string monsterCoin;

    public Text canvasMonsterSpeed;
    public string monsterSpeed;

    public Text canvasPhysicalDefense;
    public string physicalDefense;

    public Text canvasMagicalDefense;
    public string magicalDefense;

    public Text canvasAdditionalInfo;
    public string additionalInfo;


    void Start()
    {
        Button button = GetComponent<Button>();
        button.onClick.AddListener(setDesc);
    }

    public void setDesc()
    {
        canvasMonsterImg.sprite = bigMonsterImg;
        // name is this GameObject's name, so the button's object name is the title shown.
        canvasMonsterName.text = name;
        bigMonsterDesc.text = monsterDesc;
        // Only tower entries touch this row. When a monster is selected, children 0, 1 and 3 keep
        // whatever the last tower selection set.
        if (gameObject.transform.parent.name.StartsWith("Towers"))
        {
            // Objects whose name starts with "Slow" show child 1 instead of child 0 and get the
            // "SLOW TIME" label, while every other tower gets child 0 and "ATTACK".
            if (gameObject.name.StartsWith("Slow"))
            {
                canvasMonsterHP.transform.parent.GetChild(0).gameObject.SetActive(false);
                canvasMonsterHP.transform.parent.GetChild(1).gameObject.SetActive(true);
                canvasMonsterHP.transform.parent.GetChild(3).gameObject.GetComponent<Text>().text = "SLOW TIME";
            }
            else
            {
                canvasMonsterHP.transform.parent.GetChild(0).gameObject.SetActive(true);
                canvasMonsterHP.transform.parent.GetChild(1).gameObject.SetActive(false);
                canvasMonsterHP.transform.parent.GetChild(3).gameObject.GetComponent<Text>().text = "ATTACK";
            }
        }

        canvasMonsterHP.text = monsterHP;
        canvasMonsterDamage.text = monsterDamage;
        canvasMonsterCoin.text = monsterCoin;
        canvasMonsterSpeed.text = monsterSpeed;
        canvasPhysicalDefense.text = physicalDefense;
        canvasMagicalDefense.text = magicalDefense;
        canvasAdditionalInfo.text = additionalInfo;

        HandleActivation(canvasMonsterHP.transform);
        HandleActivation(canvasMonsterDamage.transform);
        HandleActivation(canvasMonsterCoin.transform);
        HandleActivation(canvasMonsterSpeed.transform);
        HandleActivation(canvasPhysicalDefense.transform);
        HandleActivation(canvasMagicalDefense.transform);
        HandleActivation(canvasAdditionalInfo.transform);
    }

    /// <summary>
    /// Shows the given text object and hides the object right after it among its siblings. The text
    /// must not be its parent's last child, because GetChild(index + 1) throws otherwise.
    /// </summary>
    private void HandleActivation(Transform text)
    {
        int index = text.GetSiblingIndex();
        text.parent.GetChild(index + 1).gameObject.SetActive(false);
        text.parent.GetChild(index).gameObject.SetActive(true);
    }

}
