/*
 * Checks scene loading, the waypoint path, defend points and enemy angles. Loader builds a
 * LevelLoader in a chosen scene, with its loading screen and door. The LoadLevel tests then
 * advance time and read the active and loaded scenes. Path builds three waypoints for the Pathway
 * queries, and DefendPoint and EnemyAngle are checked with fixed positions.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class PathTests
{
    /// <summary>
    /// Static, so each Loader call clears it before new loads are noted.
    /// </summary>
    static readonly List<string> loads = new List<string>();

    // A scene with a LevelLoader, its hidden loading screen and door; sceneLoaded is noted as "name mode".
    static LevelLoader Loader(string scene, bool reset)
    {
        // Build indices follow this order: LoadLevel(2) targets Level2 and LoadLevel(0) targets
        // StartScreen.
        Engine.buildScenes = new List<string> { "StartScreen", "Level1", "Level2" }.ConvertAll(n => "Assets/Scenes/" + n + ".unity");
        // The door test expects a level marked as reset to keep its door shut.
        Host.NewScene(scene).isLevelReseted = reset;
        loads.Clear();
        SceneManager.sceneLoaded += (s, mode) => loads.Add(s.name + " " + mode);
        GameObject go = new GameObject("Loader");
        // The object is kept inactive while its fields are wired, so LevelLoader's Awake and
        // OnEnable find loadingScreen and openAnimation already set. Activating it runs them, and
        // the following frame runs Start.
        go.SetActive(false);
        LevelLoader loader = go.AddComponent<LevelLoader>();
        loader.loadingScreen = Host.Child(go, "Loading");
        loader.loadingScreen.SetActive(false);
        loader.openAnimation = Host.Child(go, "Door");
        loader.openAnimation.SetActive(false);
        // The door gets an Animator whose played list the door test reads.
        loader.openAnimation.AddComponent<Animator>();
        go.SetActive(true);
        Engine.Run(1);
        return loader;
    }

    // Loading done in 0.1 s: with minLoading 2 it waits for the minimum, with 0.05 it is past it.
    [Theory]
    [InlineData(false, 2f)]
    [InlineData(true, 2f)]
    [InlineData(false, 0.05f)]
    public void LoadLevelShowsLoadingAndLetsTheLevelInAfterTheMinimum(bool exit, float minLoading)
    {
        LevelLoader loader = Loader("Level1", true);
        loader.exitFromScene = exit;
        loader.minLoading = minLoading;
        // Level2 is build index 2 in the list Loader sets.
        loader.LoadLevel(2);
        Assert.True(loader.loadingScreen.activeSelf);
        Assert.False(DataManager.instance.isLevelReseted);
        // With minLoading 2 this waits 1.9 s, so Level1 must still be active. The next second
        // passes the 2 s minimum and Level2 becomes active.
        Host.Seconds(minLoading - 0.1f);
        Assert.Equal("Level1", SceneManager.GetActiveScene().name);
        Host.Seconds(1);
        Assert.Equal("Level2", SceneManager.GetActiveScene().name);
        // Without exitFromScene the test expects LevelUI loaded as a second scene beside Level2;
        // with it, there is no such second scene.
        Assert.Equal(!exit, SceneManager.sceneCount == 2 && SceneManager.GetSceneAt(1).name == "LevelUI");
    }

    [Fact]
    public void LoadLevelSkipsAnOpenSceneAndKeepsTheResetFlagForOtherScenes()
    {
        LevelLoader loader = Loader("Level1", true);
        // Level2 is opened by hand first, so LoadLevel(2) finds it already loaded. After 3 s the
        // loading screen is expected hidden again.
        SceneManager.LoadScene("Level2", LoadSceneMode.Additive);
        loader.LoadLevel(2);
        Host.Seconds(3);
        Assert.False(loader.loadingScreen.activeSelf);
        DataManager.instance.isLevelReseted = true;
        // Loading StartScreen (index 0) must leave the reset flag set and show the loading screen,
        // unlike LoadLevel(2), which cleared the flag.
        loader.LoadLevel(0);
        Assert.True(DataManager.instance.isLevelReseted);
        Assert.True(loader.loadingScreen.activeSelf);
    }

    [Theory]
    [InlineData("StartScreen", false, false)]
    [InlineData("Level1", true, false)]
    [InlineData("Level1", false, true)]
    [InlineData("WorldMap", true, true)]
    public void DoorOpensOnStartButNotOnTheStartScreenOrAResetLevel(string scene, bool reset, bool opens)
    {
        LevelLoader loader = Loader(scene, reset);
        Assert.Equal(opens, loader.openAnimation.activeSelf);
        // The door plays DoorLoadingOpen exactly once when it opens, and nothing otherwise.
        Assert.Equal(opens ? new[] { "DoorLoadingOpen" } : new string[0], loader.openAnimation.GetComponent<Animator>().played);
    }

    // Waypoints at (0,0), (3,4) and (3,10), the last one off in Z, which the length ignores.
    static Pathway Path(out Waypoint[] w)
    {
        Host.NewScene("Level1");
        Pathway path = new GameObject("Path").AddComponent<Pathway>();
        w = new[] { "A", "B", "C" }.Select(n => Host.Child<Waypoint>(path.gameObject, n)).ToArray();
        // A stays at the origin.
        w[1].transform.position = new Vector3(3, 4, 0);
        w[2].transform.position = new Vector3(3, 10, 7);
        return path;
    }

    [Fact]
    public void PathwayGivesNearestNextPreviousAndLengthToTheEnd()
    {
        Pathway path = Path(out Waypoint[] w);
        // (2.5, 3.5) is about 0.71 from B and 4.3 from A, so B is nearest.
        Assert.Same(w[1], path.GetNearestWaypoint(new Vector3(2.5f, 3.5f, 0)));
        Assert.Same(w[2], path.GetNextWaypoint(w[1], false));
        // GetLastWaypoint yields the previous waypoint's position, not the waypoint itself.
        Assert.Equal(w[0].transform.position, path.GetLastWaypoint(w[1]));
        // A to B is 5 and B to C is 6 in X and Y, giving 11. Counting Z, the second leg would be
        // about 9.22.
        Assert.Equal(11f, path.GetPathDistance(w[0]), 4);
    }

    [Theory]
    [InlineData(false, -1)]
    [InlineData(true, 0)]
    public void PathEndsWrapOnlyWithLoop(bool loop, int next)
    {
        Pathway path = Path(out Waypoint[] w);
        // From the last waypoint, the next one is null without loop and the first waypoint with
        // it.
        Assert.Same(next < 0 ? null : w[next], path.GetNextWaypoint(w[2], loop));
        Assert.Equal(0f, path.GetPathDistance(w[2]));
        // The first waypoint has no previous one, so its own position comes back.
        Assert.Equal(w[0].transform.position, path.GetLastWaypoint(w[0]));
    }

    [Fact]
    public void DefendPointCopiesTheTemplatesPointsAfterItsOwn()
    {
        Host.NewScene("Level1");
        GameObject template = Engine.Prefab("Template");
        Host.Child(template, "P1").transform.localPosition = new Vector3(1, 2, 0);
        Host.Child(template, "P2");
        GameObject go = new GameObject("Defend");
        go.transform.position = new Vector3(5, 5, 0);
        // Inactive while defendPointPrefab is set, so the component's Awake runs only after the
        // template is assigned.
        go.SetActive(false);
        Host.Child(go, "Own");
        go.AddComponent<DefendPoint>().defendPointPrefab = template;
        go.SetActive(true);
        List<Transform> points = go.GetComponent<DefendPoint>().GetDefendPoints();
        // The DefendPoint's own child comes first, then one clone per template child, named with
        // Unity's (Clone) suffix.
        Assert.Equal(new[] { "Own", "P1(Clone)", "P2(Clone)" }, points.ConvertAll(t => t.name));
        // P1's local offset (1, 2) is applied from the DefendPoint at (5, 5), giving (6, 7).
        Assert.Equal(new Vector3(6, 7, 0), points[1].position);
    }

    [Fact]
    public void EnemyAngleFromOnePointToAnother()
    {
        // From (1, 1) to (0, 2) the direction is (-1, 1), whose angle is 3π/4 radians, or 135
        // degrees.
        Assert.Equal(0.75f * Mathf.PI, EnemyAngle.AngleInRad(new Vector3(1, 1), new Vector3(0, 2)), 5);
        Assert.Equal(135f, EnemyAngle.AngleInDeg(new Vector3(1, 1), new Vector3(0, 2)), 4);
    }
}
