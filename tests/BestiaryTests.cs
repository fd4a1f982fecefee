/*
 * Builds a bestiary screen by hand under an inactive root, wakes it for one frame, then drives its
 * Pagination, MonsterDesc entries and Informations panel through button events and checks what
 * they show. Build lays out three pages of entries with matching bullets and seven stat rows, each
 * a Value text beside a hidden Desc text, and every entry writes into those same shared panel
 * texts. The Assert helpers read page, bullet, lock and value-or-description state back from these
 * objects, so each test calls Build before anything else.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class BestiaryTests
{
    Pagination pages;
    Informations info;
    Sprite locked = new Sprite();
    Image picture;
    Text title, text;
    Text[] stats = new Text[7];
    GameObject[] descs = new GameObject[7];
    /// <summary>
    /// Every MonsterDesc by its name, filled by Entry, so tests can reach its Button and Image.
    /// </summary>
    Dictionary<string, MonsterDesc> entries = new Dictionary<string, MonsterDesc>();

    // Pagination, its child 0 the MonsterUnlock holding the pages (page 1 showing), bullets, towers, panel.
    void Build(params string[] completed)
    {
        // Levels go into the progress before the bestiary exists, so its scripts see them when
        // they wake.
        DataManager data = Host.NewScene("WorldMap");
        foreach (string level in completed)
        {
            data.progress.completedLevels.Add(new LevelInfo { name = level });
        }
        GameObject root = new GameObject("Bestiary");
        // Kept inactive while it is wired, so its scripts wake only once every field below is set;
        // the root is switched on at the end.
        root.SetActive(false);
        pages = root.AddComponent<Pagination>();
        pages.pagesParent = Host.Child(root, "Monsters");
        pages.pagesParent.AddComponent<MonsterUnlock>().monsterLocked = locked;
        pages.bullets = Host.Child(root, "Bullets");
        pages.leftButton = Host.Child<Button>(root, "Left");
        pages.rightButton = Host.Child<Button>(root, "Right");
        pages.maxPage = 3;
        GameObject panel = Host.Child(root, "Panel");
        info = panel.AddComponent<Informations>();
        picture = Host.Child<Image>(panel, "Picture");
        title = Host.Child<Text>(panel, "Name");
        text = Host.Child<Text>(panel, "Text");
        for (int i = 0; i < 7; i++)
        {
            GameObject stat = Host.Child(panel, "Stat" + i);
            // Only the first stat row carries the attack and slow icon objects; the tower tests
            // relabel that row.
            if (i == 0)
            {
                Host.Child(stat, "AttackIcon");
                Host.Child(stat, "SlowIcon");
            }
            stats[i] = Host.Child<Text>(stat, "Value");
            descs[i] = Host.Child<Text>(stat, "Desc").gameObject;
            descs[i].SetActive(false);
        }
        // v holds the seven value objects and d the seven descriptions; index i pairs both with
        // one stat of Informations, from 0 for HP to 6 for additional info.
        GameObject[] v = System.Array.ConvertAll(stats, t => t.gameObject), d = descs;
        info.monsterHP = v[0];
        info.monsterHPDesc = d[0];
        info.monsterDamage = v[1];
        info.monsterDamageDesc = d[1];
        info.monsterCoin = v[2];
        info.monsterCoinDesc = d[2];
        info.monsterSpeed = v[3];
        info.monsterSpeeDesc = d[3];
        info.physicalDefense = v[4];
        info.physicalDefenseDesc = d[4];
        info.magicalDefense = v[5];
        info.magicalDefenseDesc = d[5];
        info.additionalInfo = v[6];
        info.additionalInfoDesc = d[6];
        // Three pages: page 1 holds one monster, page 2 two and page 3 one.
        string[][] book = { new[] { "Green Goblin" }, new[] { "Green Sword", "Green Orc" }, new[] { "Green Bat" } };
        for (int p = 0; p < 3; p++)
        {
            GameObject page = Host.Child(pages.pagesParent, "Page" + p);
            // Only Page0 and Bullet0's On child start active, the state AssertPage(1) expects.
            page.SetActive(p == 0);
            Host.Child(Host.Child(pages.bullets, "Bullet" + p), "On").SetActive(p == 0);
            foreach (string name in book[p])
            {
                Entry(page, name);
            }
        }
        GameObject towers = Host.Child(root, "Towers");
        Entry(towers, "Slow Tower");
        Entry(towers, "Archer Tower");
        root.SetActive(true);
        // One frame runs so the scripts' start-up work is done before a test acts.
        Engine.Run(1);
    }

    void Entry(GameObject parent, string name)
    {
        // Its stat strings are its name plus the stat index, so Green Goblin's HP reads Green
        // Goblin0.
        MonsterDesc d = entries[name] = Host.Child<MonsterDesc>(parent, name);
        d.gameObject.AddComponent<Image>();
        d.gameObject.AddComponent<Button>();
        d.canvasMonsterImg = picture;
        d.bigMonsterImg = new Sprite();
        d.canvasMonsterName = title;
        d.bigMonsterDesc = text;
        d.monsterDesc = name + " text";
        d.canvasMonsterHP = stats[0];
        d.monsterHP = name + 0;
        d.canvasMonsterDamage = stats[1];
        d.monsterDamage = name + 1;
        d.canvasMonsterCoin = stats[2];
        d.monsterCoin = name + 2;
        d.canvasMonsterSpeed = stats[3];
        d.monsterSpeed = name + 3;
        d.canvasPhysicalDefense = stats[4];
        d.physicalDefense = name + 4;
        d.canvasMagicalDefense = stats[5];
        d.magicalDefense = name + 5;
        d.canvasAdditionalInfo = stats[6];
        d.additionalInfo = name + 6;
    }

    void AssertOpen(bool open, params string[] names)
    {
        foreach (string name in names)
        {
            // An open entry has an interactable Button and a sprite other than the locked one; a
            // locked entry has neither.
            Assert.Equal(open, entries[name].GetComponent<Button>().interactable);
            Assert.Equal(open, entries[name].GetComponent<Image>().sprite != locked);
        }
    }

    void AssertPage(int n)
    {
        // n counts from 1 and children from 0: for n = 2 only Page1 and Bullet1's On child may be
        // active.
        Assert.Equal(n, pages.currPage);
        for (int i = 0; i < 3; i++)
        {
            Assert.Equal(i == n - 1, pages.pagesParent.transform.GetChild(i).gameObject.activeSelf);
            Assert.Equal(i == n - 1, pages.bullets.transform.GetChild(i).GetChild(0).gameObject.activeSelf);
        }
    }

    void AssertShown(bool desc)
    {
        for (int i = 0; i < 7; i++)
        {
            // desc true means all seven Desc objects shown and all seven values hidden; false is
            // the reverse.
            Assert.Equal(!desc, stats[i].gameObject.activeSelf);
            Assert.Equal(desc, descs[i].activeSelf);
        }
    }

    [Fact]
    public void LevelFourDoneOpensItsMonstersAndLocksTheRest()
    {
        Build("Level15_", "Level4_"); // Level15 has no row in the table
        AssertOpen(true, "Green Goblin", "Green Sword", "Green Orc");
        AssertOpen(false, "Green Bat");
    }

    [Fact]
    public void RightAndLeftTurnOnePageWithItsBulletAndDescription()
    {
        Build("Level4_");
        pages.rightButton.onClick.Invoke();
        AssertPage(2);
        // Turning a page shows its first entry in the panel: page 2 starts with Green Sword.
        Assert.Equal("Green Sword", title.text);
        pages.leftButton.onClick.Invoke();
        AssertPage(1);
        Assert.Equal("Green Goblin", title.text);
    }

    [Fact]
    public void PagesStopAtBothEndsKeepLockedDescriptionsOutAndResetToFirst()
    {
        Build();
        for (int i = 0; i < 3; i++)
        {
            // Three presses from page 1 would reach a fourth page, so the last press must be
            // ignored.
            pages.rightButton.onClick.Invoke();
        }
        AssertPage(3);
        // With no level done, Green Bat, page 3's only entry, stays locked, so nothing of it
        // reaches the title.
        Assert.Equal("", title.text);
        pages.resetPage();
        AssertPage(1);
        Assert.Equal("Green Goblin", title.text);
        pages.leftButton.onClick.Invoke();
        AssertPage(1);
    }

    [Fact]
    public void ClickFillsThePanelShowingValues()
    {
        Build();
        // Descriptions are switched on first, so the check below shows that clicking an entry goes
        // back to values.
        info.ToogleDesc();
        MonsterDesc d = entries["Green Goblin"];
        d.GetComponent<Button>().onClick.Invoke();
        Assert.Same(d.bigMonsterImg, picture.sprite);
        Assert.Equal("Green Goblin", title.text);
        Assert.Equal("Green Goblin text", text.text);
        for (int i = 0; i < 7; i++)
        {
            Assert.Equal("Green Goblin" + i, stats[i].text);
        }
        AssertShown(false);
    }

    [Theory]
    [InlineData("Slow Tower", "SLOW TIME")]
    [InlineData("Archer Tower", "ATTACK")]
    public void TowerEntryRelabelsTheFirstStat(string tower, string label)
    {
        Build();
        entries[tower].GetComponent<Button>().onClick.Invoke();
        // A tower entry rewrites the first stat's description label.
        Assert.Equal(label, descs[0].GetComponent<Text>().text);
    }

    [Fact]
    public void EachInfoPressSwapsEveryStat()
    {
        Build();
        info.ToogleDesc();
        AssertShown(true);
        info.ToogleDesc();
        AssertShown(false);
    }
}
