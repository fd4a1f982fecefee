/*
 * Drives one entry of an upgrade list from its Ability asset. On Start it fills the price, the
 * level counter and the sprites, and it fills the name and description only while the detail child
 * is open. The upgrade button runs buyAbility, which spends stars through DataManager, plays a
 * temporary effect, advances the ability's level and saves through LoadUpgrades. It then marks the
 * entry above it in the parent as next. Entries are ordered by sibling index, and the Ability
 * asset holds the level, isNext and isCompleted state that setInfo copies into this component.
 */
using UnityEngine;
using UnityEngine.UI;

public class AbilityDisplay : MonoBehaviour
{
    public Ability ability;
    public Text nameText;
    public Text descriptionText;
    public Image artworkDefault;
    public Image artworkComplete;
    public Button upgradeButton;
    public Image currImage;
    public float modifier;
    public Text priceText;
    public Text currentLevel;
    public bool isCompleted;
    public bool isNext;

    // animelenght для удаления эффекта апгрейда
    float upgradeAnimLenght;
    // animespeed для удаления эффекта апгрейда
    float upgradeAnimSpeed;
    // подсчёт общей длины анимации с помощью animelenght и animespeed
    float realLenght;

    /// <summary>
    /// Found in Awake and used to save purchases under this GameObject's name and to unlock the
    /// next entry.
    /// </summary>
    LoadUpgrades loadUpgrades;


    private void Awake()
    {
        // добавляет функцию на кнопку upgradeButton для её вызова
        upgradeButton.onClick.AddListener(buyAbility);
        loadUpgrades = FindObjectOfType<LoadUpgrades>();
    }

    // Filled on Start, once LoadUpgrades has applied the saved state on its Awake.
    private void Start()
    {
        setInfo();
    }

    // метод, задающий дефолтную информацию для полей
    private void setInfo()
    {
        artworkDefault.sprite = ability.artworkDefault;

        if (!ability.isCompleted)
        {
            // The price and the counter both read prices[currentLevel], so currentLevel must stay
            // below prices.Count, and buyAbility keeps it there; at level 2 of 5 this shows
            // prices[2] and "2/5".
            priceText.text = ability.prices[ability.currentLevel].ToString();
            currentLevel.text = ability.currentLevel.ToString() + "/" + ability.prices.Count.ToString();
            // The star icon is expected to be the sibling right after priceText.
            var star = DownNextSibling(priceText.gameObject.transform);
            star.gameObject.SetActive(true);
            priceText.rectTransform.parent.gameObject.SetActive(true);
        }
        else
        {
            disableDesc();
        }
        

        // These are copied before setAbilitySprite and getCurrImage run, so both see the asset's
        // current flags.
        isCompleted = ability.isCompleted;
        isNext = ability.isNext;

        setAbilitySprite();

        // Child 0 is the detail panel, and the text and modifier are filled only while it is
        // shown, which selectAbility arranges.
        if (transform.GetChild(0).gameObject.activeSelf)
        {
            nameText.text = ability.name;
            descriptionText.text = ability.desc;
            // modifier is indexed by the same level as prices, so both lists need one entry per
            // level.
            modifier = ability.modifier[ability.currentLevel];
            // "%s" in the description becomes the modifier as a percentage to 7 significant digits,
            // e.g. 0.15 becomes "15".
            descriptionText.text = descriptionText.text.Replace("%s", (modifier * 100).ToString("G7"));
            currImage.sprite = getCurrImage();
        }
    }

    private void disableDesc()
    {
        // This runs on every setInfo call for a completed ability, so each refresh saves the
        // purchase again.
        loadUpgrades.savePurchasedUpgrade(name);
        var star = DownNextSibling(priceText.gameObject.transform);
        star.gameObject.SetActive(false);
        priceText.text = string.Empty;
        // This shows the full count, such as "5/5", rather than currentLevel, which stays at the
        // last index.
        currentLevel.text = ability.prices.Count.ToString() + "/" + ability.prices.Count.ToString();
        priceText.rectTransform.parent.gameObject.SetActive(false);
    }

    /// <summary>
    /// Besides returning a sprite, this sets artworkDefault and turns on child 1 for a completed
    /// entry.
    /// </summary>
    private Sprite getCurrImage()
    {
        if (isCompleted)
        {
            transform.GetChild(1).gameObject.SetActive(true);
            artworkDefault.sprite = ability.artworkComplete;
            return ability.artworkComplete;
        }
        if (isNext)
        {
            artworkDefault.sprite = ability.artworkComplete;
            return ability.artworkComplete;
        }
        return artworkDefault.sprite;
    }

    /// <summary>
    /// It follows the same sprite rules as getCurrImage without returning anything; an entry that
    /// is neither next nor completed keeps the default artwork set in setInfo.
    /// </summary>
    private void setAbilitySprite()
    {
        if (isCompleted)
        {
          transform.GetChild(1).gameObject.SetActive(true);
          artworkDefault.sprite = ability.artworkComplete;
        }
        else if (isNext)
        {
          artworkDefault.sprite = ability.artworkComplete;
                
        }
        
    }

    public void selectAbility() {
        // The detail panel is opened first so that the child 0 check in setInfo fills the texts.
        transform.GetChild(0).gameObject.SetActive(true);       
        setInfo();
    }
    

    public void buyAbility()
    {
        // All four must hold: the detail panel is open, the entry is unlocked as next, it is not
        // maxed, and there are enough stars for the current level's price.
        if (transform.GetChild(0).gameObject.activeSelf && isNext && !isCompleted && DataManager.instance.progress.currentStars >= ability.prices[ability.currentLevel])
        {
            substractTotalStars(ability.prices[ability.currentLevel]);

            
            
            // The effect is parented to this entry and destroyed after one play of its first-layer
            // state.
            GameObject upgradeAnimObj = Instantiate(ability.upgradeEffect, gameObject.transform);
            destroyUpgradeEffect(upgradeAnimObj);
            
            // The sprites are set before the level and completion flags change, so they reflect
            // the state from before this purchase.
            artworkDefault.sprite = getCurrImage();
            currImage.sprite = getCurrImage();
            ability.currentLevel++;
            // Stepping back keeps currentLevel a valid index; with 5 prices, buying at level 4
            // gives 5, which is reset to 4 and marks the ability complete.
            if (ability.currentLevel == ability.prices.Count)
            {
                ability.currentLevel--;
                ability.isCompleted = true;
                isCompleted = ability.isCompleted;
            }
            // This save comes after the level change, so the stored state includes this purchase.
            loadUpgrades.savePurchasedUpgrade(name);
            // Entries whose name ends in "_5", and the topmost entry, do not unlock an upper sibling;
            // they mark themselves next and refresh instead.
            if (!name.EndsWith("_5") && UpNextSibling() != null)
                loadUpgrades.nextUpgrade(GetUpSibiling().name);
            else
            {
                ability.isNext = true;
                setInfo();
            } 
        }

    }

    /// <summary>
    /// Deducts the price from the shared progress and saves at once; buyAbility has already checked
    /// the balance.
    /// </summary>
    private void substractTotalStars(int starsPrice)
    {
        GameProgressData data = DataManager.instance.progress;
        data.currentStars -= starsPrice;
        DataManager.instance.SaveGameProgress();
        
    }

    private void destroyUpgradeEffect(GameObject upgradeAnimObj)
    {
        upgradeAnimLenght = upgradeAnimObj.GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).length;
        upgradeAnimSpeed = upgradeAnimObj.GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).speed;
        // Lifetime of the effect is the state length divided by its speed, read on the spawn frame;
        // for a 2 s clip at speed 0.5 the object is destroyed after 4 s.
        realLenght = upgradeAnimLenght / upgradeAnimSpeed;
        Destroy(upgradeAnimObj, realLenght);
    }

    /// <summary>
    /// Besides returning the upper entry, this marks that entry's ability as next and refreshes
    /// both entries.
    /// </summary>
    private Transform GetUpSibiling()
    {
        
        var sibling = UpNextSibling();
        if (sibling != null)
        {
            AbilityDisplay abilityDisplay = sibling.GetComponent<AbilityDisplay>();
            abilityDisplay.ability.isNext = true;
            abilityDisplay.setInfo();
            setInfo();
        }
        return sibling;
    }

    /// <summary>
    /// Upper means the previous sibling in the parent; this returns null when there is no parent or
    /// the entry is at index 0.
    /// </summary>
    private Transform UpNextSibling()
    {
        int sibling = transform.GetSiblingIndex();
        if (transform.parent == null) return null;
        // The topmost entry (index 0) has no upper sibling.
        if (sibling == 0 || transform.parent.childCount <= sibling - 1) return null;
        return transform.parent.GetChild(sibling - 1);
    }
    /// <summary>
    /// Returns the sibling that follows the given transform, or null when it is last or has no
    /// parent.
    /// </summary>
    private Transform DownNextSibling(Transform transformObj)
    {
        int sibling = transformObj.GetSiblingIndex();

        if (transformObj.parent == null) return null;
        if (transformObj.parent.childCount <= sibling + 1) return null;
        return transformObj.parent.GetChild(sibling + 1);
    }






}
