/*
 * Checks the world map: saving and loading progress, level banners and their selection panel, the
 * daily calendar, the reward chest, ad rewards, the back key, camera touch control, walking decor
 * and button press feedback. Map opens the map with a bordered main camera and a TimeManager, or
 * goes through Engine.Reset when nextStart is set. Each helper wires components on plain
 * GameObjects before running frames. The tests then read texts, active states and the saved
 * gameProgress.json.
 */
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
    // The map's camera (border control on) and clock. nextStart keeps the save folder and makes a
    // new DataManager, as the game's next start does.
    static GameProgressData Map(bool nextStart = false)
    {
        if (nextStart)
        {
            Engine.Reset("WorldMap");
            // DataManager.instance below then refers to this new object, which the load test
            // compares against what was saved.
            new GameObject("Data", typeof(DataManager));
        }
        else
        {
            NewScene("WorldMap");
        }
        // Tagged MainCamera so Camera.main finds it, as Chest does for its BorderControl.
        new GameObject("Cam", typeof(Camera), typeof(BorderControl)).tag = "MainCamera";
        new GameObject("Time", typeof(TimeManager));
        return DataManager.instance.progress;
    }

    static GameProgressData Saved()
    {
        // Reads the file on disk, so asserts see what was written rather than the in-memory
        // progress.
        return JsonUtility.FromJson<GameProgressData>(File.ReadAllText(Application.persistentDataPath + "/gameProgress.json"));
    }

    static Text NewText()
    {
        return new GameObject("Text").AddComponent<Text>();
    }

    [Fact]
    public void ProgressLoadsOnNextStart()
    {
        GameProgressData progress = Map();
        // A fresh save is expected to start at tutorial step 1, easy difficulty and sound on.
        Assert.Equal(1, progress.tutorialStep);
        Assert.Equal("easy", progress.selectedDifficulty);
        Assert.True(progress.isSoundOn);
        progress.currentStars = 40;
        progress.completedLevels.Add(new LevelInfo { name = "Level1_", easy = 3 });
        progress.completedUpgrades.Add(new UpgradeInfo("Archer", 1.5f, 2, false, true));
        progress.rewardTimer.oldChestDate = "2020:1:2";
        DataManager.instance.SaveGameProgress();
        string saved = JsonUtility.ToJson(progress);

        GameProgressData loaded = Map(true);
        // Comparing JSON checks every serialized field at once, including the nested level,
        // upgrade and timer entries.
        Assert.Equal(saved, JsonUtility.ToJson(loaded));
    }

    // The star sprites of a banner's five slots (its child 0 holds them).
    static Sprite[] StarSprites(GameObject banner)
    {
        // The Stars child has no Image of its own, so this finds only the five slot images.
        Image[] stars = banner.transform.GetChild(0).GetComponentsInChildren<Image>();
        return System.Array.ConvertAll(stars, star => star.sprite);
    }

    [Theory]
    [InlineData(0, "6/45")]
    [InlineData(1, "7/45")]
    public void MapShowsBanners(int hard, string finished)
    {
        GameProgressData progress = Map();
        progress.currentStars = 12;
        progress.isSoundOn = false;
        // Level1 scores 3 easy stars, 1 medium and the given hard count; Level2 scores 2 easy.
        progress.completedLevels.Add(new LevelInfo { name = "Level1_", easy = 3, medium = 1, hard = hard });
        progress.completedLevels.Add(new LevelInfo { name = "Level2_", easy = 2 });
        LoadBanners map = new GameObject("Map").AddComponent<LoadBanners>();
        map.banners = new List<GameObject>();
        for (int i = 1; i < 4; i++)
        {
            // Three banners, each with five empty star slots under child 0.
            GameObject banner = Child(map.gameObject, "Level" + i);
            GameObject stars = Child(banner, "Stars");
            for (int j = 0; j < 5; j++)
            {
                Child<Image>(stars, "Star");
            }
            // Only the first banner starts visible.
            banner.SetActive(i == 1);
            map.banners.Add(banner);
        }
        // Separate Sprite instances let the asserts tell the three colours apart by reference.
        map.bronzeStar = new Sprite();
        map.silverStar = new Sprite();
        map.goldStar = new Sprite();
        map.starsCounter = NewText();
        map.finishedLvlsCounter = NewText();
        map.totalStars = 45;
        map.soundContainer = new GameObject("Sound");
        // On is child 0 and Off is child 1, which the sound assert reads.
        Child(map.soundContainer, "On");
        Child(map.soundContainer, "Off").SetActive(false);
        // One frame lets LoadBanners run Start before setSoundIcon is called by hand.
        Engine.Run(1);
        map.setSoundIcon();

        // 3 + 1 + 0 + 2 = 6 stars out of 45 with hard 0, and 7 with hard 1.
        Assert.Equal(finished, map.finishedLvlsCounter.text);
        Assert.Equal("12", map.starsCounter.text);
        Sprite bronze = map.bronzeStar;
        Sprite silver = map.silverStar;
        Sprite gold = hard > 0 ? map.goldStar : null;
        // Slots fill in order: three bronze for easy, silver for medium and gold for hard. An
        // unearned slot keeps no sprite.
        Assert.Equal(new[] { bronze, bronze, bronze, silver, gold }, StarSprites(map.banners[0]));
        Assert.Equal(new[] { bronze, bronze, null, null, null }, StarSprites(map.banners[1]));
        Assert.Equal(new Sprite[5], StarSprites(map.banners[2]));
        // Each completed level shows the next banner.
        Assert.True(map.banners[1].activeSelf);
        Assert.True(map.banners[2].activeSelf);
        // Sound off: muted, and the muted icon (child 1) shown.
        Assert.Equal(0f, AudioListener.volume);
        Assert.True(map.soundContainer.transform.GetChild(1).gameObject.activeSelf);
    }

    // Banner "Level1" and its panel: child 1/0/0 holds five star slots (lit: child 0 shown), child 3
    // the buttons Easy, Medium, Hard (lock: child 1; Easy has none) and Play.
    static BannerHandler Banner()
    {
        GameObject panel = new GameObject("LevelSelector");
        panel.SetActive(false);
        Child(panel, "Frame");
        GameObject slots = Child(Child(Child(panel, "Stars"), "Row"), "Slots");
        for (int i = 0; i < 5; i++)
        {
            Child(Child(slots, "Slot"), "Lit");
        }
        Child(panel, "Info");
        GameObject modes = Child(panel, "Modes");
        foreach (string mode in new[] { "Easy", "Medium", "Hard", "Play" })
        {
            GameObject button = Child<Button>(modes, mode).gameObject;
            Child(button, "Label");
            // Easy gets no Lock child, so only Medium and Hard can be checked with Locked.
            if (mode == "Medium" || mode == "Hard")
            {
                Child(button, "Lock");
            }
        }
        // Pressing the banner's own Button opens the panel.
        BannerHandler banner = new GameObject("Level1", typeof(Button)).AddComponent<BannerHandler>();
        banner.levelSelector = panel;
        banner.buttonSearch = panel.AddComponent<NumerateAllButtons>();
        banner.levelTitle = "Forest";
        banner.levelLifesEasy = "20";
        banner.levelLifesMedium = "15";
        banner.lvlSelectThumb = panel.AddComponent<Image>();
        banner.lvlTitle = NewText();
        banner.lvlDesc = NewText();
        banner.lvlMode = NewText();
        banner.lvlLifes = NewText();
        banner.lvlWaves = NewText();
        banner.lvlTowers = NewText();
        banner.topGui = new GameObject("Gui");
        // Top and bottom GUI share one object.
        banner.bottomGui = banner.topGui;
        banner.substrateBg = new GameObject("Substrate");
        GameObject tutorial = new GameObject("Tutorial");
        Child(tutorial, "Pointer");
        tutorial.AddComponent<WorldMapTutorial>();
        // Play loads through this loader; its door and loading screen are the same object.
        LevelLoader loader = new GameObject("Loader").AddComponent<LevelLoader>();
        loader.openAnimation = new GameObject("Doors", typeof(Animator));
        loader.loadingScreen = loader.openAnimation;
        return banner;
    }

    // Presses the panel's button: 0 Easy, 1 Medium, 2 Hard, 3 Play.
    static void PressMode(BannerHandler banner, int button)
    {
        banner.levelSelector.transform.GetChild(3).GetChild(button).GetComponent<Button>().onClick.Invoke();
    }

    static bool Locked(BannerHandler banner, int button)
    {
        return banner.levelSelector.transform.GetChild(3).GetChild(button).GetChild(1).gameObject.activeSelf;
    }

    static bool[] LitSlots(BannerHandler banner)
    {
        List<bool> lit = new List<bool>();
        foreach (Transform slot in banner.levelSelector.transform.GetChild(1).GetChild(0).GetChild(0))
        {
            lit.Add(slot.GetChild(0).gameObject.activeSelf);
        }
        return lit.ToArray();
    }

    [Fact]
    public void BannerOpensPanelPlayLoadsLevel()
    {
        // Level1 must be in the build list for Play to load it.
        Engine.buildScenes = new List<string> { "Scenes/WorldMap.unity", "Scenes/Level1.unity" };
        LevelInfo level = new LevelInfo { name = "Level1_", easy = 2 };
        GameProgressData progress = Map();
        progress.completedLevels.Add(level);
        BannerHandler banner = Banner();
        GameObject panel = banner.levelSelector;
        Button bannerButton = banner.GetComponent<Button>();
        // One frame runs Start on the banner, tutorial and loader.
        Engine.Run(1);

        // Another window open (substrate shown): the banner does nothing.
        bannerButton.onClick.Invoke();
        Assert.False(panel.activeSelf);

        // With the substrate hidden, the banner click opens the panel on Easy.
        banner.substrateBg.SetActive(false);
        bannerButton.onClick.Invoke();
        // Hard is locked, so pressing it keeps Easy.
        PressMode(banner, 2);
        Assert.Equal("Campaign", banner.lvlMode.text);
        Assert.Equal("20 life total", banner.lvlLifes.text);
        // Two easy stars light slots 0 and 1, while the medium and hard slots stay dark.
        Assert.Equal(new[] { true, true, false, false, false }, LitSlots(banner));
        Assert.False(Locked(banner, 1));
        Assert.True(Locked(banner, 2));
        Assert.Equal("easy", progress.selectedDifficulty);
        Assert.Equal("Forest", banner.lvlTitle.text);
        Assert.Equal(" elite waves", banner.lvlWaves.text);
        // Only the fixed words remain, as no waves count or tower level is set on the banner.
        Assert.Equal("Lvl  max", banner.lvlTowers.text);
        // The tutorial's first step is played and saved.
        Assert.Equal(2, Saved().tutorialStep);

        // With easy stars earned, Medium is open; choosing it switches the mode text, lives and
        // saved difficulty.
        PressMode(banner, 1);
        Assert.Equal("Adventure", banner.lvlMode.text);
        Assert.Equal("15 life total", banner.lvlLifes.text);
        Assert.Equal(new[] { true, true, false, false, false }, LitSlots(banner));
        Assert.False(Locked(banner, 1));
        Assert.True(Locked(banner, 2));
        Assert.Equal("medium", progress.selectedDifficulty);

        // Medium won since: reopened on Easy, with the Medium star lit and Hard open.
        panel.SetActive(false);
        // This changes the LevelInfo already in progress, so reopening the panel reads it.
        level.medium = 1;
        bannerButton.onClick.Invoke();
        Assert.Equal("Campaign", banner.lvlMode.text);
        Assert.Equal("20 life total", banner.lvlLifes.text);
        // Slot 3 is the medium slot.
        Assert.Equal(new[] { true, true, false, true, false }, LitSlots(banner));
        Assert.False(Locked(banner, 1));
        Assert.False(Locked(banner, 2));
        Assert.Equal("easy", progress.selectedDifficulty);

        // Play is expected to load Level1 within 2.5 s through the LevelLoader.
        PressMode(banner, 3);
        Seconds(2.5f);
        Assert.Equal("Level1", SceneManager.GetActiveScene().name);
    }

    // Four weeks of seven days. Day n (from 1) holds Bg, Title, a Text of n stars, its hidden
    // button "tn" and its hidden collected marker.
    static DailyManager Calendar()
    {
        GameObject calendar = new GameObject("Calendar");
        for (int week = 0; week < 4; week++)
        {
            GameObject days = Child(calendar, "Week");
            // Weeks cover days 1-7, 8-14, 15-21 and 22-28.
            for (int n = week * 7 + 1; n <= week * 7 + 7; n++)
            {
                // Each day's children are Bg 0, Title 1, Stars 2, button 3 and Got 4, the indices
                // the calendar tests use.
                GameObject day = Child(days, "Day");
                Child(day, "Bg");
                Child(day, "Title");
                Child<Text>(day, "Stars").text = n.ToString();
                Child<Button>(day, "t" + n).gameObject.SetActive(false);
                Child(day, "Got").SetActive(false);
            }
        }
        DailyManager daily = calendar.AddComponent<DailyManager>();
        daily.starCounter = NewText();
        // One frame runs DailyManager's Start before the tests read the buttons.
        Engine.Run(1);
        return daily;
    }

    // The shown day buttons in order: true for one still to collect.
    static bool[] ShownDays(DailyManager daily)
    {
        List<bool> open = new List<bool>();
        // GetComponentsInChildren skips inactive objects by default, so hidden day buttons are not
        // counted.
        foreach (Button button in daily.GetComponentsInChildren<Button>())
        {
            open.Add(button.interactable);
        }
        return open.ToArray();
    }

    [Fact]
    public void CalendarOpensADayADay()
    {
        GameProgressData progress = Map();
        // No date saved yet: no day opens.
        Assert.Empty(ShownDays(Calendar()));

        progress.rewardTimer.oldDailyDate = "2020:1:1";
        DailyManager daily = Calendar();
        Transform firstDay = daily.transform.GetChild(0).GetChild(0);
        Assert.Equal(new[] { true }, ShownDays(daily));

        // Collecting day 1 gives its 1 star, shows its Got marker and records index 0 as
        // collected.
        daily.getDailyReward(firstDay.GetChild(3));
        GameProgressData saved = Saved();
        Assert.Equal("1", daily.starCounter.text);
        Assert.True(firstDay.GetChild(4).gameObject.activeSelf);
        Assert.Equal(1, saved.currentStars);
        Assert.Equal(0, saved.rewardTimer.daysCollected[0]);
    }

    // Days unlocked before (today opens one more), collected every n days, unlocked after, and the
    // shown buttons (false: collected). All 28 collected: it starts over.
    [Theory]
    [InlineData(9, 8, 10, new[] { false, true, true, true, true, true, true, true, false, true })]
    [InlineData(28, 1, 0, new bool[0])]
    public void CalendarFillsWeeksAndResets(int unlocked, int collectEvery, int unlockedNow, bool[] shown)
    {
        RewardTimer timer = Map().rewardTimer;
        timer.oldDailyDate = "2020:1:1";
        for (int i = 0; i < unlocked; i++)
        {
            timer.daysUnlocked.Add(i);
        }
        for (int i = 0; i < unlocked; i += collectEvery)
        {
            timer.daysCollected.Add(i);
        }
        // With 9 days unlocked and every 8th collected, indices 0 and 8 are collected. Today opens
        // a tenth day, so ten buttons show, with 0 and 8 disabled.
        Assert.Equal(shown, ShownDays(Calendar()));
        // When all 28 days are collected, the calendar is expected to start over with nothing
        // unlocked and no button shown.
        Assert.Equal(unlockedNow, Saved().rewardTimer.daysUnlocked.Count);
    }

    // A chest giving 7 stars, its click blocker hidden, and its ChestManager.
    static RewardChest Chest()
    {
        RewardChest chest = new GameObject("Chest", typeof(Animator), typeof(Button)).AddComponent<RewardChest>();
        chest.chestButton = chest.GetComponent<Button>();
        chest.starsReward = NewText();
        chest.starCounter = NewText();
        // A single reward of 7 stars.
        chest.rewards = new List<int> { 7 };
        chest.bgClickBlocker = new GameObject("Blocker");
        // Hidden at first; the test expects the chest to show it while the chest is offered.
        chest.bgClickBlocker.SetActive(false);
        chest.borderControl = Camera.main.GetComponent<BorderControl>();
        chest.chestManager = new GameObject("Chests").AddComponent<ChestManager>();
        chest.chestManager.rewardChest = chest;
        Engine.Run(1);
        return chest;
    }

    [Fact]
    public void ChestGivesStarsOnceADay()
    {
        Map();
        RewardChest chest = Chest();
        // While the chest is offered it blocks the background and turns off the camera's border
        // control.
        Assert.True(chest.bgClickBlocker.activeSelf);
        Assert.False(chest.borderControl.enabled);

        chest.chestButton.onClick.Invoke();
        Seconds(1.4f);
        // The stars are saved at once; the counter waits for the chest's animation.
        Assert.Equal(7, Saved().currentStars);
        Assert.Equal("", chest.starCounter.text);
        Assert.True(chest.gameObject.activeSelf);

        // By 1.6 s the counter shows 7, the blocker and the chest are hidden, and camera control
        // is back.
        Seconds(0.2f);
        Assert.Equal("7", chest.starCounter.text);
        Assert.False(chest.bgClickBlocker.activeSelf);
        Assert.True(chest.borderControl.enabled);
        Assert.False(chest.gameObject.activeSelf);

        // Next start the same day: no chest.
        Map(true);
        // Same save and same day, so the rebuilt chest is expected to be hidden.
        Assert.False(Chest().gameObject.activeSelf);
    }

    // The button's label; the counter and stars after the player presses it (if it can).
    [Theory]
    [InlineData(2, true, ShowResult.Finished, "Get 20", "120", 120)]
    [InlineData(2, true, ShowResult.Skipped, "Get 20", "100", 0)]
    [InlineData(2, false, ShowResult.Finished, "Try later", "100", 0)]
    [InlineData(1, true, ShowResult.Finished, "Try later", "100", 0)]
    public void AdGivesItsReward(int step, bool ready, ShowResult result, string label, string counter, int stars)
    {
        // At tutorial step 1 the label is expected to read Try later even when an ad is ready.
        Map().tutorialStep = step;
        // These set whether an ad is ready and what result showing it reports.
        Advertisement.ready = ready;
        Advertisement.result = result;
        GameObject button = new GameObject("Ad", typeof(Button), typeof(AudioSource));
        // Inactive while fields are wired, so AdsManager's Awake finds them set.
        button.SetActive(false);
        Child<Text>(button, "Label");
        AdsManager ads = button.AddComponent<AdsManager>();
        ads.reward = 20;
        ads.starCounter = NewText();
        ads.starCounter.text = "100";
        ads.currentStarsText = NewText();
        GameObject rewardPanel = new GameObject("Panel", typeof(Animator));
        ads.rewardText = Child<Text>(Child(rewardPanel, "Star"), "Plus");
        button.SetActive(true);
        // Two seconds let AdsManager set the label and the button state.
        Seconds(2);
        Assert.Equal(label, button.GetComponentInChildren<Text>().text);

        // The ad is shown only when the button is interactable, as a player could press it.
        if (button.GetComponent<Button>().interactable)
        {
            ads.ShowRewardAd();
        }
        Assert.Equal(counter, ads.starCounter.text);
        // A finished ad is expected to take the counter from 100 to 120 and set the stored stars
        // to 120; a skipped one changes neither.
        Assert.Equal(stars, DataManager.instance.progress.currentStars);
    }

    // Windows A and B (open: those given); Escape presses the open ones' exits, else Quit.
    [Theory]
    [InlineData(2, "A", "A")]
    [InlineData(2, "", "Quit")]
    [InlineData(1, "A", "")]
    public void EscapeClosesWindowsOrQuits(int step, string open, string pressed)
    {
        Map().tutorialStep = step;
        string log = "";
        BackBtnHandler back = new GameObject("Back").AddComponent<BackBtnHandler>();
        back.simulateExitClick = new List<Button>();
        foreach (string window in new[] { "A", "B" })
        {
            Button exit = new GameObject(window).AddComponent<Button>();
            // The foreach variable is fresh on each pass, so each listener logs its own window's
            // name.
            exit.onClick.AddListener(() => log += window);
            // An empty open string leaves both windows hidden.
            exit.gameObject.SetActive(open.Contains(window));
            back.simulateExitClick.Add(exit);
        }
        back.quitGame = new GameObject("Quit").AddComponent<Button>();
        back.quitGame.onClick.AddListener(() => log += "Quit");
        Engine.PressKey(KeyCode.Escape);
        Engine.Run(1);
        // At step 2, Escape is expected to click only the visible exit A, or Quit when none is
        // visible; at step 1 it clicks nothing.
        Assert.Equal(pressed, log);
    }

    // Holds fingers at these screen x (y 500) for one frame.
    static void Fingers(params float[] x)
    {
        // The y stays fixed, so only horizontal motion and finger spread matter.
        Engine.Touch(System.Array.ConvertAll(x, f => new Vector2(f, 500)));
        Engine.Run(1);
    }

    // Decor under its flock, walking (0, 0) to (1, 0) and back at 1 unit/s for timer seconds.
    static MoveTo Walker(AnimatedObject.AnimatedObj kind, float timer)
    {
        GameObject flock = new GameObject("Flock");
        // The walker is a child of the flock, which the bird case expects to be destroyed when its
        // time runs out.
        MoveTo walker = Child<MoveTo>(flock, "Walker");
        walker.gameObject.AddComponent<Animator>();
        walker.gameObject.AddComponent<AnimatedObject>().myAnimatedObj = kind;
        // A stays at the origin and B moves to (1, 0).
        walker.points = new[] { Child(flock, "A").transform, Child(flock, "B").transform };
        walker.points[1].position = Vector3.right;
        walker.moveSpeed = 1;
        walker.timer = timer;
        return walker;
    }

    [Fact]
    public void CameraPansAndZoomsInBordersAndDecorWalks()
    {
        Map();
        Camera camera = Camera.main;
        camera.gameObject.AddComponent<TouchCamera>();
        // The border stops the camera at x = -1.5 on the left.
        camera.GetComponent<BorderControl>().minPosition = new Vector2(-1.5f, 0);
        MoveTo walker = Walker(AnimatedObject.AnimatedObj.Walker, 2.5f);
        Transform birds = Walker(AnimatedObject.AnimatedObj.Bird, 0.5f).transform.parent;

        // 100 px is 1 unit (size 5, 1000 px); the camera moves against the finger, to the border.
        Fingers(500);
        Fingers(600);
        Assert.Equal(-1f, camera.transform.position.x);
        Fingers(700);
        // Moving to 700 would put the camera at -2, but the border holds it at -1.5.
        Assert.Equal(-1.5f, camera.transform.position.x);
        // Two fingers spread to twice their distance: half the size.
        Fingers(400, 600);
        Fingers(300, 700);
        // Finger distance grows from 200 to 400 px, so size 5 halves to 2.5.
        Assert.Equal(2.5f, camera.orthographicSize);

        // Passing no points lifts every finger before the walkers are timed.
        Engine.Touch();
        Seconds(1.4f);
        // The walker heads back from (1, 0) mirrored; the birds' time is up, their flock gone.
        Assert.Equal(0.5f, walker.transform.position.x, 1);
        Assert.Equal(-1f, walker.transform.localScale.x);
        Assert.True(birds == null);

        Seconds(1.5f);
        // Past its 2.5 s timer, the walker stops, and its Animator has played only default.
        Assert.False(walker.enabled);
        Assert.Equal("default", Assert.Single(walker.GetComponent<Animator>().played));
    }

    // The button's scale while pressed, and when pressed again after the release.
    [Theory]
    [InlineData(true, false, 0.95f, 0.95f)]
    [InlineData(true, true, 0.95f, 1f)]
    [InlineData(false, false, 1f, 1f)]
    public void PressShrinksButton(bool interactable, bool removeOnClick, float pressed, float pressedAgain)
    {
        Map();
        Button button = new GameObject("Button").AddComponent<Button>();
        button.interactable = interactable;
        ButtonsInteraction press = button.gameObject.AddComponent<ButtonsInteraction>();
        press.removeOnClick = removeOnClick;
        // Called directly with null event data, without an EventSystem.
        press.OnPointerDown(null);
        // Interactable buttons shrink to 0.95 while held; others stay at 1.
        Assert.Equal(pressed, button.transform.localScale.x);

        press.OnPointerUp(null);
        Engine.Run(1);
        // With removeOnClick the component is gone after the release.
        press = button.GetComponent<ButtonsInteraction>();
        if (press != null)
        {
            // With the component gone, no second press happens, so a scale of 1 shows that the
            // release restored it.
            press.OnPointerDown(null);
        }
        Assert.Equal(pressedAgain, button.transform.localScale.x);
    }
}
