/*
 * Checks buying upgrades on the world map's upgrade panel. Shop seeds stars and saved upgrades and
 * wires the panel while it is inactive. LoadUpgrades holds two Ability assets, and each list entry
 * gets an AbilityDisplay sharing the confirm button and the name and description texts. Tests
 * click an entry to select it and press confirm to buy, then check the texts, the sound played and
 * the saved JSON.
 */
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class UpgradeTests
{
    /// <summary>
    /// Set by Shop and read by the tests; a new class instance per test keeps entries fresh.
    /// </summary>
    UpgradesHandler handler;
    Button confirm;
    Text title, desc;
    List<AbilityDisplay> entries = new List<AbilityDisplay>();

    // The upgrade panel as the scene holds it: entries arrow_2 (top) and arrow_1, prices 1,3,5,7,9.
    void Shop(int stars, params UpgradeInfo[] saved)
    {
        GameProgressData progress = Host.NewScene("WorldMap").progress;
        progress.currentStars = stars;
        progress.completedUpgrades.AddRange(saved);
        GameObject effect = Engine.Prefab("Effect");
        effect.AddComponent<Animator>();
        GameObject panel = new GameObject("Upgrades");
        // Inactive until wiring ends, so the components' Awake finds every field set. Activation
        // at the end runs it, and the frame after runs Start.
        panel.SetActive(false);
        LoadUpgrades load = panel.AddComponent<LoadUpgrades>();
        load.upgrades = new List<Ability>();
        handler = panel.AddComponent<UpgradesHandler>();
        handler.allButtons = panel.AddComponent<NumerateAllButtons>();
        handler.audioSource = panel.AddComponent<AudioSource>();
        handler.starsCounter = Host.Child<Text>(panel, "Stars");
        handler.woldMapStarsCounter = Host.Child<Text>(panel, "MapStars");
        confirm = handler.confirmUpgrade = Host.Child<Button>(panel, "Confirm");
        // Confirm runs playUpgrade, which acts on whichever entry is selected.
        confirm.onClick.AddListener(handler.playUpgrade);
        title = Host.Child<Text>(panel, "Name");
        desc = Host.Child<Text>(panel, "Desc");
        GameObject list = Host.Child(panel, "List");
        // arrow_2 is added first, so entries[0] is arrow_2 and entries[1] is arrow_1.
        foreach (string name in new[] { "arrow_2", "arrow_1" })
        {
            Ability a = ScriptableObject.CreateInstance<Ability>();
            a.name = name;
            // The %s is filled with the level's modifier as a percent, so 0.1 shows as +10%.
            a.desc = "+%s%";
            a.upgradeEffect = effect;
            // Prices and modifiers are per level: level 1 costs 1 and gives 0.1, and level 2 costs
            // 3 and gives 0.15.
            a.prices = new List<int> { 1, 3, 5, 7, 9 };
            a.modifier = new List<float> { 0.1f, 0.15f, 0.3f, 0.4f, 0.5f };
            load.upgrades.Add(a);
            GameObject entry = Host.Child(list, name);
            entry.AddComponent<Button>();
            // Child order matters: Selected is child 0 and Completed is child 1, which
            // AssertCompleted reads.
            Host.Child(entry, "Selected").SetActive(false);
            Host.Child(entry, "Completed").SetActive(false);
            GameObject box = Host.Child(entry, "PriceBox");
            AbilityDisplay d = entry.AddComponent<AbilityDisplay>();
            d.ability = a;
            d.upgradeButton = confirm;
            d.nameText = title;
            d.descriptionText = desc;
            d.currImage = Host.Child<Image>(panel, "Art");
            d.artworkDefault = Host.Child<Image>(entry, "Icon");
            d.currentLevel = Host.Child<Text>(entry, "Level");
            // The price text sits under PriceBox, so hiding the box hides the price. Passing false
            // keeps its local layout.
            d.priceText = new GameObject("Price", typeof(RectTransform)).AddComponent<Text>();
            d.priceText.transform.SetParent(box.transform, false);
            Host.Child(box, "Star");
            entries.Add(d);
        }
        panel.SetActive(true);
        Engine.Run(1);
    }

    static void Click(AbilityDisplay entry)
    {
        entry.GetComponent<Button>().onClick.Invoke();
    }

    static GameProgressData Saved()
    {
        // Reads the save from disk, so asserts see what was written rather than the in-memory
        // progress.
        return JsonUtility.FromJson<GameProgressData>(File.ReadAllText(Path.Combine(Application.persistentDataPath, "gameProgress.json")));
    }

    static void AssertCompleted(AbilityDisplay e)
    {
        // A finished entry shows 5/5, an empty price, a hidden PriceBox and its Completed child.
        Assert.Equal(("5/5", "", false, true), (e.currentLevel.text, e.priceText.text, e.priceText.transform.parent.gameObject.activeSelf, e.transform.GetChild(1).gameObject.activeSelf));
    }

    [Fact]
    public void BuyingTheNextUpgradeSpendsStarsRaisesItAndMakesTheOneAboveNext()
    {
        Shop(10);
        AbilityDisplay arrow1 = entries[1];
        // Only the lower entry, arrow_1, starts as next.
        Assert.True(arrow1.ability.isNext && !entries[0].ability.isNext);
        Assert.Equal("10", handler.starsCounter.text);
        Click(arrow1);
        // Selecting shows level 0 with price 1 and the first modifier as +10%.
        Assert.Equal(("arrow_1", "+10%", "1", "0/5"), (title.text, desc.text, arrow1.priceText.text, arrow1.currentLevel.text));

        confirm.onClick.Invoke();
        // Paying 1 of 10 stars leaves 9. Level 1 now shows the next price, 3, and the next
        // modifier, +15%.
        Assert.Equal(("+15%", "3", "1/5"), (desc.text, arrow1.priceText.text, arrow1.currentLevel.text));
        Assert.Equal(("9", "9"), (handler.starsCounter.text, handler.woldMapStarsCounter.text));
        Assert.Single(handler.audioSource.played);
        GameProgressData saved = Saved();
        Assert.Equal(9, saved.currentStars);
        UpgradeInfo bought = saved.completedUpgrades.Find(u => u.name == "arrow_1");
        // The save records level 1 with the modifier 0.1 just bought, and arrow_2 becomes next on
        // screen and in the save.
        Assert.Equal((1, 0.1f), (bought.currentLevel, bought.modifier));
        Assert.True(entries[0].isNext && saved.completedUpgrades.Exists(u => u.name == "arrow_2" && u.isNext));
    }

    [Fact]
    public void NothingIsBoughtWhenNotNextNotSelectedOrShortOfStars()
    {
        Shop(2);
        // arrow_2 is not next, so confirm buys nothing.
        Click(entries[0]);
        confirm.onClick.Invoke();
        Assert.Equal(("2", "0/5"), (handler.starsCounter.text, entries[1].currentLevel.text));
        Click(entries[1]);
        // The first confirm pays 1 of 2 stars. The second would cost 3 and is refused, so only one
        // sound plays.
        confirm.onClick.Invoke();
        confirm.onClick.Invoke();
        Assert.Equal(("1", "1/5"), (handler.starsCounter.text, entries[1].currentLevel.text));
        Assert.Single(handler.audioSource.played);
    }

    [Fact]
    public void BuyingTheLastLevelOfTheTopEntryCompletesIt()
    {
        // arrow_2 is saved at level 4, so the next purchase is the fifth level at price 9, leaving
        // 1 of 10 stars.
        Shop(10, new UpgradeInfo("arrow_2", 0.4f, 4, false, true));
        Click(entries[0]);
        confirm.onClick.Invoke();
        AssertCompleted(entries[0]);
        UpgradeInfo saved = Saved().completedUpgrades[0];
        // The save keeps currentLevel 4 while taking the fifth modifier, 0.5, and marking the
        // upgrade completed.
        Assert.Equal((1, 4, 0.5f, true), (Saved().currentStars, saved.currentLevel, saved.modifier, saved.isCompleted));
    }

    [Fact]
    public void AnUpgradeCompletedEarlierShowsCompletedOnEntry()
    {
        // arrow_1, saved as completed, must show as completed even with no stars to spend.
        Shop(0, new UpgradeInfo("arrow_1", 0.5f, 4, true, true));
        AssertCompleted(entries[1]);
    }
}
