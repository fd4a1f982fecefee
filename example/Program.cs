/*
 * Builds one level entirely in code and plays it. Build resets the engine and points saves at the
 * given folder. It then creates a camera, the data and UI managers with 100 gold, an archer tower
 * prefab, one build spot with its build action, and a goblin walking from x = -6 toward a path end
 * at x = 6. Main opens the spot's menu and builds the archer. It then runs frames until the goblin
 * is destroyed or 1000 frames pass, printing the gold and each change in hit points.
 */
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

/// <summary>
/// Does the host's part, as the engine would load a level scene: builds one level's objects, then clicks and
/// runs frames. The tests build the same level through Level.Build.
/// </summary>
public class Level
{
    public GameObject spot;
    public GameObject buildAction;
    public GameObject enemy;
    public UiManager uiManager;
    public Camera camera;

    public static Level Build(string dataPath)
    {
        // Reset comes first because it destroys every object of an earlier build and resets time
        // and input, so Build can be called again.
        Engine.Reset("Level1");
        // DataManager reads its save from this folder as soon as it is added below, so the path
        // must be set before that.
        Application.persistentDataPath = dataPath;
        var level = new Level();

        GameObject cameraObject = new GameObject("Main Camera");
        // Camera.main finds this camera by the tag, and UiManager uses Camera.main to turn a click
        // back into a world point.
        cameraObject.tag = "MainCamera";
        level.camera = cameraObject.AddComponent<Camera>();
        new GameObject("DataManager").AddComponent<DataManager>();

        // A prefab stays outside the running scene, so its scripts do not wake until Instantiate
        // enters a copy through Engine.Enter.
        GameObject arrow = Engine.Prefab("Arrow");
        arrow.AddComponent<Bullet>();

        GameObject archer = Engine.Prefab("L1Archer");
        archer.AddComponent<Price>();
        archer.AddComponent<AudioSource>();
        archer.AddComponent<CircleCollider2D>().radius = 0.4f;
        archer.AddComponent<UnitInfo>();
        archer.AddComponent<Tower>();
        archer.AddComponent<AiBehavior>().defaultState = archer.AddComponent<AiStateAttack>();
        Child(archer, "Sprite");
        GameObject range = Child(archer, "Range");
        range.AddComponent<CircleCollider2D>().isTrigger = true;
        range.GetComponent<CircleCollider2D>().radius = 1f;
        range.AddComponent<AiColliderTrigger>().tags.Add("Enemy");
        range.AddComponent<AudioSource>();
        AttackRanged attack = range.AddComponent<AttackRanged>();
        attack.arrowPrefab = arrow;
        attack.firePoint = Child(archer, "FirePoint").transform;
        attack.cooldown = 0.5f;

        new GameObject("UpgradeManager").AddComponent<UpgradeManager>();
        ApplyUpgrades upgrades = new GameObject("ApplyUpgrades").AddComponent<ApplyUpgrades>();
        upgrades.towers = new List<GameObject> { archer };
        upgrades.spells = new List<GameObject>();
        upgrades.spellsTimer = new List<GameObject>();
        level.uiManager = new GameObject("UiManager").AddComponent<UiManager>();
        level.uiManager.gold = 100;

        GameObject construction = Engine.Prefab("Construction");
        construction.AddComponent<Animator>().states.Add(new AnimatorState { name = "Build", length = 1f });

        // A place holds its spot, and the tower that replaces it, at the place's own position.
        GameObject place = new GameObject("TowerPlace");
        place.transform.position = new Vector3(0f, 1f, 0f);
        level.spot = Child(place, "BuildSpot");
        // The spot is inactive while its parts are added, so Tower and TowerActionBuild wake only
        // at SetActive(true), after construction, actions and icons are assigned.
        level.spot.SetActive(false);
        level.spot.AddComponent<AudioSource>();
        level.spot.AddComponent<CircleCollider2D>().radius = 0.5f;
        Tower tower = level.spot.AddComponent<Tower>();
        tower.construction = construction;
        tower.rangeImage = Child(level.spot, "Range");
        tower.actions = Child(level.spot, "Actions");
        TowerActionsInspector inspector = tower.actions.AddComponent<TowerActionsInspector>();
        level.buildAction = Child(tower.actions, "BuildAction");
        level.buildAction.AddComponent<CircleCollider2D>().radius = 0.4f;
        GameObject icons = Child(level.buildAction, "Icons");
        icons.AddComponent<UnityEngine.UI.Image>();
        TowerActionBuild build = level.buildAction.AddComponent<TowerActionBuild>();
        build.towerPrefab = archer;
        build.upgradeIcon = Child(icons, "Upgrade");
        build.upgradeIcon.AddComponent<UnityEngine.UI.Image>();
        build.confirmIcon = Child(icons, "Confirm");
        build.confirmIcon.AddComponent<UnityEngine.UI.Image>();
        inspector.actions.Add(build);
        level.spot.SetActive(true);

        GameObject end = new GameObject("PathEnd");
        end.transform.position = new Vector3(6f, 0f, 0f);
        level.enemy = new GameObject("Goblin");
        // The goblin is inactive for the same reason: AiState.Awake looks for the AiBehavior that
        // is added last, and AiBehavior.Awake must see every AiState to disable it.
        level.enemy.SetActive(false);
        level.enemy.tag = "Enemy";
        level.enemy.transform.position = new Vector3(-6f, 0f, 0f);
        level.enemy.AddComponent<Animator>();
        level.enemy.AddComponent<CircleCollider2D>().radius = 0.3f;
        level.enemy.AddComponent<DamageTaker>().hitpoints = 12;
        level.enemy.AddComponent<NavAgent>().selectedIndicator = Child(level.enemy, "Selected");
        AiStateMove move = level.enemy.AddComponent<AiStateMove>();
        move.destination = end.transform;
        move.passiveAiState = level.enemy.AddComponent<AiStateIdle>();
        level.enemy.AddComponent<AiBehavior>().defaultState = move;
        level.enemy.SetActive(true);
        return level;
    }

    /// <summary>
    /// With worldPositionStays false the child keeps a zero local position and sits on its parent,
    /// so every part of the build spot is at the place's (0, 1).
    /// </summary>
    public static GameObject Child(GameObject parent, string name)
    {
        var child = new GameObject(name);
        child.transform.SetParent(parent.transform, false);
        return child;
    }

    /// <summary>
    /// UiManager.Update sees the press in the one frame run here, and the engine clears it at the
    /// end of that frame.
    /// </summary>
    public void Click(GameObject target)
    {
        Engine.Click(camera.WorldToScreenPoint(target.transform.position));
        Engine.Run(1);
    }

    /// <summary>
    /// Opens the spot's menu and clicks its build action twice: the first shows the confirm icon, the second builds.
    /// </summary>
    public void BuildTower()
    {
        Click(spot);
        Engine.Run(1);
        Click(buildAction);
        Click(buildAction);
    }

    static void Main()
    {
        string dataPath = Path.Combine(Path.GetTempPath(), "tower-defence-example");
        Level level = Level.Build(dataPath);
        Engine.Run(1);
        Console.WriteLine("Gold before building: " + level.uiManager.GetGold());
        level.BuildTower();
        Console.WriteLine("Gold after building: " + level.uiManager.GetGold());
        // Level keeps no reference to the tower that the build creates, so the tower is looked up
        // by the archer's attack state.
        Tower built = UnityEngine.Object.FindObjectOfType<AiStateAttack>().GetComponent<Tower>();
        Console.WriteLine("Tower built: " + built.name + " at " + built.transform.position + ", costing " + built.GetComponent<Price>().price);

        DamageTaker enemy = level.enemy.GetComponent<DamageTaker>();
        int hitpoints = enemy.hitpoints;
        Console.WriteLine("Enemy " + level.enemy.name + " walks in with " + hitpoints + " hit points");
        // At 0.02 s a frame, 1000 frames give the goblin 20 simulated seconds; the loop ends early
        // once the destroyed DamageTaker compares equal to null.
        for (int frame = 0; frame < 1000 && enemy != null; frame++)
        {
            Engine.Run(1);
            if (enemy.hitpoints != hitpoints)
            {
                hitpoints = enemy.hitpoints;
                Console.WriteLine("  at x = " + level.enemy.transform.position.x.ToString("F2") + " it has " + hitpoints + " hit points");
            }
        }
        Console.WriteLine(enemy == null ? "The enemy is destroyed." : "The enemy got through.");
    }
}
