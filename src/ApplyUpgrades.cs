/*
 * Sets the game's tower and spell stats once, in Start, by scaling base values with upgrade
 * modifiers. Start fills name-keyed dictionaries of base values and then runs the set passes. Each
 * pass walks the towers, spells or spellsTimer list, finds the base value for each object's name
 * with a getOriginal helper, and asks UpgradeManager.instance for that name's modifier of one stat
 * type. It writes the result into the object's Price, AttackRanged, AOE, AirStrike or
 * UserActionIcon component. Costs and cooldowns shrink by the modifier fraction and the other
 * stats grow by it. setRemoval must run after setPrices because it reads the Price component's
 * price.
 */
using System.Collections.Generic;
using UnityEngine;

public class ApplyUpgrades : MonoBehaviour
{
    /// <summary>
    /// Tower objects. Each name must begin with a tower key such as L2Cannon. Each tower needs a
    /// Price component and its AttackRanged component on child index 1.
    /// </summary>
    public List<GameObject> towers;
    /// <summary>
    /// Spell objects that carry an AirStrike component; their names are matched against the Meteor
    /// and Strike keys.
    /// </summary>
    public List<GameObject> spells;
    /// <summary>
    /// Spell icon objects handled apart from spells. Their names are matched against the
    /// spellCooldown keys, and each carries a UserActionIcon.
    /// </summary>
    public List<GameObject> spellsTimer;

    /// <summary>
    /// Base tower costs; setRemoval bases the selling price on the cost derived from these.
    /// </summary>
    private Dictionary<string, int> towerPrices;
    private Dictionary<string, float> towerRanges;
    /// <summary>
    /// Each value is a two-element list, with the minimum at index 0 and the maximum at index 1.
    /// </summary>
    private Dictionary<string, List<int>> towerDamage;
    private Dictionary<string, List<int>> towerMagicDamage;
    /// <summary>
    /// Holds only Cannon keys, so setTowerSplashes changes only cannon towers.
    /// </summary>
    private Dictionary<string, float> towerSplash;
    private Dictionary<string, float> spellSplash;
    private Dictionary<string, int> spellDamage;
    private Dictionary<string, int> spellMagicDamage;
    private Dictionary<string, int> spellCooldown;
    private Dictionary<string, float> spellCritical;
    /// <summary>
    /// Holds only Purple keys, so setTowerCooldowns gives every other tower a base of 0 and
    /// therefore a cooldown of 0.
    /// </summary>
    private Dictionary<string, float> towerCooldown;
    /// <summary>
    /// Has no Cannon keys, so cannon towers get a critical value of 0.
    /// </summary>
    private Dictionary<string, float> towerCritical;

    // Start is called before the first frame update
    void Start()
    {
        towerPrices = new Dictionary<string, int>
        {
            {"L1Archer", 70},
            {"L2Archer", 110},
            {"L3Archer", 170},
            {"L4Archer", 335},
            {"L5Archer", 335},
            {"L1Cannon", 120},
            {"L2Cannon", 200},
            {"L3Cannon", 290},
            {"L4Cannon", 420},
            {"L5Cannon", 420},
            {"L1Blue", 80},
            {"L2Blue", 140},
            {"L3Blue", 220},
            {"L4Blue", 320},
            {"L5Blue", 320},
            {"L1Purple", 110},
            {"L2Purple", 180},
            {"L3Purple", 260},
            {"L4Purple", 370},
            {"L5Purple", 370}
        };

        towerRanges = new Dictionary<string, float>
        {
            {"L1Archer", 2.4f},
            {"L2Archer", 2.6f},
            {"L3Archer", 2.8f},
            {"L4Archer", 3f},
            {"L5Archer", 2.9f},
            {"L1Cannon", 2f},
            {"L2Cannon", 2.1f},
            {"L3Cannon", 2.3f},
            {"L4Cannon", 2.4f},
            {"L5Cannon", 2.3f},
            {"L1Blue", 2f},
            {"L2Blue", 2.1f},
            {"L3Blue", 2.2f},
            {"L4Blue", 2.4f},
            {"L5Blue", 2.4f},
            {"L1Purple", 2.2f},
            {"L2Purple", 2.4f},
            {"L3Purple", 2.6f},
            {"L4Purple", 2.8f},
            {"L5Purple", 2.8f}
        };

        towerDamage = new Dictionary<string, List<int>>
        {
            {"L1Archer", new List<int>() {1, 3}},
            {"L2Archer", new List<int>() {3, 5}},
            {"L3Archer", new List<int>() {7, 10}},
            {"L4Archer", new List<int>() {16, 20}},
            {"L5Archer", new List<int>() {20, 35}},
            {"L1Cannon", new List<int>() {7, 12}},
            {"L2Cannon", new List<int>() {13, 20}},
            {"L3Cannon", new List<int>() {22, 30}},
            {"L4Cannon", new List<int>() {30, 38}},
            {"L5Cannon", new List<int>() {40, 50}},
            {"L1Blue", new List<int>() {1, 1}},
            {"L2Blue", new List<int>() {2, 3}},
            {"L3Blue", new List<int>() {3, 4}},
            {"L4Blue", new List<int>() {4, 5}},
            {"L5Blue", new List<int>() {4, 5}},
            {"L1Purple", new List<int>() {4, 8}},
            {"L2Purple", new List<int>() {8, 12}},
            {"L3Purple", new List<int>() {13, 15}},
            {"L4Purple", new List<int>() {16, 19}},
            {"L5Purple", new List<int>() {20, 23}}
        };

        towerMagicDamage = new Dictionary<string, List<int>>
        {
            {"L1Archer", new List<int>() {1, 3}},
            {"L2Archer", new List<int>() {2, 4}},
            {"L3Archer", new List<int>() {3, 5}},
            {"L4Archer", new List<int>() {4, 6}},
            {"L5Archer", new List<int>() {5, 7}},
            {"L1Cannon", new List<int>() {1, 3}},
            {"L2Cannon", new List<int>() {2, 4}},
            {"L3Cannon", new List<int>() {3, 5}},
            {"L4Cannon", new List<int>() {4, 5}},
            {"L5Cannon", new List<int>() {4, 5}},
            {"L1Blue", new List<int>() {1, 1}},
            {"L2Blue", new List<int>() {2, 3}},
            {"L3Blue", new List<int>() {3, 4}},
            {"L4Blue", new List<int>() {4, 6}},
            {"L5Blue", new List<int>() {4, 6}},
            {"L1Purple", new List<int>() {4, 6}},
            {"L2Purple", new List<int>() {10, 14}},
            {"L3Purple", new List<int>() {15, 18}},
            {"L4Purple", new List<int>() {10, 20}},
            {"L5Purple", new List<int>() {20, 30}}
        };

        towerSplash = new Dictionary<string, float>
        {
            {"L1Cannon", 0.5f},
            {"L2Cannon", 0.7f},
            {"L3Cannon", 1f},
            {"L4Cannon", 1.1f},
            {"L5Cannon", 1.3f}
        };

        spellSplash = new Dictionary<string, float>
        {
            {"Meteor", 0.8f},
            {"Strike", 0.5f}
        };

        spellDamage = new Dictionary<string, int>
        {
            {"Meteor", 80},
            {"Strike", 40}
        };

        spellMagicDamage = new Dictionary<string, int>
        {
            {"Meteor", 20},
            {"Strike", 40}
        };

        spellCooldown = new Dictionary<string, int>
        {
            {"Meteor", 55},
            {"Strike", 35}
        };

        towerCooldown = new Dictionary<string, float>
        {
            {"L1Purple", 1},
            {"L2Purple", 1},
            {"L3Purple", 1},
            {"L4Purple", 1.5f},
            {"L5Purple", 2}
        };

        towerCritical = new Dictionary<string, float>
        {
            {"L1Archer", 0.1f},
            {"L2Archer", 0.12f},
            {"L3Archer", 0.14f},
            {"L4Archer", 0.16f},
            {"L5Archer", 0.18f},
            {"L1Purple", 0.12f},
            {"L2Purple", 0.14f},
            {"L3Purple", 0.16f},
            {"L4Purple", 0.2f},
            {"L5Purple", 0.18f},
            {"L1Blue", 0.12f},
            {"L2Blue", 0.14f},
            {"L3Blue", 0.16f},
            {"L4Blue", 0.18f},
            {"L5Blue", 0.2f},
        };

        spellCritical = new Dictionary<string, float>
        {
            {"Meteor", 0.2f},
            {"Strike", 0.3f}
        };

        // Each pass reads only the tables above and the modifiers, so apart from the
        // setPrices-then-setRemoval pair the passes can run in any order.
        setPrices();
        setRemoval();
        setRanges();
        setDamages();
        setMagicDamages();
        setTowerSplashes();
        setSpellSplashes();
        setSpellDamages();
        setSpellMagicDamages();
        setSpellCooldowns();
        setTowerCooldowns();
        setTowerCriticals();
        setSpellCriticals();

    }

    /// <summary>
    /// Returns the base price whose key the name starts with, or 0 when no key matches. Prefix
    /// matching lets a name with a suffix after the key still match. No key here is a prefix of
    /// another, so at most one entry can match. The other getOriginal helpers follow the same
    /// pattern over their own tables.
    /// </summary>
    private int getOriginalPriceValue(string name)
    {
        int original = 0;
        foreach (var price in towerPrices)
        {
            if (name.StartsWith(price.Key))
            {
                original = price.Value;
            }
        }
        return original;
    }

    private float getOriginalRangeValue(string name)
    {
        float original = 0f;
        foreach (var item in towerRanges)
        {
            if (name.StartsWith(item.Key))
            {
                original = item.Value;
            }
        }
        return original;
    }

    /// <summary>
    /// Returns the matched two-element list itself, or a new empty list when no key matches.
    /// setDamages reads both elements, so every tower name must match a key.
    /// </summary>
    private List<int> getOriginalMinMaxDamageValue(string name)
    {
        List<int> original = new List<int>();
        foreach (var item in towerDamage)
        {
            if (name.StartsWith(item.Key))
            {
                original = item.Value;
            }
        }
        return original;
    }
    /// <summary>
    /// Works like the damage lookup but over towerMagicDamage; setMagicDamages likewise needs every
    /// tower to match.
    /// </summary>
    private List<int> getOriginalMinMaxMagicDamageValue(string name)
    {
        List<int> original = new List<int>();
        foreach (var item in towerMagicDamage)
        {
            if (name.StartsWith(item.Key))
            {
                original = item.Value;
            }
        }
        return original;
    }

    private float getOriginalTowerSplashValue(string name)
    {
        float original = 0f;
        foreach (var item in towerSplash)
        {
            if (name.StartsWith(item.Key))
            {
                original = item.Value;
            }
        }
        return original;
    }

    private float getOriginalSpellSplashValue(string name)
    {
        float original = 0f;
        foreach (var item in spellSplash)
        {
            if (name.StartsWith(item.Key))
            {
                original = item.Value;
            }
        }
        return original;
    }

    private int getOriginalSpellDamageValue(string name)
    {
        int original = 0;
        foreach (var item in spellDamage)
        {
            if (name.StartsWith(item.Key))
            {
                original = item.Value;
            }
        }
        return original;
    }

    private int getOriginalSpellMagicDamageValue(string name)
    {
        int original = 0;
        foreach (var item in spellMagicDamage)
        {
            if (name.StartsWith(item.Key))
            {
                original = item.Value;
            }
        }
        return original;
    }

    /// <summary>
    /// Called with spellsTimer names rather than spells names.
    /// </summary>
    private int getOriginalSpellCooldownValue(string name)
    {
        int original = 0;
        foreach (var item in spellCooldown)
        {
            if (name.StartsWith(item.Key))
            {
                original = item.Value;
            }
        }
        return original;
    }

    /// <summary>
    /// Returns 0 for any tower that is not Purple, since only Purple keys exist in this table.
    /// </summary>
    private float getOriginalTowerCooldownValue(string name)
    {
        float original = 0f;
        foreach (var item in towerCooldown)
        {
            if (name.StartsWith(item.Key))
            {
                original = item.Value;
            }
        }
        return original;
    }

    private float getOriginalTowerCriticalValue(string name)
    {
        float original = 0f;
        foreach (var item in towerCritical)
        {
            if (name.StartsWith(item.Key))
            {
                original = item.Value;
            }
        }
        return original;
    }

    private float getOriginalSpellCriticalValue(string name)
    {
        float original = 0f;
        foreach (var item in spellCritical)
        {
            if (name.StartsWith(item.Key))
            {
                original = item.Value;
            }
        }
        return original;
    }

    private void setPrices()
    {
        for (int i = 0; i < towers.Count; i++)
        {
            // The modifier is a fraction taken off the base. An L2Cannon at 200 with modifier 0.1
            // costs 200 - 20 = 180.
            float modifier = UpgradeManager.instance.getModifierForType(towers[i].name, "price");
            int original = getOriginalPriceValue(towers[i].name);
            int newPrice = Mathf.RoundToInt((original - (original * modifier)));
            // Assumes every tower has a Price component.
            towers[i].GetComponent<Price>().setPrice(newPrice);
        }
    }

    private void setRemoval()
    {
        for (int i = 0; i < towers.Count; i++)
        {
            float modifier = UpgradeManager.instance.getModifierForType(towers[i].name, "removal");
            // Reads the price left by setPrices, not the base table value.
            int price = towers[i].GetComponent<Price>().price;
            // price / 2 is integer division, so an odd price drops its half before scaling. For
            // example, 335 gives 167, and with modifier 0.2 the sale price is 167 + 33.4 = 200.4,
            // rounded to 200. A modifier of 0 sells for half the price.
            int resalePrice = Mathf.RoundToInt(price / 2 + ((price / 2) * modifier));
            towers[i].GetComponent<Price>().setSellingPrice(resalePrice);
        }
    }

    private void setRanges()
    {
        for (int i = 0; i < towers.Count; i++)
        {
            float modifier = UpgradeManager.instance.getModifierForType(towers[i].name, "range");
            float original = getOriginalRangeValue(towers[i].name);
            // Range grows by the fraction, so L3Archer 2.8 with modifier 0.1 becomes 3.08. There
            // is no rounding because range is a float.
            float newRange = original + (original * modifier);
            // The AttackRanged component is read from the tower's second child, index 1, here and
            // in every tower pass below.
            towers[i].transform.GetChild(1).GetComponent<AttackRanged>().setRangeRadius(newRange);
        }
    }

    private void setDamages()
    {
        for (int i = 0; i < towers.Count; i++)
        {
            float damageModifier = UpgradeManager.instance.getModifierForType(towers[i].name, "damage");
            // The damage and physical modifiers both apply to the same base and add together
            // rather than compound.
            float physicalModifier = UpgradeManager.instance.getModifierForType(towers[i].name, "physical");
            List<int> minMaxDamage = getOriginalMinMaxDamageValue(towers[i].name);
            int minOriginalDamage = minMaxDamage[0];
            // For L3Cannon with damage 0.1 and physical 0.2, the minimum is 22 + 2.2 + 4.4 = 28.6,
            // rounded to 29. The maximum is 30 + 3 + 6 = 39.
            int newMin = Mathf.RoundToInt(minOriginalDamage + ((minOriginalDamage * damageModifier) + (minOriginalDamage * physicalModifier)));
            towers[i].transform.GetChild(1).GetComponent<AttackRanged>().setMinDamage(newMin);
            int maxOriginalDamage = minMaxDamage[1];
            int newMax = Mathf.RoundToInt(maxOriginalDamage + ((maxOriginalDamage * damageModifier) + (maxOriginalDamage * physicalModifier)));
            towers[i].transform.GetChild(1).GetComponent<AttackRanged>().setMaxDamage(newMax);
        }
    }

    private void setMagicDamages()
    {
        for (int i = 0; i < towers.Count; i++)
        {
            // Only the magic modifier applies to magic damage, not the damage or physical ones.
            float magicModifier = UpgradeManager.instance.getModifierForType(towers[i].name, "magic");
            List<int> minMaxDamage = getOriginalMinMaxMagicDamageValue(towers[i].name);
            int minOriginalDamage = minMaxDamage[0];
            // For L2Purple with modifier 0.3, the range 10 to 14 becomes 13 to 18.2, and the
            // maximum is rounded to 18.
            int newMin = Mathf.RoundToInt(minOriginalDamage + (minOriginalDamage * magicModifier));
            towers[i].transform.GetChild(1).GetComponent<AttackRanged>().setMinMagicDamage(newMin);
            int maxOriginalDamage = minMaxDamage[1];
            int newMax = Mathf.RoundToInt(maxOriginalDamage + (maxOriginalDamage * magicModifier));
            towers[i].transform.GetChild(1).GetComponent<AttackRanged>().setMaxMagicDamage(newMax);
        }
    }

    private void setTowerSplashes()
    {
        for (int i = 0; i < towers.Count; i++)
        {
            // Only towers whose name starts with a towerSplash key, the cannons, are changed. The
            // other towers leave their AOE splash untouched.
            foreach (var item in towerSplash)
            {
                if (towers[i].name.StartsWith(item.Key))
                {
                    float modifier = UpgradeManager.instance.getModifierForType(towers[i].name, "splash");
                    float original = getOriginalTowerSplashValue(towers[i].name);
                    float newSplash = original + (original * modifier);
                    // Writes the splash to the AOE component on the projectile prefab that
                    // AttackRanged references, not to the tower itself.
                    towers[i].transform.GetChild(1).GetComponent<AttackRanged>().arrowPrefab.GetComponent<AOE>().setSplash(newSplash);
                }
            }


        }
    }

    private void setSpellSplashes()
    {
        for (int i = 0; i < spells.Count; i++)
        {
            // Splash grows by the fraction, so Meteor 0.8 with modifier 0.25 gives 1.0.
            float modifier = UpgradeManager.instance.getModifierForType(spells[i].name, "splash");
            float original = getOriginalSpellSplashValue(spells[i].name);
            float newSplash = original + (original * modifier);
            spells[i].GetComponent<AirStrike>().setSplash(newSplash);
        }
    }

    private void setSpellDamages()
    {
        for (int i = 0; i < spells.Count; i++)
        {
            float damageModifier = UpgradeManager.instance.getModifierForType(spells[i].name, "damage");
            float physicalModifier = UpgradeManager.instance.getModifierForType(spells[i].name, "physical");
            int original = getOriginalSpellDamageValue(spells[i].name);
            // As with towers, the two modifiers add together. Meteor 80 with damage 0.1 and
            // physical 0.15 gives 80 + 8 + 12 = 100.
            int newDamage = Mathf.RoundToInt(original + ((original * damageModifier) + (original * physicalModifier)));
            spells[i].GetComponent<AirStrike>().setDamage(newDamage);
        }
    }

    private void setSpellMagicDamages()
    {
        for (int i = 0; i < spells.Count; i++)
        {
            float magicModifier = UpgradeManager.instance.getModifierForType(spells[i].name, "magic");
            int original = getOriginalSpellMagicDamageValue(spells[i].name);
            // Strike 40 with magic modifier 0.5 gives 60.
            int newDamage = Mathf.RoundToInt(original + (original * magicModifier));
            spells[i].GetComponent<AirStrike>().setMagicDamage(newDamage);
        }
    }

    private void setSpellCooldowns()
    {
        for (int i = 0; i < spellsTimer.Count; i++)
        {
            float modifier = UpgradeManager.instance.getModifierForType(spellsTimer[i].name, "cooldown");
            int original = getOriginalSpellCooldownValue(spellsTimer[i].name);
            // Cooldown is cut by the fraction, so Meteor 55 with modifier 0.2 gives 55 - 11 = 44,
            // rounded to an int. A modifier of 1 or more gives 0 or less.
            int newCooldown = Mathf.RoundToInt(original - (original * modifier));
            spellsTimer[i].GetComponent<UserActionIcon>().setCooldown(newCooldown);
        }
    }

    private void setTowerCooldowns()
    {
        for (int i = 0; i < towers.Count; i++)
        {
            float modifier = UpgradeManager.instance.getModifierForType(towers[i].name, "cooldown");
            float original = getOriginalTowerCooldownValue(towers[i].name);
            // L4Purple 1.5 with modifier 0.2 gives 1.2. Towers without a Purple key get 0 whatever
            // the modifier.
            float newCooldown = original - (original * modifier);
            towers[i].transform.GetChild(1).GetComponent<AttackRanged>().setCooldown(newCooldown);
        }
    }

    private void setTowerCriticals()
    {
        for (int i = 0; i < towers.Count; i++)
        {
            float modifier = UpgradeManager.instance.getModifierForType(towers[i].name, "critical");
            float original = getOriginalTowerCriticalValue(towers[i].name);
            // The critical value scales relative to the base rather than adding to it. L1Archer
            // 0.1 with modifier 0.5 gives 0.15, and cannons stay at 0.
            float newCritical = original + (original * modifier);
            towers[i].transform.GetChild(1).GetComponent<AttackRanged>().setCrtical(newCritical);
        }
    }

    private void setSpellCriticals()
    {
        for (int i = 0; i < spells.Count; i++)
        {
            float modifier = UpgradeManager.instance.getModifierForType(spells[i].name, "critical");
            float original = getOriginalSpellCriticalValue(spells[i].name);
            // Strike 0.3 with modifier 0.5 gives 0.45.
            float newCritical = original + (original * modifier);
            spells[i].GetComponent<AirStrike>().setCrtical(newCritical);
        }
    }
}
