/*
 * Checks how saved upgrades change a level's prefabs. Level adds the saved upgrades and builds
 * three towers sharing one Bomb projectile, plus two spells and their icons. It hands them to
 * ApplyUpgrades and runs one frame. Stats then reads into one string each tower's price, range
 * scale, damage, critical and cooldown, the bomb's splash, and each spell's stats with its icon's
 * cooldown.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class UpgradeLevelTests
{
    /// <summary>
    /// xUnit makes a new instance for each test, so these lists start empty every time.
    /// </summary>
    List<GameObject> towers = new List<GameObject>(), spells = new List<GameObject>(), icons = new List<GameObject>();
    AOE bomb;

    // A level's towers, spells and spell icons, upgraded by ApplyUpgrades from the saved upgrades.
    void Level(params UpgradeInfo[] saved)
    {
        Host.NewScene("Level1").progress.completedUpgrades.AddRange(saved);
        bomb = Engine.Prefab("Bomb").AddComponent<AOE>();
        foreach (string name in new[] { "L3Archer", "L3Cannon", "L4Purple" })
        {
            GameObject tower = Engine.Prefab(name);
            tower.AddComponent<Price>();
            // Sprite is child 0 and Range is child 1, which Stats reads with GetChild(1).
            Host.Child(tower, "Sprite");
            // Every tower shoots the same bomb prefab, so its splash appears once in Stats.
            Host.Child<AttackRanged>(tower, "Range").arrowPrefab = bomb.gameObject;
            towers.Add(tower);
        }
        foreach (string name in new[] { "Meteor", "Strike" })
        {
            spells.Add(Engine.Prefab(name).AddComponent<AirStrike>().gameObject);
            icons.Add(Engine.Prefab(name + "Icon").AddComponent<UserActionIcon>().gameObject);
        }
        new GameObject("UpgradeManager").AddComponent<UpgradeManager>();
        ApplyUpgrades apply = new GameObject("ApplyUpgrades").AddComponent<ApplyUpgrades>();
        apply.towers = towers;
        apply.spells = spells;
        apply.spellsTimer = icons;
        // One frame lets ApplyUpgrades apply the saved upgrades to the prefabs.
        Engine.Run(1);
    }

    string Stats()
    {
        var stats = new List<string>();
        foreach (GameObject t in towers)
        {
            AttackRanged a = t.transform.GetChild(1).GetComponent<AttackRanged>();
            Price p = t.GetComponent<Price>();
            // Invariant formatting keeps the decimal point fixed under any culture. The 0.##
            // format drops trailing zeros, so 2.80 prints as 2.8.
            stats.Add(FormattableString.Invariant($"{p.price}/{p.sellingPrice} {a.transform.localScale.x:0.##} {a.damageMin}-{a.damageMax} {a.magicDmgMin}-{a.magicDmgMax} {a.critical:0.##} {a.cooldown:0.##}"));
        }
        stats.Add(FormattableString.Invariant($"{bomb.splash:0.##}"));
        for (int i = 0; i < spells.Count; i++)
        {
            AirStrike s = spells[i].GetComponent<AirStrike>();
            // Spells and icons are paired by index: Meteor with MeteorIcon, Strike with
            // StrikeIcon.
            stats.Add(FormattableString.Invariant($"{s.splash:0.##} {s.damage} {s.magicDamage} {s.critical:0.##} {icons[i].GetComponent<UserActionIcon>().cooldown}"));
        }
        return string.Join("|", stats);
    }

    [Fact]
    public void SavedUpgradesSetTheLevelsPricesAndCooldowns()
    {
        Level(new UpgradeInfo("bomb_3", 0.1f, 3, false, true), new UpgradeInfo("meteor_4", 0.1f, 4, false, true));
        Price cannon = towers[1].GetComponent<Price>();
        // The cannon's 290 price less 10% is 261, and half of that, 130.5, is expected as 130.
        Assert.Equal((261, 130), (cannon.price, cannon.sellingPrice));
        // Meteor's icon cooldown is 55 in the table; meteor_4 at 0.1 is expected to bring it to
        // 50.
        Assert.Equal(50f, icons[0].GetComponent<UserActionIcon>().cooldown);
    }

    // With nothing saved every value is the table's; with every upgrade saved at 0.5 each alias applies its rule.
    [Theory]
    [InlineData(0f, "170/85 2.8 7-10 3-5 0.14 1|290/145 2.3 22-30 3-5 0 1|370/185 2.8 16-19 10-20 0.2 1.5|1|0.8 80 20 0.2 55|0.5 40 40 0.3 35")]
    [InlineData(0.5f, "170/128 4.2 10-15 4-8 0.21 1|145/108 3.45 33-45 3-5 0 1|185/92 2.8 32-38 10-20 0.3 0.75|1.5|1.2 120 30 0.3 28|0.75 80 40 0.45 18")]
    public void EachUpgradeChangesItsStatByItsRule(float modifier, string expected)
    {
        var saved = new List<UpgradeInfo>();
        foreach (string kind in new[] { "arrow", "bomb", "magic", "meteor", "strike" })
        {
            // The modifier > 0 guard skips the loop when modifier is 0, so nothing is saved.
            for (int level = 1; level <= 5 && modifier > 0; level++) saved.Add(new UpgradeInfo(kind + "_" + level, modifier, 1, false, true));
        }
        Level(saved.ToArray());
        // At 0.5, the arrow tower's 7-10 damage and 2.8 scale rise by half to 10-15 and 4.2, while
        // the cannon's 290 price halves to 145.
        Assert.Equal(expected, Stats());
    }
}
