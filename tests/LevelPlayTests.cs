/*
 * Plays the level that Level.Build lays out, with its one enemy held still and its archer tower
 * prefab, and checks building, selling, the tower menu, pause, firing cadence, turning, splash,
 * slowing and a defender's walk. Tests change the tower prefab before BuildTower, so the built
 * copy carries those changes, including references to the prefab's own parts, which map to the
 * copy's. Time passes in Engine.Run frames or Host.Seconds, and damage is read off an enemy with
 * 1000 hit points.
 */
using System.IO;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class LevelPlayTests
{
    // The example's level with its gold; its enemy (1000 hit points) stands where its path ends, at (x, y).
    static Level Play(int gold, float x, float y = 0f)
    {
        Level level = Level.Build(Path.Combine(Path.GetTempPath(), Path.GetRandomFileName()));
        level.uiManager.gold = gold;
        level.enemy.GetComponent<DamageTaker>().hitpoints = 1000;
        // The enemy is placed at its own destination, so it does not move during the test.
        level.enemy.transform.position = level.enemy.GetComponent<AiStateMove>().destination.position = new Vector3(x, y, 0f);
        Engine.Run(1);
        // The prefab's critical is fixed at 1 unless a test sets it again.
        Attack(level).critical = 1f;
        return level;
    }

    static GameObject Archer(Level level)
    {
        return level.buildAction.GetComponent<TowerActionBuild>().towerPrefab;
    }

    static AttackRanged Attack(Level level)
    {
        return Archer(level).transform.GetChild(1).GetComponent<AttackRanged>();
    }

    static int Hitpoints(Level level)
    {
        return level.enemy.GetComponent<DamageTaker>().hitpoints;
    }

    [Fact]
    public void SellingABuiltTowerGivesBackItsPriceAndPutsASpotBack()
    {
        Level level = Play(100, -6f);
        Tower tower = Archer(level).GetComponent<Tower>();
        // The prefab is given what selling needs: the spot's construction object, a selling prefab
        // and an actions child holding one sell action.
        tower.construction = level.spot.GetComponent<Tower>().construction;
        tower.selling = Engine.Prefab("Selling");
        tower.actions = Host.Child(Archer(level), "Actions");
        tower.actions.AddComponent<TowerActionsInspector>();
        GameObject sell = Host.Child(tower.actions, "SellAction");
        sell.AddComponent<CircleCollider2D>().radius = 0.4f;
        GameObject spot = Engine.Prefab("BuildSpot");
        spot.AddComponent<AudioSource>();
        sell.AddComponent<TowerActionSell>().emptyPlacePrefab = spot;
        level.BuildTower();
        // One second lets construction finish, after which the built tower carries an
        // AiStateAttack.
        Host.Seconds(1f);

        Tower built = Object.FindObjectOfType<AiStateAttack>().GetComponent<Tower>();
        Transform place = built.transform.parent;
        level.Click(built.gameObject);
        Engine.Run(1);
        // Clicking the tower opens its actions; a frame later the first action, the sell one, is
        // clicked.
        level.Click(built.actions.transform.GetChild(0).gameObject);

        Assert.Equal(65, level.uiManager.GetGold());
        // The tower object is gone, no attacking tower is left, and its place again holds a single
        // build spot.
        Assert.True(built == null);
        Assert.Null(Object.FindObjectOfType<AiStateAttack>());
        Assert.Equal("BuildSpot(Clone)", place.GetChild(0).name);
        Assert.Equal(1, place.childCount);
    }

    [Fact]
    public void MenuOpensAroundTheSpotAndGreysWhatTheGoldCannotPay()
    {
        Level level = Play(50, -6f);
        Tower spot = level.spot.GetComponent<Tower>();
        GameObject info = Host.Child<TowerAction>(spot.actions, "Info").gameObject;
        level.Click(level.spot);
        Engine.Run(1);
        Transform icons = level.buildAction.transform.GetChild(0);

        Assert.True(spot.actions.activeSelf && spot.rangeImage.activeSelf);
        // The build action opens 1.4 below the spot and the Info action 1.4 above it.
        Assert.Equal(-1.4f, level.buildAction.transform.localPosition.y, 3);
        Assert.Equal(1.4f, info.transform.localPosition.y, 3);
        // At 50 gold the build icon is tinted 140/255; once gold reaches 70 the checks below find
        // it white, so the price is above 50 and no more than 70.
        Assert.Equal(140f / 255f, icons.GetComponent<Image>().color.r, 3);
        Assert.Equal(140f / 255f, icons.GetChild(1).GetComponent<Image>().color.g, 3);
        level.uiManager.AddGold(20);
        Engine.Run(1);
        Assert.Equal(Color.white, icons.GetComponent<Image>().color);
        Assert.Equal(Color.white, icons.GetChild(0).GetComponent<Image>().color);
    }

    [Fact]
    public void MenuClosesWithoutBuildingWhenShortOfGoldOrClickedElsewhere()
    {
        Level level = Play(50, -6f);
        Tower spot = level.spot.GetComponent<Tower>();
        TowerActionBuild build = level.buildAction.GetComponent<TowerActionBuild>();
        level.Click(level.spot);
        Engine.Run(1);
        level.Click(level.buildAction);
        Assert.True(build.confirmIcon.activeSelf && !build.upgradeIcon.activeSelf);
        // The first click only showed the confirm icon; this second one would confirm, but 50 gold
        // cannot pay, so the menu closes and the gold stays.
        level.Click(level.buildAction);

        Assert.False(spot.actions.activeSelf || spot.rangeImage.activeSelf);
        Assert.Equal(50, level.uiManager.GetGold());
        level.Click(level.spot);
        Assert.False(build.confirmIcon.activeSelf);
        // A click on empty ground at (3, 3) closes the menu too.
        Engine.Click(level.camera.WorldToScreenPoint(new Vector3(3f, 3f, 0f)));
        Engine.Run(1);
        Assert.False(spot.actions.activeSelf || spot.rangeImage.activeSelf);
        // Two seconds are more than a build needs, so a tower would exist by now had one been
        // started.
        Host.Seconds(2f);
        Assert.True(level.spot != null);
        Assert.Null(Object.FindObjectOfType<AiStateAttack>());
    }

    [Fact]
    public void PauseClosesTheMenuAndStopsClicksOnTowersUntilResume()
    {
        Level level = Play(100, -6f);
        Tower spot = level.spot.GetComponent<Tower>();
        ButtonHandler buttons = new GameObject("PauseButton").AddComponent<ButtonHandler>();
        level.Click(level.spot);
        // Pausing sets timeScale to 0 and shuts the open menu; clicks on the spot do nothing until
        // Resume.
        buttons.ButtonPressed("Pause");

        Assert.Equal(0f, Time.timeScale);
        Assert.False(spot.actions.activeSelf || spot.rangeImage.activeSelf);
        level.Click(level.spot);
        Assert.False(spot.actions.activeSelf);
        buttons.ButtonPressed("Resume");
        level.Click(level.spot);
        Assert.Equal(1f, Time.timeScale);
        Assert.True(spot.actions.activeSelf);
    }

    [Theory]
    [InlineData(1f, 18, 18)]
    [InlineData(0f, 6, 12)]
    public void TowerWaitsForItsConstructionThenShootsOncePerCooldown(float critical, int leastLoss, int mostLoss)
    {
        Level level = Play(100, -1f);
        Attack(level).critical = critical;
        level.BuildTower();
        // At 0.98 s the tower is still being built and has not fired.
        Host.Seconds(0.98f);
        Assert.Equal(1000, Hitpoints(level));

        // By 2.18 s it has fired: critical 1 takes exactly 18, critical 0 between 6 and 12.
        Host.Seconds(1.2f);
        Assert.InRange(1000 - Hitpoints(level), leastLoss, mostLoss);
    }

    [Theory]
    [InlineData(-1f, 0f, "180-270")]
    [InlineData(1f, 2f, "0-90")]
    [InlineData(-1f, 2f, "270-360")]
    public void RotatingTowerPlaysTheQuadrantOfItsTarget(float x, float y, string trigger)
    {
        Level level = Play(100, x, y);
        Animator anim = Archer(level).AddComponent<Animator>();
        // Turning is pointed at the prefab's own AiStateAttack, which the built copy maps to its
        // own.
        Attack(level).canRotate = true;
        Attack(level).AiStateAttackDir = Archer(level).GetComponent<AiStateAttack>();
        level.BuildTower();
        Host.Seconds(1.1f);

        AiStateAttack built = Object.FindObjectOfType<AiStateAttack>();
        // Exactly one trigger plays, named after the target's quadrant: (-1, 0) gives 180-270, (1,
        // 2) 0-90 and (-1, 2) 270-360.
        Assert.Equal(new[] { trigger }, built.GetComponent<Animator>().played);
        Assert.Equal("1-3", built.GetComponent<UnitInfo>().secondaryText);
    }

    [Fact]
    public void ShellHitsEveryEnemyWithinItsSplash()
    {
        Level level = Play(100, -1f);
        Attack(level).arrowPrefab.AddComponent<AOE>().splash = 1f;
        var foes = new System.Collections.Generic.List<DamageTaker>();
        foreach (string tag in new[] { "FlyingEnemy", "Defender", "Enemy" })
        {
            GameObject foe = new GameObject(tag);
            foe.tag = tag;
            // The FlyingEnemy and Defender stand 0.5 from the target at x = -1, inside the splash
            // of 1; the Enemy-tagged one stands 2 away, outside it.
            foe.transform.position = new Vector3(tag == "Enemy" ? -3f : -1.5f, 0f, 0f);
            foe.AddComponent<CircleCollider2D>();
            foes.Add(foe.AddComponent<DamageTaker>());
            foes[foes.Count - 1].hitpoints = 100;
        }
        level.BuildTower();
        Host.Seconds(1.2f);

        Assert.Equal(994, Hitpoints(level));
        // Only the FlyingEnemy loses the same 6 the target does; the Defender is spared though
        // within reach.
        Assert.Equal(new[] { 94, 100, 100 }, foes.ConvertAll(foe => foe.hitpoints));
    }

    [Fact]
    public void SlowingShotIsNotFiredAgainUntilTheSlowDownEnds()
    {
        Level level = Play(100, -1f);
        // Renaming the arrow prefab to ArrowSlow makes its shots slow the target.
        Attack(level).arrowPrefab.name = "ArrowSlow";
        NavAgent agent = level.enemy.GetComponent<NavAgent>();
        level.BuildTower();
        Host.Seconds(1.4f);
        Assert.Equal(0.5f, agent.speed);

        Host.Seconds(1.7f);
        Assert.Equal(0.5f, agent.speed);
        // At 3.1 s the slow still holds and only one shot, 6 hit points, has landed.
        Assert.Equal(994, Hitpoints(level));
        Host.Seconds(0.14f);
        // By 3.24 s the slow has ended and speed is back to 1.
        Assert.Equal(1f, agent.speed);
        Host.Seconds(0.26f);
        // Only now is the next shot fired; by 3.5 s it takes another 6.
        Assert.Equal(988, Hitpoints(level));
    }

    [Fact]
    public void DefenderWalksToItsDestinationThenFacesItsWayAndIdles()
    {
        Level level = Level.Build(Path.Combine(Path.GetTempPath(), Path.GetRandomFileName()));
        GameObject unit = level.enemy;
        unit.tag = "Defender";
        unit.transform.localScale = new Vector3(-1f, 1f, 1f);
        Transform end = unit.GetComponent<AiStateMove>().destination;
        end.position = new Vector3(-4f, 0f, 0f);
        // The destination faces half a turn about z, which the unit is expected to take on once it
        // stops.
        end.rotation = new Quaternion(0f, 0f, 1f, 0f);
        Host.Seconds(1f);
        // At 1 s it is at x = -5 and, walking towards larger x, faces with scale x of 1.
        Assert.Equal(-5f, unit.transform.position.x, 2);
        Assert.Equal(1f, unit.transform.localScale.x);
        Assert.True(unit.GetComponent<AiStateMove>().enabled);

        Host.Seconds(1.1f);
        // At 2.1 s it has arrived: the destination's turn flips scale x to -1, Idle takes over
        // from Move, and the animator played move then idle.
        Assert.Equal(-4f, unit.transform.position.x, 3);
        Assert.Equal(-1f, unit.transform.localScale.x);
        Assert.True(unit.GetComponent<AiStateIdle>().enabled && !unit.GetComponent<AiStateMove>().enabled);
        Assert.Equal(new[] { "move", "idle" }, unit.GetComponent<Animator>().played);
    }
}
