using System.Collections.Generic;
using System.IO;
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;
using static Host;

public class WorldMapTests
{
    // The map's camera (border control on) and clock; next keeps the save, as the next start does.
    static GameProgressData Map(bool next = false)
    {
        if (next) Engine.Reset("WorldMap");
        else NewScene("WorldMap");
        if (next) new GameObject("Data", typeof(DataManager));
        new GameObject("Cam", typeof(Camera), typeof(BorderControl)).tag = "MainCamera";
        new GameObject("Time", typeof(TimeManager));
        return DataManager.instance.progress;
    }

    static GameProgressData Saved()
    {
        return JsonUtility.FromJson<GameProgressData>(File.ReadAllText(Application.persistentDataPath + "/gameProgress.json"));
    }

    static Text Txt()
    {
        return new GameObject("Text").AddComponent<Text>();
    }

    [Fact]
    public void ProgressLoadsOnNextStart()
    {
        var p = Map();
        Assert.Equal((1, "easy", true), (p.tutorialStep, p.selectedDifficulty, p.isSoundOn));
        p.currentStars = 40;
        p.completedLevels.Add(new LevelInfo { name = "Level1_", easy = 3 });
        p.completedUpgrades.Add(new UpgradeInfo("Archer", 1.5f, 2, false, true));
        p.rewardTimer.oldChestDate = "2020:1:2";
        DataManager.instance.SaveGameProgress();
        Assert.Equal(JsonUtility.ToJson(p), JsonUtility.ToJson(Map(true)));
    }

    // Counters, banners' stars (Bronze, Silver, Gold), volume, Level3 shown, muted icon shown.
    [Theory]
    [InlineData(0, "6/4512BBBS-BB--------0TrueTrue")]
    [InlineData(1, "7/4512BBBSGBB--------0TrueTrue")]
    public void MapShowsBanners(int hard, string shown)
    {
        var p = Map();
        p.currentStars = 12; p.isSoundOn = false;
        p.completedLevels.Add(new LevelInfo { name = "Level1_", easy = 3, medium = 1, hard = hard });
        p.completedLevels.Add(new LevelInfo { name = "Level2_", easy = 2 });
        var map = new GameObject("Map").AddComponent<LoadBanners>();
        map.banners = new List<GameObject>();
        for (int i = 1; i < 4; i++)
        {
            var stars = Child(Child(map.gameObject, "Level" + i), "Stars");
            for (int j = 0; j < 5; j++) Child<Image>(stars, "Star");
            map.banners.Add(stars.transform.parent.gameObject);
            map.banners[i - 1].SetActive(i == 1);
        }
        map.bronzeStar = new Sprite { name = "B" }; map.silverStar = new Sprite { name = "S" }; map.goldStar = new Sprite { name = "G" };
        map.starsCounter = Txt(); map.finishedLvlsCounter = Txt(); map.totalStars = 45;
        map.soundContainer = new GameObject("Sound");
        Child(map.soundContainer, "On"); Child(map.soundContainer, "Off").SetActive(false);
        Engine.Run(1);
        string s = map.finishedLvlsCounter.text + map.starsCounter.text;
        foreach (var star in map.GetComponentsInChildren<Image>()) s += star.sprite?.name ?? "-";
        map.setSoundIcon();
        Assert.Equal(shown, s + AudioListener.volume + map.banners[2].activeSelf + map.soundContainer.transform.GetChild(1).gameObject.activeSelf);
    }

    // Presses a button (-1: none); gives mode, lifes, lit stars, Medium and Hard locks, difficulty.
    static string Press(BannerHandler h, int button)
    {
        var panel = h.levelSelector.transform;
        if (button >= 0) panel.GetChild(3).GetChild(button).GetComponent<Button>().onClick.Invoke();
        string s = h.lvlMode.text + "/" + h.lvlLifes.text + "/";
        foreach (Transform slot in panel.GetChild(1).GetChild(0).GetChild(0)) s += slot.GetChild(0).gameObject.activeSelf ? 1 : 0;
        for (int i = 1; i < 3; i++) s += panel.GetChild(3).GetChild(i).GetChild(1).gameObject.activeSelf ? "L" : "o";
        return s + DataManager.instance.progress.selectedDifficulty;
    }

    // Panel: child 1/0/0 has five star slots (lit: child 0); child 3 the modes (lock: child 1; Easy has none), Play.
    [Fact]
    public void BannerOpensPanelPlayLoadsLevel()
    {
        Engine.buildScenes = new List<string> { "Scenes/WorldMap.unity", "Scenes/Level1.unity" };
        var level = new LevelInfo { name = "Level1_", easy = 2 };
        Map().completedLevels.Add(level);
        var panel = new GameObject("LevelSelector"); panel.SetActive(false);
        Child(panel, "Frame");
        var slots = Child(Child(Child(panel, "Stars"), "Row"), "Slots");
        for (int i = 0; i < 5; i++) Child(Child(slots, "Slot"), "Lit");
        Child(panel, "Info");
        var modes = Child(panel, "Modes");
        foreach (string mode in new[] { "Easy", "Medium", "Hard", "Play" }) Child(Child<Button>(modes, mode).gameObject, "Label");
        for (int i = 1; i < 3; i++) Child(modes.transform.GetChild(i).gameObject, "Lock");
        var h = new GameObject("Level1", typeof(Button)).AddComponent<BannerHandler>();
        h.levelSelector = panel; h.buttonSearch = panel.AddComponent<NumerateAllButtons>();
        h.levelTitle = "Forest"; h.levelLifesEasy = "20"; h.levelLifesMedium = "15";
        h.lvlSelectThumb = panel.AddComponent<Image>(); h.lvlTitle = Txt(); h.lvlDesc = Txt(); h.lvlMode = Txt();
        h.lvlLifes = Txt(); h.lvlWaves = Txt(); h.lvlTowers = Txt();
        h.topGui = h.bottomGui = new GameObject("Gui"); h.substrateBg = new GameObject("Substrate");
        Child(new GameObject("Tutorial"), "Pointer").transform.parent.gameObject.AddComponent<WorldMapTutorial>();
        var loader = new GameObject("Loader").AddComponent<LevelLoader>();
        loader.loadingScreen = loader.openAnimation = new GameObject("Doors", typeof(Animator));
        Engine.Run(1);
        var banner = h.GetComponent<Button>().onClick;
        banner.Invoke();
        Assert.False(panel.activeSelf);
        h.substrateBg.SetActive(false); banner.Invoke();
        Assert.Equal("Campaign/20 life total/11000oLeasy", Press(h, 2));
        Assert.Equal(("Forest", " elite waves", "Lvl  max", 2), (h.lvlTitle.text, h.lvlWaves.text, h.lvlTowers.text, Saved().tutorialStep));
        Assert.Equal("Adventure/15 life total/11000oLmedium", Press(h, 1));
        panel.SetActive(false); level.medium = 1; banner.Invoke();
        Assert.Equal("Campaign/20 life total/11010ooeasy", Press(h, -1));
        Press(h, 3); Seconds(2.5f);
        Assert.Equal("Level1", SceneManager.GetActiveScene().name);
    }

    // Four weeks of seven days; day n: child 2 shows n stars, child 3 its button "tn", child 4 its marker.
    static DailyManager Calendar()
    {
        var cal = new GameObject("Calendar");
        for (int n = 0; n < 28; n++)
        {
            var day = Child(n % 7 == 0 ? Child(cal, "Week") : cal.transform.GetChild(n / 7).gameObject, "Day");
            Child(day, "Bg"); Child(day, "Title");
            Child<Text>(day, "Stars").text = "" + (n + 1);
            Child<Button>(day, "t" + (n + 1)).gameObject.SetActive(false);
            Child(day, "Got").SetActive(false);
        }
        var d = cal.AddComponent<DailyManager>(); d.starCounter = Txt();
        Engine.Run(1);
        return d;
    }

    static string Days(DailyManager d)
    {
        string s = "";
        foreach (var b in d.GetComponentsInChildren<Button>()) s += b.interactable ? "o" : "x";
        return s;
    }

    [Fact]
    public void CalendarOpensADayADay()
    {
        var p = Map();
        Assert.Equal("", Days(Calendar()));
        p.rewardTimer.oldDailyDate = "2020:1:1";
        var d = Calendar();
        var day = d.transform.GetChild(0).GetChild(0);
        Assert.Equal("o", Days(d));
        d.getDailyReward(day.GetChild(3));
        Assert.Equal(("1", true, 1, 0), (d.starCounter.text, day.GetChild(4).gameObject.activeSelf, Saved().currentStars, Saved().rewardTimer.daysCollected[0]));
    }

    [Theory]
    [InlineData(9, "xoooooooxo")]
    [InlineData(28, "")]
    public void CalendarFillsWeeksAndResets(int unlocked, string days)
    {
        var t = Map().rewardTimer;
        t.oldDailyDate = "2020:1:1";
        for (int i = 0; i < unlocked; i++) t.daysUnlocked.Add(i);
        for (int i = 0; i < unlocked; i += unlocked < 28 ? 8 : 1) t.daysCollected.Add(i);
        Assert.Equal(days, Days(Calendar()));
        Assert.Equal(days.Length, Saved().rewardTimer.daysUnlocked.Count);
    }

    static RewardChest Chest()
    {
        var c = new GameObject("Chest", typeof(Animator), typeof(Button)).AddComponent<RewardChest>();
        c.chestButton = c.GetComponent<Button>(); c.starsReward = Txt(); c.starCounter = Txt(); c.rewards = new List<int> { 7 };
        c.bgClickBlocker = new GameObject("Blocker"); c.bgClickBlocker.SetActive(false);
        c.borderControl = Camera.main.GetComponent<BorderControl>();
        c.chestManager = new GameObject("Chests").AddComponent<ChestManager>(); c.chestManager.rewardChest = c;
        Engine.Run(1);
        return c;
    }

    [Fact]
    public void ChestGivesStarsOnceADay()
    {
        Map();
        var c = Chest();
        Assert.Equal((true, false), (c.bgClickBlocker.activeSelf, c.borderControl.enabled));
        c.chestButton.onClick.Invoke();
        Seconds(1.4f);
        Assert.Equal((7, "", true), (Saved().currentStars, c.starCounter.text, c.gameObject.activeSelf));
        Seconds(0.2f);
        Assert.Equal(("7", false, true, false), (c.starCounter.text, c.bgClickBlocker.activeSelf, c.borderControl.enabled, c.gameObject.activeSelf));
        Map(true);
        Assert.False(Chest().gameObject.activeSelf);
    }

    // Label, counter, stars; clicked if the button takes it.
    [Theory]
    [InlineData(2, true, ShowResult.Finished, "Get 20/120/120")]
    [InlineData(2, true, ShowResult.Skipped, "Get 20/100/0")]
    [InlineData(2, false, ShowResult.Finished, "Try later/100/0")]
    [InlineData(1, true, ShowResult.Finished, "Try later/100/0")]
    public void AdGivesItsReward(int step, bool ready, ShowResult result, string shown)
    {
        Map().tutorialStep = step;
        Advertisement.ready = ready; Advertisement.result = result;
        var go = new GameObject("Ad", typeof(Button), typeof(AudioSource)); go.SetActive(false);
        Child<Text>(go, "Label");
        var a = go.AddComponent<AdsManager>();
        a.reward = 20; a.starCounter = Txt(); a.starCounter.text = "100"; a.currentStarsText = Txt();
        a.rewardText = Child<Text>(Child(new GameObject("Panel", typeof(Animator)), "Star"), "Plus");
        go.SetActive(true);
        Seconds(2);
        string label = a.GetComponentInChildren<Text>().text;
        if (a.GetComponent<Button>().interactable) a.ShowRewardAd();
        Assert.Equal(shown, label + "/" + a.starCounter.text + "/" + DataManager.instance.progress.currentStars);
    }

    // Exit buttons of windows A, B (the open ones given), quit button Q.
    [Theory]
    [InlineData(2, "A", "A")]
    [InlineData(2, "", "Q")]
    [InlineData(1, "A", "")]
    public void EscapeClosesWindowsOrQuits(int step, string open, string pressed)
    {
        Map().tutorialStep = step;
        string log = "";
        var back = new GameObject("Back").AddComponent<BackBtnHandler>();
        back.simulateExitClick = new List<Button>();
        foreach (char name in "ABQ")
        {
            var b = new GameObject(name + "").AddComponent<Button>();
            b.onClick.AddListener(() => log += name);
            b.gameObject.SetActive(name == 'Q' || open.Contains(name));
            if (name == 'Q') back.quitGame = b;
            else back.simulateExitClick.Add(b);
        }
        Engine.PressKey(KeyCode.Escape); Engine.Run(1);
        Assert.Equal(pressed, log);
    }

    static float Fingers(params float[] x)
    {
        Engine.Touch(System.Array.ConvertAll(x, f => new Vector2(f, 500)));
        Engine.Run(1);
        return Camera.main.transform.position.x;
    }

    static MoveTo Walker(AnimatedObject.AnimatedObj kind, float timer)
    {
        var flock = new GameObject("Flock");
        var w = Child<MoveTo>(flock, "Walker");
        w.gameObject.AddComponent<Animator>();
        w.gameObject.AddComponent<AnimatedObject>().myAnimatedObj = kind;
        w.points = new[] { Child(flock, "A").transform, Child(flock, "B").transform };
        w.points[1].position = Vector3.right; w.moveSpeed = 1; w.timer = timer;
        return w;
    }

    [Fact]
    public void CameraPansAndZoomsInBordersAndDecorWalks()
    {
        Map();
        var cam = Camera.main; cam.gameObject.AddComponent<TouchCamera>();
        cam.GetComponent<BorderControl>().minPosition = new Vector2(-1.5f, 0);
        var w = Walker(AnimatedObject.AnimatedObj.Walker, 2.5f);
        var flock = Walker(AnimatedObject.AnimatedObj.Bird, 0.5f).transform.parent;
        Fingers(500);
        Assert.Equal((-1f, -1.5f), (Fingers(600), Fingers(700)));
        Fingers(400, 600); Fingers(300, 700);
        Assert.Equal(2.5f, cam.orthographicSize);
        Engine.Touch();
        Seconds(1.4f);
        Assert.Equal((5, -1f, true), (Mathf.RoundToInt(w.transform.position.x * 10), w.transform.localScale.x, flock == null));
        Seconds(1.5f);
        Assert.Equal((false, "default"), (w.enabled, string.Concat(w.GetComponent<Animator>().played)));
    }

    [Theory]
    [InlineData(true, false, 0.95f)]
    [InlineData(true, true, 1f)]
    [InlineData(false, false, 1f)]
    public void PressShrinksButton(bool interactable, bool removeOnClick, float again)
    {
        Map();
        var b = new GameObject("Button").AddComponent<Button>();
        b.interactable = interactable;
        var i = b.gameObject.AddComponent<ButtonsInteraction>(); i.removeOnClick = removeOnClick;
        i.OnPointerDown(null);
        float pressed = b.transform.localScale.x;
        i.OnPointerUp(null);
        Engine.Run(1);
        b.GetComponent<ButtonsInteraction>()?.OnPointerDown(null);
        Assert.Equal((interactable ? 0.95f : 1f, again), (pressed, b.transform.localScale.x));
    }
}
