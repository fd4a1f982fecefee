/*
 * Maps a tower and a stat type to the modifier saved for the matching completed upgrade. Start
 * reads the shared progress data and fills one alias table per stat type, each keyed by a
 * tower-name fragment and giving an upgrade name. getModifierForType picks the table for the
 * requested stat and finds the upgrade name whose key occurs in the tower name. getSavedModifier
 * then looks that name up among the completed upgrades in the progress data. The tables exist only
 * after Start has run, so any lookup before then finds no table to read.
 */
using System.Collections.Generic;
using UnityEngine;

public class UpgradeManager : MonoBehaviour
{
    public List<GameObject> towers;
    private GameProgressData progress;

    private Dictionary<string, string> damageAlias;
    private Dictionary<string, string> physicalAlias;
    private Dictionary<string, string> magicAlias;
    private Dictionary<string, string> criticalAlias;
    private Dictionary<string, string> cooldownAlias;
    private Dictionary<string, string> removalAlias;
    private Dictionary<string, string> rangeAlias;
    private Dictionary<string, string> priceAlias;
    private Dictionary<string, string> splashAlias;

    /// <summary>
    /// Set by the first instance to wake; a later instance leaves it pointing at the first one.
    /// </summary>
    public static UpgradeManager instance;

    private void Awake()
    {
        if (instance == null)
        {
            instance = this;
        }
    }

    // Start is called before the first frame update
    void Start()
    {
        // Relies on DataManager.instance already being set when this Start runs; the progress
        // object is kept and read on every later lookup.
        progress = DataManager.instance.progress;
        damageAlias = new Dictionary<string, string>()
        {
            { "Cannon", "bomb_1" },
            { "Purple", "magic_1" },
            { "Blue", "slow_5" },
            { "Meteor", "meteor_1" },
            { "Strike", "strike_1" }
        };

        physicalAlias = new Dictionary<string, string>()
        {
            { "Archer", "arrow_4" },
            { "Purple", "magic_3" },
            { "Blue", "slow_4" },
            { "Strike", "strike_2" }

        };
        magicAlias = new Dictionary<string, string>()
        {
            { "Archer", "arrow_3" },
            { "Blue", "slow_2" },
            { "Meteor", "meteor_2" }
        };

        criticalAlias = new Dictionary<string, string>()
        {
            { "Archer", "arrow_5" },
            { "Purple", "magic_4" },
            { "Blue", "slow_1" },
            { "Meteor", "meteor_3" },
            { "Strike", "strike_4" }
        };

        cooldownAlias = new Dictionary<string, string>()
        {
            { "Purple", "magic_2" },
            { "Meteor", "meteor_4" },
            { "Strike", "strike_3" }
        };

        removalAlias = new Dictionary<string, string>()
        {
            { "Archer", "arrow_1" },
            { "Cannon", "bomb_4" }
        };

        rangeAlias = new Dictionary<string, string>()
        {
            { "Archer", "arrow_2" },
            { "Cannon", "bomb_2" },
            { "Blue", "slow_3" }
        };

        priceAlias = new Dictionary<string, string>()
        {
            { "Cannon", "bomb_3" },
            { "Purple", "magic_5" }
        };

        splashAlias = new Dictionary<string, string>()
        {
            { "Cannon", "bomb_5" },
            { "Meteor", "meteor_5" },
            { "Strike", "strike_5" }
        };
    }

    /// <summary>
    /// Linear search of the completed upgrades: the first entry with this exact name supplies its
    /// modifier, and an upgrade that was never completed yields 0.
    /// </summary>
    private float getSavedModifier(string name)
    {
        for(int i = 0; i < progress.completedUpgrades.Count; i++)
        {
            if(progress.completedUpgrades[i].name == name)
            {
                return progress.completedUpgrades[i].modifier;
            }
        }
        return 0;
    }

    public float getModifierForType(string towerName, string modifierType)
    {
        string abilityName = string.Empty;
        Dictionary<string, string> aliases = new Dictionary<string, string>();
        // Exact string comparison; a modifier type that matches none of these branches keeps the
        // new empty dictionary, so no alias can match below.
        if (modifierType == "damage")
        {
            aliases = damageAlias;
        }
        else if (modifierType == "physical")
        {
            aliases = physicalAlias;
        }
        else if (modifierType == "magic")
        {
            aliases = magicAlias;
        }
        else if (modifierType == "critical")
        {
            aliases = criticalAlias;
        }
        else if (modifierType == "cooldown")
        {
            aliases = cooldownAlias;
        }
        else if (modifierType == "removal")
        {
            aliases = removalAlias;
        }
        else if (modifierType == "range")
        {
            aliases = rangeAlias;
        }
        else if (modifierType == "price")
        {
            aliases = priceAlias;
        }
        else if (modifierType == "splash")
        {
            aliases = splashAlias;
        }

        // Scans every key rather than stopping at the first match, so if several keys occur in the
        // tower name, the last one enumerated decides the upgrade name.
        foreach(KeyValuePair<string,string> alias in aliases)
        {
            // Substring match, so a tower named "Archer Tower 2" matches the key "Archer".
            // Example: ("Archer Tower 2", "range") selects rangeAlias, finds "arrow_2", and
            // returns the modifier saved for it, or 0 if it is not completed.
            if (towerName.Contains(alias.Key))
            {
                abilityName = alias.Value;
            }
        }
        return getSavedModifier(abilityName);
    }
}
