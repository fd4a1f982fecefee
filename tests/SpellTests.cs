/*
 * Checks the air-strike spell from the spell bar to the damage it deals. Level builds a level
 * whose saved upgrades ApplyUpgrades applies, with the strike prefab, its falling effect and an
 * icon that LevelManager allows. SpellsManager then fills the bar, and the returned button arms
 * the spell. Click sends a screen click at the target point, Enemy places tagged targets near it,
 * and the tests read hitpoints, the effect and the button's cooldown.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class SpellTests
{
    /// <summary>
    /// Static, so Click can reach the camera and the tests can reach the strike prefab that Level
    /// creates.
    /// </summary>
    static Camera camera;
    static GameObject strike;
    static readonly Vector3 point = new Vector3(2, -1, 0);

    // A level with a spell bar that allows the "Strike" icon, and its falling effect with the Explosion state.
    static Button Level(params UpgradeInfo[] upgrades)
    {
        Host.NewScene("Level1").progress.completedUpgrades.AddRange(upgrades);
        GameObject effect = Engine.Prefab("Bolt");
        effect.AddComponent<SpellPath>();
        // The Explosion state carries the Strike tag and lasts 0.5 s.
        effect.AddComponent<Animator>().states.AddRange(new[] { new AnimatorState { name = "Fall" }, new AnimatorState { name = "Explosion", tag = "Strike", length = 0.5f } });
        strike = Engine.Prefab("Strike");
        strike.AddComponent<AirStrike>().spellEffect = effect;
        camera = new GameObject("Camera") { tag = "MainCamera" }.AddComponent<Camera>();
        GameObject icon = Engine.Prefab("StrikeIcon");
        icon.AddComponent<Button>();
        icon.AddComponent<UserActionIcon>().spellPrefab = strike;
        new GameObject("UpgradeManager").AddComponent<UpgradeManager>();
        ApplyUpgrades apply = new GameObject("ApplyUpgrades").AddComponent<ApplyUpgrades>();
        apply.towers = new List<GameObject>();
        apply.spells = new List<GameObject> { strike };
        apply.spellsTimer = new List<GameObject> { icon };
        new GameObject("UiManager").AddComponent<UiManager>();
        new GameObject("Level").AddComponent<LevelManager>().allowedSpells = new List<GameObject> { icon };
        GameObject bar = new GameObject("Bar");
        // The bar starts with an Old icon. The single-icon check below expects it gone after the
        // first frame, leaving only the allowed Strike icon.
        Host.Child<Button>(bar, "Old").gameObject.AddComponent<UserActionIcon>();
        new GameObject("Spells").AddComponent<SpellsManager>().spellsFolder = bar.transform;
        Engine.Run(1);
        return Assert.Single(bar.GetComponentsInChildren<UserActionIcon>()).GetComponent<Button>();
    }

    static DamageTaker Enemy(string tag, float dx)
    {
        GameObject go = new GameObject(tag) { tag = tag };
        go.transform.position = point + new Vector3(dx, 0, 0);
        // A collider with radius 0.1 lets the strike's overlap find the target.
        go.AddComponent<CircleCollider2D>().radius = 0.1f;
        DamageTaker taker = go.AddComponent<DamageTaker>();
        taker.hitpoints = 500;
        return taker;
    }

    static void Click()
    {
        // The click lands where the camera projects the target point, so the spell aims at (2,
        // -1).
        Engine.Click(camera.WorldToScreenPoint(point));
        Engine.Run(2);
    }

    [Fact]
    public void ClickedSpellFallsOnThePointHitsEnemiesInSplashOnceAndCoolsDown()
    {
        // strike_1 raises damage 40 to 60; strike_4 raises the critical chance 0.3 to 1.2, so it always doubles.
        Button button = Level(new UpgradeInfo("strike_1", 0.5f, 1, true, false), new UpgradeInfo("strike_4", 3f, 1, true, false));
        // Targets at 0 and 0.5 units are expected to be hit. The Untagged one at -0.3 is passed
        // over by tag, and the one at 1 unit lies outside the splash.
        DamageTaker[] enemies = { Enemy("Enemy", 0), Enemy("FlyingEnemy", 0.5f), Enemy("Untagged", -0.3f), Enemy("Enemy", 1f) };
        button.onClick.Invoke();
        Click();
        SpellPath effect = Object.FindObjectOfType<SpellPath>();
        Assert.Equal(point.x, effect.transform.position.x);
        // The effect appears above the target, at its x, and falls toward it.
        Assert.InRange(effect.transform.position.y, 4.5f, 5f);
        Assert.False(button.interactable);
        Host.Seconds(2);
        // Each hit deals 60 doubled by the critical to 120, plus 40 magic damage, so 500 drops to
        // 340.
        Assert.Equal(new[] { 340, 340, 500, 500 }, System.Array.ConvertAll(enemies, e => e.hitpoints));
        Assert.True(effect == null);
        // About 34.9 s after the click the button is still cooling down; 0.2 s later, past the 35
        // s cooldown, it is usable again.
        Host.Seconds(32.9f);
        Assert.False(button.interactable);
        Host.Seconds(0.2f);
        Assert.True(button.interactable);
    }

    [Fact]
    public void OnlyTheClickAfterArmingPlacesTheSpell()
    {
        Button button = Level();
        // A click before the button is pressed places nothing. After arming, one click places one
        // spell, and a later click needs arming again.
        Click();
        Assert.Null(Object.FindObjectOfType<SpellPath>());
        button.onClick.Invoke();
        Click();
        Host.Seconds(2);
        Click();
        Assert.Null(Object.FindObjectOfType<SpellPath>());
    }

    [Theory]
    [InlineData(0f, 485)]
    [InlineData(1f, 475)]
    public void CriticalDoublesOnlyThePhysicalDamage(float critical, int hitpoints)
    {
        Level();
        AirStrike air = strike.GetComponent<AirStrike>();
        air.setDamage(10);
        air.setMagicDamage(5);
        air.setCrtical(critical);
        DamageTaker enemy = Enemy("Enemy", 0);
        // The strike is spawned straight at the enemy, without the bar.
        Object.Instantiate(strike, point, Quaternion.identity);
        Host.Seconds(2);
        // With 10 physical and 5 magic damage, critical 0 costs 15 hitpoints, while critical 1
        // costs 20 + 5 = 25, so only the physical part doubles.
        Assert.Equal(hitpoints, enemy.hitpoints);
    }
}
