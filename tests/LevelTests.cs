/*
 * Tests run one at a time because the classes share static state such as Engine.buildScenes.
 * Buying a tower must leave 30 gold and kill the passing enemy within 600 frames.
 */
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class LevelTests
{
    [Fact]
    public void TowerBuiltWithGoldKillsAnEnemyThatWalksBy()
    {
        Level level = Level.Build(Path.Combine(Path.GetTempPath(), Path.GetRandomFileName()));
        Engine.Run(1);
        level.BuildTower();

        Assert.Equal(30, level.uiManager.GetGold());
        Engine.Run(600);
        Assert.True(level.enemy == null);
        Assert.NotNull(Object.FindObjectOfType<AiStateAttack>());
    }
}
